/*
 * Shows a borderless, topmost popup at the right edge of the primary screen with an image and
 * localized text for one of two plugin lock messages. ShowMsg fills the image, text and button
 * label, then restarts a five-second timer. The popup hides when that timer elapses or when its
 * button is clicked.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using OSDwpf;

namespace ObroTra
{
    /// <summary>
    /// PluginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PluginWindow : Window
    {
        /// <summary>
        /// Elapsed is raised on a thread-pool thread, not the UI thread.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(5000);

        /// <summary>
        /// Passed by reference to every Read_ini call; once it is true the window switches to
        /// right-to-left, and nothing here switches it back.
        /// </summary>
        private bool rtl = false;

        public PluginWindow()
        {
            InitializeComponent();

            WindowStartupLocation = WindowStartupLocation.Manual;
            var screenWidth = System.Windows.SystemParameters.PrimaryScreenWidth;

            // Uses the primary screen's width, so with a 1920-wide screen and Width 360
            // the window sits at Left 1560.
            this.Left = screenWidth - Width;
            // WPF only allows AllowsTransparency when WindowStyle is None, so both are set before
            // the window is shown.
            AllowsTransparency = true;
            // 设置样式为None
            WindowStyle = WindowStyle.None;
            //Window置顶。
            Topmost = true;
            // 设置大小不可调整
            ResizeMode = ResizeMode.NoResize;
            // 不在任务栏显示 不显示图标
            ShowInTaskbar = false;

            

            // Subscribed once here, so repeated ShowMsg calls never add extra handlers.
            time.Elapsed += Time_Elapsed;
        }

        

        /// <summary>
        /// Any other Hotkey value leaves the previous image and text in place but still restarts
        /// the timer.
        /// </summary>
        public void ShowMsg(int Hotkey)
        {
            // The concatenation below relies on this path ending in a separator.
            string appPath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            switch (Hotkey)
            {
                case (int)OSD_Message.MSGWM_PLUGIN_DEVICE_LOCK:
                    SetImage(appPath + @"image\img_plugin_01.png");
                    Content_tag.Text = App.read_ini.Read_ini("IDS_OSD_PD_ERROR", ref rtl);
                    // This check uses rtl from the content string just read; reading the button
                    // label afterwards may change it again.
                    if (rtl)
                    {
                        this.FlowDirection = FlowDirection.RightToLeft;
                    }
                    KButton.Content = App.read_ini.Read_ini("IDS_OSD_KNOW", ref rtl);
                    break;
                case (int)OSD_Message.MSGWM_PLUGIN_VIDEO_LOCK:
                    SetImage(appPath + @"image\img_plugin_02.png");
                    Content_tag.Text = App.read_ini.Read_ini("IDS_OSD_VEDIO_ERROR", ref rtl);
                    if (rtl)
                    {
                        this.FlowDirection = FlowDirection.RightToLeft;
                    }
                    KButton.Content = App.read_ini.Read_ini("IDS_OSD_KNOW", ref rtl);
                    break;
            }
            RestartTimer();
        }

        private void SetImage(string strImagePath)    //字符串类型参数
        {
            var uri = new System.Uri(strImagePath, UriKind.RelativeOrAbsolute);
            BitmapImage bitmap = new BitmapImage(uri);
            Tip_Picture.Source = bitmap;
        }

        // “知道了”按钮单击事件
        private void TBT_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void Time_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            time.Stop();
            // Visibility can only be changed on the UI thread, so the hide is queued through the
            // Dispatcher.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                this.Visibility = Visibility.Hidden;
            }));
        }

        private void RestartTimer()
        {
            // Stopping first resets the countdown, so each new message stays up for a full five
            // seconds.
            time.Stop();
            time.Start();
        }
    }
}
