/*
 * Borderless, topmost Thunderbolt warning card that SetFunction.Set_TBT shows and moves alongside
 * TBTHighPower. ShowMsg sets the image, position and localized text. ShowWindowStyle places the
 * card at the bottom-right of the primary work area in device-independent units, lifted by 180
 * when it has to make room. The card collapses when its button is clicked or five seconds after
 * the last RestartTimer, and the timer callback is queued onto the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Timers;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace OSDwpf
{
    /// <summary>
    /// TBT.xaml 的交互逻辑
    /// </summary>
    public partial class TBT : System.Windows.Window
    {
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;
        private const double DPIPERCENT = 96.0;
        private int dpiX;
        private int dpiY;
        /// <summary>
        /// Margins: 5 from the right edge, and 10 above the bottom normally or 180 when lifted, a
        /// smaller lift than the 300 used by TBTHighPower.
        /// </summary>
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC1 = 5.0;
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC2 = 10.0;
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC3 = 180.0;
        private bool rtl;

        [DllImport(@"C:\Windows\System32\Gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);

        [DllImport(@"C:\Windows\System32\User32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport(@"C:\Windows\System32\User32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        /// <summary>
        /// AutoReset stays at its default, so Time_Elapsed stops the timer itself after the first
        /// tick.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(5000); //提示框隐藏等待定时器

        public TBT()
        {
            InitializeComponent();
            this.AllowsTransparency = true;
            time.Elapsed += new System.Timers.ElapsedEventHandler(Time_Elapsed);
        }

        public void ShowMsg(int Hotkey)
        {
            string SecondFilesPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            Set_Win_Image(SecondFilesPath + "image\\Pic_01.png");
            // Any Hotkey other than the HIDE value places the card in the lower slot; Set_TBT
            // passes HIDE to lift it.
            ShowWindowStyle(Hotkey);
            Content_tag.Text = App.langFile.GetXmlResource("IDS_OSD_THUNDERBOLT_ERROR", ref rtl);
            if (rtl)
            {
                // rtl is overwritten by the button-text lookup below. RightToLeft is applied to
                // the whole window here, not only to a message grid as in TBTHighPower, and it is
                // never switched back.
                this.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            KButton.Content = App.langFile.GetXmlResource("IDS_OSD_KNOW", ref rtl);
        }

        public void ShowWindowStyle(int visstatus)
        {
            IntPtr dc = GetDC(IntPtr.Zero);
            dpiX = GetDeviceCaps(dc, LOGPIXELSX);
            dpiY = GetDeviceCaps(dc, LOGPIXELSY);
            ReleaseDC(IntPtr.Zero, dc);

            this.WindowStartupLocation = WindowStartupLocation.Manual;
            // Example: a 2560-pixel-wide work area at 120 DPI is 2048 units wide at scale 1.25, so
            // Left = 2048 - (Width + 5).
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
                // HIDE lifts the card by 180 units instead of hiding it.
                this.Top = SystemInformation.WorkingArea.Height / (dpiY / DPIPERCENT) - (UNSTANDCHARGEMODE_IMAGE_SPAC3 + this.Height);
            }
            this.ShowInTaskbar = false;
        }

        //设置图片
        private void Set_Win_Image(string strImagePath)
        {
            BitmapImage myImage = new BitmapImage(new Uri(strImagePath, UriKind.RelativeOrAbsolute));
            //设置路径
            Tip_Picture.Source = myImage;//绑定到win
        }

        private void TBT_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Collapsed;
        }

        private void Time_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            time.Stop();
            // BeginInvoke queues the collapse and returns at once, unlike the Invoke used in
            // TBTHighPower.
            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {
                this.Visibility = Visibility.Collapsed;
            }));
        }

        public void RestartTimer()
        {
            // Stop followed by Start restarts the five-second countdown from now.
            time.Stop();
            time.Start();
        }
    }
}
