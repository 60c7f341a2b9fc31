/*
 * Shows a small status panel for the WiFi, microphone or Windows-key toggle. Set_Tag picks an on
 * or off image and a localized text by function name and status, and reads the text direction from
 * the language lookup. It then places the window for that direction and restarts a two-second
 * timer. When the timer fires, the window closes and App.win_wifi_mic is replaced by a fresh
 * instance that can be shown next time.
 */
using System;
using System.IO.Pipes;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Windows.Threading;



namespace OSDwpf
{
    /// <summary>
    /// WWM.xaml 的交互逻辑
    /// </summary>
    public partial class WWM : Window
    {
        /// <summary>
        /// Two-second display timer. Its Elapsed handler runs on a thread-pool thread.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(2000);
        private double screenWidth = SystemParameters.PrimaryScreenWidth;
        /// <summary>
        /// Status value that means on. Every other status, error codes included, shows the off
        /// image and text.
        /// </summary>
        private int OPEN = 0;
        private bool rtl = false;

        /// <summary>
        /// 初始化工作
        /// </summary>
        public WWM()
        {
            InitializeComponent();

            WindowStartupLocation = WindowStartupLocation.Manual;
            ShowInTaskbar = false;   //window窗口不在任务栏显示
            AllowsTransparency = true;
            WindowStyle = WindowStyle.None;

            Topmost = true;
            ResizeMode = ResizeMode.NoResize;
            //获取显示器分辨率
            ShowRule();

            time.Elapsed += new ElapsedEventHandler(Time_Elapsed);
        }

        /// <summary>
        /// 界面位置大小
        /// </summary>
        public void ShowRule()
        {
            Top = 60;
            Height = 66;
            Width = 190;

            // The panel sits 125 units from the left edge, or from the right edge when rtl is set.
            // On a 1920-wide primary screen, rtl gives Left 1920 - 125 - 190 = 1605.
            Left = rtl ? (this.screenWidth - 125 - 190) : 125;
        }

        public bool Set_Tag(string function, int Status)
        {
            string baseDirectory = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            bool Result = false;
            string tag = null;
            bool rtl = false;
            // An unknown function name leaves the image as it was, the text null and Result false.
            // The window is still placed and the timer still restarted.
            switch (function)
            {
                case "WiFi":
                    if (Status == OPEN)      // on
                    {
                        Result = Set_Win_Image(baseDirectory + "image\\Img_WiFi_Open.png");
                        tag = App.langFile.GetXmlResource("IDS_OSD_WIFI_ON", ref rtl);
                    }
                    else        // 关闭和 ERROR
                    {
                        Result = Set_Win_Image(baseDirectory + "image\\Img_WiFi_Close.png");
                        tag = App.langFile.GetXmlResource("IDS_OSD_WIFI_OFF", ref rtl);
                    }
                    break;
                case "Mic":
                    if (Status == OPEN)      // on
                    {
                        Result = Set_Win_Image(baseDirectory + "image\\Img_Microphone_Open.png");
                        tag = App.langFile.GetXmlResource("IDS_OSD_MICROPHONE_ALL_ON", ref rtl);
                    }
                    else        // 关闭和 ERROR
                    {
                        Result = Set_Win_Image(baseDirectory + "image\\Img_Microphone_Close.png");
                        tag = App.langFile.GetXmlResource("IDS_OSD_MICROPHONE_ALL_OFF", ref rtl);
                    }
                    break;
                case "Win":
                    if (Status == OPEN)      // on
                    {
                        Result = Set_Win_Image(baseDirectory + "image\\Img_Win_Open.png");
                        tag = App.langFile.GetXmlResource("IDS_OSD_WIN_KEY_ON", ref rtl);
                    }
                    else        // 关闭和 ERROR
                    {
                        Result = Set_Win_Image(baseDirectory + "image\\Img_Win_Close.png");
                        tag = App.langFile.GetXmlResource("IDS_OSD_WIN_KEY_OFF", ref rtl);
                    }
                    break;
                default:
                    break;
            }
            // The field takes the new direction, and Left is placed again for it.
            this.rtl = rtl;
            ShowRule();
            if (rtl)
            {
                Displaypanel.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            Content_tag.Text = tag;
            RestartTimer();

            return Result;
        }
        /// <summary>
        /// 设置WIFI开关静态界面
        /// </summary>
        private bool Set_Win_Image(string strImagePath)
        {
            BitmapImage image = null;
            try
            {
                // Any exception from building the bitmap or setting the source is reported as
                // false instead of propagating.
                image = new BitmapImage(new Uri(strImagePath, UriKind.RelativeOrAbsolute));
                this.image.Source = image;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void Time_Elapsed(object sender, ElapsedEventArgs e)
        {
            time.Stop();

            // Invoke moves the close onto the window's dispatcher. The shared reference is
            // replaced before Close because a closed window cannot be shown again.
            this.Dispatcher.Invoke(DispatcherPriority.Normal,
            new Action(
                delegate
                {
                    this.Visibility = System.Windows.Visibility.Collapsed;
                    App.win_wifi_mic = new WWM();
                    this.Close();
                }));

        }
        
        private void RestartTimer()
        {
            // Stop then Start restarts the countdown, so each new toggle keeps the panel up for
            // two full seconds.
            time.Stop();
            time.Start();
        }
    }
}
