/*
 * Borderless, topmost warning card that Set_TBT shows at the bottom-right of the primary work
 * area. ShowMsg loads the localized text and calls ShowWindowStyle, which converts the work area
 * from pixels to device-independent units and picks a lower or a lifted slot. The card collapses
 * when its button is clicked or five seconds after the last RestartTimer.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using System.Timers;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace OSDwpf
{
    /// <summary>
    /// TBTHighPower.xaml 的交互逻辑
    /// </summary>
    public partial class TBTHighPower : System.Windows.Window
    {
        /// <summary>
        /// GetDeviceCaps indices for horizontal and vertical logical DPI; dividing by 96 gives the
        /// scale that converts screen pixels to WPF units.
        /// </summary>
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;
        private const double DPIPERCENT = 96.0;
        private int dpiX;
        private int dpiY;
        /// <summary>
        /// Margins in device-independent units: 5 from the right edge, and 10 above the bottom
        /// normally or 300 when the card is lifted to make room for the other Thunderbolt card.
        /// </summary>
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC1 = 5.0;
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC2 = 10.0;
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC3 = 300.0;
        private bool rtl;

        [DllImport(@"C:\Windows\System32\Gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);

        [DllImport(@"C:\Windows\System32\User32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport(@"C:\Windows\System32\User32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        /// <summary>
        /// AutoReset stays at its default, so Time_Elapsed stops the timer itself to make it fire
        /// once per RestartTimer.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(5000);       //提示框隐藏等待定时器

        public TBTHighPower()
        {
            InitializeComponent();
            this.AllowsTransparency = true;
            time.Elapsed += new System.Timers.ElapsedEventHandler(Time_Elapsed);
        }

        public void ShowMsg(int visstatus)
        {
            // rtl is overwritten by the second GetXmlResource call, so the flow direction follows
            // the message string's flag; RightToLeft is set here but never cleared.
            Content_tag.Text = App.langFile.GetXmlResource("IDS_OSD_THUNDERBOLT_HIGH_POWER", ref rtl);
            if (rtl)
            {
                MessageGrid.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            KButton.Content = App.langFile.GetXmlResource("IDS_OSD_KNOW", ref rtl);

            ShowWindowStyle(visstatus);
        }

        public void ShowWindowStyle(int visstatus)
        {
            // Reads the screen DC's logical DPI and releases the DC at once. Example: a 1920x1080
            // work area at 144 DPI gives scale 1.5, so Left = 1280 - (Width + 5) and the lower Top
            // = 720 - (10 + Height).
            IntPtr dc = GetDC(IntPtr.Zero);
            dpiX = GetDeviceCaps(dc, LOGPIXELSX);
            dpiY = GetDeviceCaps(dc, LOGPIXELSY);
            ReleaseDC(IntPtr.Zero, dc);

            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = SystemInformation.WorkingArea.Width / (dpiX / DPIPERCENT) - (this.Width + UNSTANDCHARGEMODE_IMAGE_SPAC1);
            this.WindowStyle = WindowStyle.None;
            this.ResizeMode = ResizeMode.NoResize;
            this.Topmost = true;
            if (visstatus != (int)WndProc.visibilitystatus.HIDE)
            {
                this.Top = SystemInformation.WorkingArea.Height / (dpiY / DPIPERCENT) - (UNSTANDCHARGEMODE_IMAGE_SPAC2 + this.Height);
            }
            else
            {
                // HIDE keeps the card visible but places it 300 units higher, so the other card
                // can sit in the lower slot.
                this.Top = SystemInformation.WorkingArea.Height / (dpiY / DPIPERCENT) - (UNSTANDCHARGEMODE_IMAGE_SPAC3 + this.Height);
            }
            this.ShowInTaskbar = false;
        }

        //用于倒计时计时器结束后操作函数,5秒消失
        private void Time_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            time.Stop();
            // The timer fires on a thread-pool thread, so Visibility is set through the
            // Dispatcher; Invoke waits for the UI thread to finish.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {
                this.Visibility = Visibility.Collapsed;
            }));
        }

        //重新计时函数
        public void RestartTimer()
        {
            time.Stop();
            time.Start();
        }

        private void TBT_HighPower_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }
    }
}
