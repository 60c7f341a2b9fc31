/*
 * Shows a small borderless, always-on-top notice with a localized failure message and an
 * acknowledge button, and hides it when the button is clicked or two seconds after the latest
 * ShowMsg call; ShowMsg fills the texts and starts the countdown but doesn't make the window
 * visible itself.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Timers;

namespace OSDwpf
{
    public partial class TurboSwitchErr : Window
    {
        const int TIMER_INTERVAL = 2000;

        private bool rtl = false;

        private Timer time = new Timer(TIMER_INTERVAL);
        public TurboSwitchErr()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            double screenWidth = SystemParameters.PrimaryScreenWidth;
            // Aligns the window's right edge with the right edge of the primary screen, both
            // measured in device-independent units.
            this.Left = screenWidth - this.Width;
            this.AllowsTransparency = true;
            this.WindowStyle = WindowStyle.None;
            this.Topmost = true;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;
            time.Elapsed += new System.Timers.ElapsedEventHandler(Time_Elapsed);
        }

        public void ShowMsg()
        {
            Content_tag.Text = App.read_ini.Read_ini("IDS_OSD_TURBO_SWITCH_FAILED", ref rtl);
            if (rtl)
            {
               MessageGrid.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            KButton.Content = App.read_ini.Read_ini("IDS_OSD_KNOW", ref rtl);
            RestartTimer();
        }

        private void Time_Elapsed(object sender, ElapsedEventArgs e)
        {
            time.Stop();
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so hiding is marshalled
            // to the window's UI thread.
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                this.Visibility = System.Windows.Visibility.Hidden;
            }));
        }

        private void RestartTimer()
        {
            // Stopping first resets the countdown, so repeated ShowMsg calls keep the notice up
            // for a full two seconds after the latest one.
            time.Stop();
            time.Start();
        }

        private void TurboSwitchErr_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
