/*
 * A hidden window with no taskbar entry, kept only to receive window messages. Once its native
 * handle exists it hooks WndProc, logs each message equal to Define.WM_WTSSESSION_CHANGE, and ends
 * the whole process with exit code -1 when that message carries wParam 2.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace OSDwpf
{
    /// <summary>
    /// Getsession.xaml 的交互逻辑
    /// </summary>
    public partial class GetSession : Window
    {
        public GetSession()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            Visibility = Visibility.Hidden;
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            LOG.LOG_DEBUG("Start Monitor Session Change");
            base.OnSourceInitialized(e);
            // The HwndSource exists only after source initialization, so the hook cannot be added
            // in the constructor; if the cast gives null, no messages are watched.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(new HwndSourceHook(WndProc));
            }
        }

        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == Define.WM_WTSSESSION_CHANGE)
            {
                LOG.LOG_ERROR(string.Format("GetSession message: {0}  wParam.ToInt32(): {1} lParam.ToInt32(): {2}", msg, wParam.ToInt32(), lParam.ToInt32()));
                if (2 == wParam.ToInt32())
                {
                    LOG.LOG_ERROR(string.Format("GetSession message APP Killed: {0}", wParam.ToInt32()));
                    System.Environment.Exit(-1);
                }
            }
            return IntPtr.Zero;
        }
    }
}
