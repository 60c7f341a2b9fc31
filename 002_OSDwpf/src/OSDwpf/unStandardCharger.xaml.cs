/*
 * Shows a topmost notice with no taskbar entry near the bottom-right of the work area, holding a
 * localized message, an acknowledge button and a warning icon. It hides either on the button click
 * or five seconds after it was last shown. ShowMsg drives everything: it fills the text and flow
 * direction, loads the icon and screen DPI, positions the window from that DPI, and restarts the
 * timer.
 */
using System;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows.Threading;
using System.Windows.Controls;

namespace OSDwpf
{
    public partial class UnStandardCharger : System.Windows.Window
    {
        private bool rtl = false;
        private const double DPIPERCENT = 96.0;
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC1 = 5.0;
        private const double UNSTANDCHARGEMODE_IMAGE_SPAC2 = 10.0;

        /// <summary>
        /// Fires after 5000 ms on a thread-pool thread, and Time_Elapsed stops it, so each
        /// RestartTimer leads to one hide.
        /// </summary>
        System.Timers.Timer time = new System.Timers.Timer(5000);
        private int dpiX;
        private int dpiY;
        private const int LOGPIXELSX = 88;
        private const int LOGPIXELSY = 90;

        [DllImport("C:\\Windows\\System32\\Gdi32.dll")]
        private static extern int GetDeviceCaps(nint hdc, int index);

        [DllImport("C:\\Windows\\System32\\User32.dll")]
        private static extern nint GetDC(nint hWnd);

        [DllImport("C:\\Windows\\System32\\User32.dll")]
        private static extern int ReleaseDC(nint hWnd, nint hDc);

        public UnStandardCharger()
        {
            this.InitializeComponent();
            this.time.Elapsed += new ElapsedEventHandler(this.Time_Elapsed);
            this.ShowMsg();
        }

        private void Time_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.time.Stop();
            // The Elapsed handler does not run on the UI thread, so the hide is marshalled through
            // the Dispatcher.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new System.Action(delegate {
                this.Visibility = System.Windows.Visibility.Hidden;
            }));
        }

        public void ShowMsg()
        {
            string applicationBase = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            this.Content_tag.Text = App.langFile.GetXmlResource("IDS_OSD_UNSTANDRAD_CHARGER", ref rtl);
            if (rtl)
            {
                this.unStandCharger.FlowDirection = FlowDirection.RightToLeft;
            }
            // This second lookup overwrites rtl, but the flow direction has already been set from
            // the first one.
            this.KButton.Content = App.langFile.GetXmlResource("IDS_OSD_KNOW", ref rtl);
            // SetImageStyle must run before ShowWindowStyle because it is where dpiX and dpiY are
            // read for the position math.
            this.SetImageStyle(applicationBase + @"image\ic_warning.png");
            this.ShowWindowStyle();
            this.RestartTimer();
        }

        public void ShowWindowStyle()
        {
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.AllowsTransparency = true;
            this.ResizeMode = ResizeMode.NoResize;
            this.Topmost = true;
            // Scales the working-area pixel size to WPF units of 1/96 inch, then backs off by the
            // window size plus a margin. Example: a width of 1920 at 144 dpi gives 1920 / 1.5 =
            // 1280, so a window 300 wide lands at Left 1280 - 305 = 975.
            this.Left = System.Windows.Forms.SystemInformation.WorkingArea.Width / (this.dpiX / DPIPERCENT) - (this.Width + UNSTANDCHARGEMODE_IMAGE_SPAC1);
            this.Top = System.Windows.Forms.SystemInformation.WorkingArea.Height / (this.dpiY / DPIPERCENT) - (UNSTANDCHARGEMODE_IMAGE_SPAC2 + this.Height);
            this.ShowInTaskbar = false;
        }

        public void RestartTimer()
        {
            // Stop then Start resets the countdown, so a repeated ShowMsg gives a fresh five
            // seconds.
            this.time.Stop();
            this.time.Start();
        }

        private void SetImageStyle(string imagePath)
        {
            // Get image soure
            var imageSource = GetImageSource(imagePath);

            // get widows DPI factor
            try
            {
                // Uses the device context of the whole screen: LOGPIXELSX and LOGPIXELSY return
                // its horizontal and vertical dots per inch, and the context is released right
                // after.
                nint screenDC = GetDC(IntPtr.Zero);
                this.dpiX = GetDeviceCaps(screenDC, LOGPIXELSX);
                this.dpiY = GetDeviceCaps(screenDC, LOGPIXELSY);
                ReleaseDC(IntPtr.Zero,screenDC);
            }
            catch (Exception e)
            {
                // On failure dpiX and dpiY keep their previous values, which are zero on first
                // use.
                LOG.LOG_ERROR("unStandardCharger Load dll fail, " + e.Message);
            }

            // With no image only the picture is skipped; dpiX and dpiY are already read for the
            // position math.
            if (imageSource == null)
            {
                return;
            }

            // set image
            this.imageWarn.Source = imageSource;
        }

        private static BitmapImage GetImageSource(string imagePath)
        {
            BitmapImage ImageSource = new BitmapImage();
            if (System.IO.File.Exists(imagePath))
            {
                ImageSource.BeginInit();
                // OnLoad decodes the bytes during EndInit, so the memory stream can be disposed
                // afterwards, and Freeze makes the bitmap read-only and usable across threads.
                ImageSource.CacheOption = BitmapCacheOption.OnLoad;
                using (Stream stream = new MemoryStream(System.IO.File.ReadAllBytes(imagePath)))
                {
                    ImageSource.StreamSource = stream;
                    ImageSource.EndInit();
                    ImageSource.Freeze();
                }
            }
            else
            {
                LOG.LOG_ERROR("unStandardCharger not find imagePath = " + imagePath);
                ImageSource = null;
            }
            return ImageSource;
        }

        private void Unstandard_Charger_Click(object sender, RoutedEventArgs e)
        {
            this.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
