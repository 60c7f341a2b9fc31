/*
 * Drives a borderless, transparent, topmost notice window for two hotkey codes, showing an image
 * with localized text and a button caption near the bottom-right of the working area. ShowMsg
 * first positions the window through ShowWindowStyle, fills it according to the code, then
 * restarts a five-second timer; it does not change Visibility itself. The window is hidden again
 * by the button or by the timer, whose handler runs off the UI thread and so queues the hide on
 * the Dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Web;
using System.Timers;

namespace OSDwpf
{
    /// <summary>
    /// PluginWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PluginWindow : Window
    {
        //用公告窗口
        public PluginWindow()
        {
            InitializeComponent();
            AllowsTransparency = true;

            // Subscribed once; the handler stops the timer on its first tick, so it fires once per
            // RestartTimer.
            time.Elapsed += new ElapsedEventHandler(Time_Elapsed);
        }

        /// <summary>
        /// Filled by the localized lookups; when true the window flips to RightToLeft, and nothing
        /// in this class sets it back to LeftToRight.
        /// </summary>
        private bool rtl;

        //显示公告
        public void ShowMsg(int Hotkey)
        {
            var exePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            ShowWindowStyle();
            switch (Hotkey)
            {
                //插座供电异常
                case (int)On_Hotkey.PD_ERROR:
                    SetImage(exePath + @"image\img_plugin_01.png");
                    Content_tag.Text = App.langFile.GetXmlResource("IDS_OSD_PD_ERROR", ref this.rtl);
                    // Only the flag left by the content-text lookup decides the flow direction.
                    if (this.rtl)
                    {
                        this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    }
                    KButton.Content = App.langFile.GetXmlResource("IDS_OSD_KNOW", ref this.rtl);
                    break;
                //插座插入视频线时不满足规格
                case (int)On_Hotkey.VIDEO_OUT_ERROR:
                    SetImage(exePath + @"image\img_plugin_02.png");
                    Content_tag.Text = App.langFile.GetXmlResource("IDS_OSD_VEDIO_ERROR", ref this.rtl);
                    if (this.rtl)
                    {
                        this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
                    }
                    KButton.Content = App.langFile.GetXmlResource("IDS_OSD_KNOW", ref this.rtl);
                    break;
                // Any other code keeps the previous image and text, yet the window is still moved
                // and the timer restarted.
                default:
                    break;
            }
            RestartTimer();
        }
        private int dpiX = 0;
        private int dpiY = 0;
        private const int LOGPIXELSX = 88; //获取水平DPI逻辑值
        private const int LOGPIXELSY = 90; //获取垂直DPI逻辑值

        private const double DPIPERCENT = 96;//DPI比率 意即100%缩放比
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC1 = 5;
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC2 = 10;

        //做DPI检查，获取窗口长宽位置
        public void ShowWindowStyle()
        {
            IntPtr hDc = GetDC(IntPtr.Zero);
            dpiX = GetDeviceCaps(hDc, LOGPIXELSX);
            dpiY = GetDeviceCaps(hDc, LOGPIXELSY);
            ReleaseDC(IntPtr.Zero, hDc);

            WindowStartupLocation = WindowStartupLocation.Manual;
            // The pixel width is turned into device-independent units: at 144 DPI and a 1920-pixel
            // working area, 1920 / 1.5 = 1280, and with Width 300 Left becomes 1280 - 305 = 975.
            Left = System.Windows.Forms.SystemInformation.WorkingArea.Width / (dpiX / DPIPERCENT) - (this.Width + UNSTANDCHARGEMODE_IMAGE_SPAC1);
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            Topmost = true;
            // Same conversion vertically, leaving a 10-unit gap above the bottom of the working
            // area.
            Top = System.Windows.Forms.SystemInformation.WorkingArea.Height / (dpiY / DPIPERCENT) - (UNSTANDCHARGEMODE_IMAGE_SPAC2 + this.Height);
            ShowInTaskbar = false;
        }

        [System.Runtime.InteropServices.DllImport("C:\\Windows\\System32\\Gdi32.dll")]
        //调用系统模块获取DPI
        private static extern int GetDeviceCaps(IntPtr hdc, int index);

        [System.Runtime.InteropServices.DllImport("C:\\Windows\\System32\\User32.dll")]
        //调用系统模块
        private static extern IntPtr GetDC(IntPtr hWnd);

        [System.Runtime.InteropServices.DllImport("C:\\Windows\\System32\\User32.dll")]
        //调用系统模块
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, not the UI thread.
        /// </summary>
        System.Timers.Timer time = new System.Timers.Timer(5000);//实例化Timer类，设置间隔时间为5000毫秒；   
        private void SetImage(string strImagePath)
        {
            BitmapImage myBitmapImage = new BitmapImage(new Uri(strImagePath, UriKind.RelativeOrAbsolute));
            this.Tip_Picture.Source = myBitmapImage;
        }

        //窗口关闭
        private void TBT_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        //窗口超时消失
        private void Time_Elapsed(object sender, ElapsedEventArgs e)
        {
            time.Stop();

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                this.Visibility = Visibility.Hidden;
            }));
        }

        //定时器开始
        private void RestartTimer()
        {

            // Stopping before starting resets the countdown, so each new message gets a full five
            // seconds.
            time.Stop();
            time.Start();
        }
    }
}
