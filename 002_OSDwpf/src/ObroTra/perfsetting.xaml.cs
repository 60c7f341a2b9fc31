/*
 * Shows a performance-mode on-screen notice with an icon, a name line and an optional description,
 * then hides and replaces it three seconds after the last update. SetShowContent maps a message id
 * to an icon file and restarts the timer. SetImageStyle loads that icon, reads screen DPI into
 * dpiX/dpiY, and hands off to SetTextMessageStyle, which picks a text variant and then a layout.
 * Each layout is a semicolon list read from a section of LocalInterfaceConfig.ini, or a built-in
 * default when the read is rejected. AnalyzeAllocationData applies its fields by position to
 * sizes, spacings and opacities. App.checkDescriIsShow, set by CheckRegistryStatus, decides
 * whether the open notice carries the description.
 */
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using System.Threading;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Forms;
using OSDwpf;

namespace ObroTra
{
    public partial class PerfSetting : Window
    {
        /// <summary>
        /// Status that CheckRegistryStatus treats as the registry value being absent, matching the
        /// Win32 ERROR_FILE_NOT_FOUND code.
        /// </summary>
        const int ERROR_FILE_NOT_FOUND = 2;
        const int TIMER_INTERVAL = 3000;
        /// <summary>
        /// Message ids accepted by SetShowContent and passed on as the status to SetImageStyle and
        /// SetTextMessageStyle.
        /// </summary>
        const int PERFMODE_OPEN = 673;
        const int PERFMODE_CLOSE = 672;
        const int PERFMODE_SWITCH_FAILED = 678;
        /// <summary>
        /// GetDeviceCaps indexes for horizontal and vertical logical pixels per inch.
        /// </summary>
        const int LOGPIXELSX = 88;
        const int LOGPIXELSY = 90;

        /// <summary>
        /// WPF's reference DPI; dividing a measured DPI by it gives the scale factor, e.g. 144 /
        /// 96.0 = 1.5.
        /// </summary>
        const double DPIPERCENT = 96.0;
        const double PERFMODE_IMAGE_HEIGHT = 98.0;
        const double PERFMODE_IMAGE_WIDTH = 98.0;
        const double PERFMODE_IMAGE_SPAC = 10.0;
        const double PERF_DEFAULT_HEIGHT = 184.0;
        const double PERF_DEFAULT_WIDTH = 208.0;
        const double PERF_IMAGENAME_HEIGHT = 100.0;

        /// <summary>
        /// Strings the ini reader returns on failure; CheckReadIniValue rejects content equal to
        /// the first two or starting with the third.
        /// </summary>
        const string READ_INI_FAIL = "FALSE";
        const string READ_INI_NOTFOUND = "Path is null";
        const string READ_INI_EXCEPTION = "ERROR:";
        /// <summary>
        /// Position of each field in a semicolon-separated layout string; AnalyzeAllocationData
        /// routes indexes 0–4 to the window and picture, 5–10 to the name text and 11–16 to the
        /// description text.
        /// </summary>
        enum Allocation
        {
            WINDOW_WIDTH,
            WINDOW_HEIGHT,
            PICTURE_SPACE,
            PICTURE_WIDTH,
            PICTURE_HEIGHT,
            NAME_SPACE,
            NAME_SIZE,
            NAME_WIDTH,
            NAME_HEIGHT,
            NAME_FONT_FAMILY,
            NAME_OPACITY,
            DESCRI_SPACE,
            DESCRI_SIZE,
            DESCRI_WIDTH,
            DESCRI_HEIGHT,
            DESCRI_FONT_FAMILY,
            DESCRI_OPACITY,
        }
        [DllImport("C:\\Windows\\System32\\Gdi32.dll", EntryPoint = "GetDeviceCaps")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);
        /// <summary>
        /// Screen DPI captured in SetImageStyle; zero until then, which ShowWindowStyle treats as
        /// unknown.
        /// </summary>
        private int dpiX;
        private int dpiY;

        [DllImport("C:\\Windows\\System32\\User32.dll", EntryPoint = "GetDC")]
        private static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("C:\\Windows\\System32\\User32.dll", EntryPoint = "ReleaseDC")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        /// <summary>
        /// Three-second close timer, restarted on each SetShowContent call and handled by
        /// HandleCloseWindow.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(TIMER_INTERVAL);

        /// <summary>
        /// Default layouts used when the matching ini section is rejected; fields follow the
        /// Allocation order, so in ENUS_OPEN the window is 230 wide and 220 high with description
        /// opacity 0.6, while HIDE and CLOSE give the description zero height and opacity.
        /// </summary>
        const string ENUS_OPEN = "230;220;16;98;98;16;13;188;34;MicrosoftYaHei;0.9;8;9;188;40;MicrosoftYaHei;0.6";
        const string ENUS_HIDE = "208;186;16;98;98;16;13;176;34;MicrosoftYaHei;0.9;8;9;158;0;MicrosoftYaHei;0";
        const string ENUS_CLOSE = "208;186;16;98;98;16;13;176;34;MicrosoftYaHei;0.9;9;9;208;0;MicrosoftYaHei;0";
        const string ENUS_FAIL = "208;198;16;98;98;8;13;176;34;MicrosoftYaHei;0.9;8;9;190;26;MicrosoftYaHei;0.6";

        public PerfSetting()
        {
            InitializeComponent();
            var ib = new System.Windows.Media.ImageBrush { ImageSource = new BitmapImage(new Uri("pack://application:,,,/background.png")), Stretch = System.Windows.Media.Stretch.Fill };
            this.Background = ib;
            ShowWindowStyle();
            time.Elapsed += new System.Timers.ElapsedEventHandler(HandleCloseWindow);
        }

        public void CheckRegistryStatus(int status)
        {
            LOG.LOG_WARN(string.Format("PerfMode read regsitry val = {0}", status));
            // Only the not-found status arms the one-time description; any other status leaves the
            // flag as it was.
            if (status == ERROR_FILE_NOT_FOUND)
            {
                App.checkDescriIsShow = true;
            }
        }

        public void HandleCloseWindow(object sender, ElapsedEventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so the timer is stopped there and all window
            // work runs on the UI thread.
            time.Stop();
            Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate
            {
                this.Visibility = System.Windows.Visibility.Hidden;
                // A new OSDwpf.PerfSetting is stored in App.perfMic before this window closes, so
                // later notices go to a fresh instance rather than this closed one.
                App.perfMic = new OSDwpf.PerfSetting();
                Close();
            }));
        }

        public void ShowWindowStyle()
        {
            WindowStartupLocation = WindowStartupLocation.Manual;
            this.Width = stackPerf.Width;
            this.Height = stackPerf.Height;

            // Placement needs a DPI reading; called from the constructor, dpiX and dpiY are still
            // zero, so Left and Top keep their defaults. Physical work-area pixels are converted
            // to device-independent units before centring: 1920 pixels at 144 DPI is 1280 units,
            // so a 230-wide window gets Left = (1280 − 230) / 2 = 525.
            if (dpiX != 0)
            {
                this.Left = ((SystemInformation.WorkingArea.Width / (dpiX / DPIPERCENT)) - this.Width) / 2.0;
            }
            if (dpiY != 0)
            {
                // Places the window PERFMODE_IMAGE_SPAC units above the bottom of the work area,
                // e.g. 1040 pixels at 144 DPI is about 693.3 units, so a 220-high window gets Top
                // ≈ 693.3 − 230 = 463.3.
                double space = this.Height + PERFMODE_IMAGE_SPAC;
                this.Top = (SystemInformation.WorkingArea.Height / (dpiY / DPIPERCENT)) - space;
            }

            Topmost = true;
            ShowInTaskbar = false;

            // Arabic (Saudi Arabia) culture mirrors the panel layout; every other culture uses
            // left-to-right.
            if (Thread.CurrentThread.CurrentCulture.Name.ToLower() == "ar-sa")
            {
                stackPerf.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                stackPerf.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        public bool SetShowContent(int messageId)
        {
            string searchFolder = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            bool result = false;

            // An unknown messageId loads nothing and leaves result false, yet still restarts the
            // close timer below.
            switch (messageId)
            {
                case PERFMODE_OPEN:
                    result = SetImageStyle(searchFolder + "image\\performance.png", PERFMODE_OPEN);
                    break;
                case PERFMODE_CLOSE:
                    result = SetImageStyle(searchFolder + "image\\balance.png", PERFMODE_CLOSE);
                    break;
                case PERFMODE_SWITCH_FAILED:
                    result = SetImageStyle(searchFolder + "image\\openfail.png", PERFMODE_SWITCH_FAILED);
                    break;
            }

            if (time != null)
            {
                // Stop then Start resets the countdown, so the notice closes three seconds after
                // the latest update, not the first.
                time.Stop();
                time.Start();
            }
            else
            {
                result = false;
            }

            return result;
        }

        private bool SetImageStyle(string imagePath, int status)
        {
            // A missing icon returns before DPI or text are touched, leaving the previous content
            // in place.
            BitmapImage image = GetImageSource(imagePath);
            if (image == null)
            {
                return false;
            }

            bool result;
            IntPtr hDc;
            try
            {
                // The screen DC (null window handle) is queried for DPI and released right away; a
                // failure to load or call the native libraries is logged and reported as false.
                hDc = GetDC(IntPtr.Zero);
                dpiX = GetDeviceCaps(hDc, LOGPIXELSX);
                dpiY = GetDeviceCaps(hDc, LOGPIXELSY);
                ReleaseDC(IntPtr.Zero, hDc);
            }
            catch (Exception ex)
            {
                LOG.LOG_ERROR("PerfMode Load dll fail, " + ex.Message);
                return false;
            }

            // Text and layout are applied before the image, and the result reflects only the text
            // step; the image is set either way.
            result = SetTextMessageStyle(status);

            imageTest.Source = image;

            return result;
        }

        private static BitmapImage GetImageSource(string imagePath)
        {
            BitmapImage image = new BitmapImage();
            if (File.Exists(imagePath))
            {
                image.BeginInit();
                // OnLoad makes EndInit decode the whole image at once, which is needed because the
                // memory stream is disposed right after; reading the bytes first keeps the file
                // unlocked, and Freeze lets the bitmap cross threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                using (var stream = new MemoryStream(File.ReadAllBytes(imagePath)))
                {
                    image.StreamSource = stream;
                    image.EndInit();
                    image.Freeze();
                }
            }
            else
            {
                LOG.LOG_ERROR("PerfMode not find imagePath = " + imagePath);
                image = null;
            }
            return image;
        }

        private bool SetTextStyle()
        {
            // Creates a separate TurboSwitchErr notice, fills it and starts its two-second hide
            // timer via ShowMsg, then shows it in the bottom-right corner of the work area.
            TurboSwitchErr turboSwitchErr = new TurboSwitchErr();
            turboSwitchErr.ShowMsg();
            turboSwitchErr.Top = SystemParameters.WorkArea.Height - turboSwitchErr.Height;
            turboSwitchErr.Left = SystemParameters.WorkArea.Width - turboSwitchErr.Width;
            turboSwitchErr.Show();
            return true;
        }

        private void SetWindowOpenSize()
        {
            // Each layout comes from a named section of LocalInterfaceConfig.ini; content rejected
            // by CheckReadIniValue falls back to the built-in English default.
            string content = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "OPEN");
            if (CheckReadIniValue(content))
            {
                AnalyzeAllocationData(content);
            }
            else
            {
                AnalyzeAllocationData(ENUS_OPEN);
            }
        }

        private void SetWindowHideSize()
        {
            string content = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "HIDE");
            if (CheckReadIniValue(content))
            {
                AnalyzeAllocationData(content);
            }
            else
            {
                AnalyzeAllocationData(ENUS_HIDE);
            }
        }

        private void SetWindowCloseSize()
        {
            string content = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "CLOSE");
            if (CheckReadIniValue(content))
            {
                AnalyzeAllocationData(content);
            }
            else
            {
                AnalyzeAllocationData(ENUS_CLOSE);
            }
        }

        private void SetWindowFailSize()
        {
            string content = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "FAIL");
            if (CheckReadIniValue(content))
            {
                AnalyzeAllocationData(content);
            }
            else
            {
                AnalyzeAllocationData(ENUS_FAIL);
            }
        }

        private bool SetTextMessageStyle(int status)
        {
            bool result = false;

            // Opening performance mode shows the full description only while App.checkDescriIsShow
            // is set; SetTextShowDescription clears it, so after one such notice later ones use
            // the HIDE text and layout. An unrecognized status returns false.
            switch (status)
            {
                case PERFMODE_OPEN:
                    result = App.checkDescriIsShow ? SetTextMessage("SHOW") : SetTextMessage("HIDE");
                    break;
                case PERFMODE_CLOSE:
                    result = SetTextMessage("CLOSE");
                    break;
                case PERFMODE_SWITCH_FAILED:
                    result = SetTextMessage("FAIL");
                    break;
            }

            return result;
        }

        private bool SetTextMessage(string status)
        {
            bool ret = false;
            // Text is set before the layout is applied, and the SHOW text is paired with the OPEN
            // layout section; only the text step decides the return value.
            switch (status)
            {
                case "SHOW":
                    ret = SetTextShowDescription();
                    SetWindowOpenSize();
                    break;
                case "HIDE" :
                    ret = SetTextHideDescription();
                    SetWindowHideSize();
                    break;
                case "CLOSE":
                    ret = SetTextBalanceMessage();
                    SetWindowCloseSize();
                    break;
                case "FAIL":
                    ret = SetTextFailMessage();
                    SetWindowFailSize();
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Accepts a reader result unless it is null, equals READ_INI_FAIL or READ_INI_NOTFOUND, or
        /// is longer than six characters and begins with READ_INI_EXCEPTION. For example "ERROR:
        /// access denied" is rejected while "0.9" passes; strings of six characters or fewer skip
        /// the prefix test, so "ERROR:" itself passes.
        /// </summary>
        private bool CheckReadIniValue(string content)
        {
            bool result = false;
            if (content != null)
            {
                if(content != READ_INI_FAIL && content != READ_INI_NOTFOUND)
                {
                    if ((content.Length > 6) && content.Substring(0, 6) != READ_INI_EXCEPTION)
                    {
                        result = true;
                    }
                    else if(content.Length <= 6)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        private bool SetTextShowDescription()
        {
            if(App.checkDescriIsShow)
            {
                // Records the shown description through BlackMagic.WriteRegistryValue; a zero
                // return is logged as a failure, and the in-memory flag is cleared either way.
                int status = BlackMagic.WriteRegistryValue();
                if (status == 0)
                {
                    LOG.LOG_WARN("Perfmode write registry fail!");
                }
                LOG.LOG_INFO(string.Format("Perfmode write registry, retval = {0}", status));
                App.checkDescriIsShow = false;
            }

            bool rtl = false;

            string name = App.read_ini.Read_ini("IDS_OSD_TURBO_PERFORMANCE", ref rtl);
            if (CheckReadIniValue(name))
            {
                // Semicolons in the ini text become line breaks, and both full-width and ASCII
                // full stops are stripped from the name.
                string name1 = name.Replace(";", "\n");
                name1 = name1.Replace("。", "");

                imageName.Text = name1.Replace(".", "");
                // The description is read only when the name was accepted, and applying it sets
                // the returned flag true.
                string description = App.read_ini.Read_ini("IDS_OSD_TURBO_DESCRIPTION", ref rtl);
                if (CheckReadIniValue(description))
                {
                    imageDescription.Text = description.Replace(";", "\n");
                    rtl = true;
                }
            }

            return rtl;
        }

        private bool SetTextHideDescription()
        {
            bool rtl = false;

            string name = App.read_ini.Read_ini("IDS_OSD_TURBO_PERFORMANCE", ref rtl);
            if (CheckReadIniValue(name))
            {
                imageName.Text = name.Replace(";", "\n");
                // A four-space placeholder replaces any earlier description, while the default
                // HIDE layout gives it zero height and opacity.
                imageDescription.Text = "    ";
                rtl = true;
            }

            return rtl;
        }

        private bool SetTextBalanceMessage()
        {
            bool rtl = false;

            string goBalance = App.read_ini.Read_ini("IDS_OSD_TURBO_BALANCE", ref rtl);
            if (CheckReadIniValue(goBalance))
            {
                imageName.Text = goBalance.Replace(";", "\n");
                // Returns true only when the balance text passes the check; the flag filled by the
                // reader isn't used.
                imageDescription.Text = "    ";
                return true;
            }
            return false;
        }

        private bool SetTextFailMessage()
        {
            bool rtl = false;

            string name = App.read_ini.Read_ini("IDS_OSD_TURBO_PERFORMANCE_FAIL", ref rtl);
            if (CheckReadIniValue(name))
            {
                // Same name cleanup as SetTextShowDescription, applied to the failure strings.
                string name1 = name.Replace(";", "\n");
                name1 = name1.Replace("。", "");
                imageName.Text = name1.Replace(".", "");

                string description = App.read_ini.Read_ini("IDS_OSD_TURBO_DESCRIPTION_FAIL", ref rtl);
                if (CheckReadIniValue(description))
                {
                    imageDescription.Text = description.Replace(";", "\n");
                    rtl = true;
                }
            }
            return rtl;
        }

        private void AnalyzeAllocationData(string content)
        {
            if(content.Length <= 0)
            {
                return;
            }
            string[] list = content.Split(';');
            for (int count = 0; count < list.Length; count++)
            {
                // NAME_FONT_FAMILY (9) and DESCRI_FONT_FAMILY (15) reach the setters but match no
                // branch there, so font names in the string are never converted and have no
                // effect.
                if ((int)Allocation.PICTURE_HEIGHT >= count)
                {
                    SetAllocationPicture(count, list[count]);
                }
                else if ((int)Allocation.PICTURE_HEIGHT < count && (int)Allocation.NAME_OPACITY >= count)
                {
                    SetAllocationName(count, list[count]);
                }
                else if ((int)Allocation.NAME_OPACITY < count && (int)Allocation.DESCRI_OPACITY >= count)
                {
                    SetAllocationDescri(count, list[count]);
                }
            }
        }

        private void SetAllocationPicture(int list, string value)
        {
            // Window size is mirrored onto stackPerf because ShowWindowStyle sizes the window from
            // stackPerf.
            if (list == (int)Allocation.WINDOW_WIDTH)
            {
                this.Width = Convert.ToDouble(value);
                stackPerf.Width = this.Width;
            }
            else if (list == (int)Allocation.WINDOW_HEIGHT)
            {
                this.Height = Convert.ToDouble(value);
                stackPerf.Height = this.Height;
            }
            else if (list == (int)Allocation.PICTURE_SPACE)
            {
                imageSpace.Height = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.PICTURE_WIDTH)
            {
                imageTest.Width = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.PICTURE_HEIGHT)
            {
                imageTest.Height = Convert.ToDouble(value);
            }
        }

        private void SetAllocationName(int list, string value)
        {
            if (list == (int)Allocation.NAME_SPACE)
            {
                nameSpace.Height = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.NAME_SIZE)
            {
                imageName.FontSize = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.NAME_WIDTH)
            {
                imageName.Width = Convert.ToDouble(value);
            }
            else
            if (list == (int)Allocation.NAME_HEIGHT)
            {
                imageName.Height = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.NAME_OPACITY)
            {
                imageName.Opacity = Convert.ToDouble(value);
            }
        }

        private void SetAllocationDescri(int list, string value)
        {
            if (list == (int)Allocation.DESCRI_SPACE)
            {
                descriSpace.Height = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.DESCRI_SIZE)
            {
                imageDescription.FontSize = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.DESCRI_WIDTH)
            {
                imageDescription.Width = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.DESCRI_HEIGHT)
            {
                imageDescription.Height = Convert.ToDouble(value);
            }
            else if (list == (int)Allocation.DESCRI_OPACITY)
            {
                imageDescription.Opacity = Convert.ToDouble(value);
            }
        }
    }
}
