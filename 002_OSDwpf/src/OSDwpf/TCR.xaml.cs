/*
 * Shows a short-lived on-screen panel announcing a display refresh-rate change. SetShowContent
 * loads the HZChange image, reads the screen DPI and fills the localized frequency text and the
 * "Hz" label. It sizes the window from the HIDE entry of an INI file or from built-in defaults,
 * then restarts a three-second timer. When the timer fires, the window closes itself and
 * App.tou_cam_ref is replaced with a fresh instance, so the next call targets a window that has
 * not been closed. Once loaded, the window gets a blurred backdrop through
 * SetWindowCompositionAttribute.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Forms;
using System.Timers;
using System.IO.Pipes;

namespace OSDwpf
{
    /// <summary>
    /// TCR.xaml 的交互逻辑
    /// </summary>
    public partial class TCR : Window
    {



        #region FUN_Content_String

        /// <summary>
        /// Field positions within the semicolon-separated layout string. AnalyzeAllocationData
        /// applies only the first five positions, those below NAME_SPACE.
        /// </summary>
        private enum Allocation : int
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
            DESCRI_OPACITY
        }
        #endregion

        /// <summary>
        /// Values and struct layouts passed to SetWindowCompositionAttribute. The sequential layout
        /// keeps the field order that user32 reads.
        /// </summary>
        internal enum AccentState
        {
            ACCENT_DISABLED = 0,
            ACCENT_ENABLE_GRADIENT = 1,
            ACCENT_ENABLE_TRANSPARENTGRADIENT = 2,
            ACCENT_ENABLE_BLURBEHIND = 3,
            ACCENT_INVALID_STATE = 4
        }
        internal enum WindowCompositionAttribute
        {
            WCA_ACCENT_POLICY = 19
        }
        [StructLayout(LayoutKind.Sequential)]
        internal struct WindowCompositionAttributeData
        {
            public WindowCompositionAttribute Attribute;
            public IntPtr Data;
            public int SizeOfData;
        }

        [StructLayout(LayoutKind.Sequential)]
        internal struct AccentPolicy
        {
            public AccentState AccentState;
            public int AccentFlags;
            public int GradientColor;
            public int AnimationId;
        }


        [DllImport("user32.dll")]
        internal static extern int SetWindowCompositionAttribute(IntPtr hwnd, ref WindowCompositionAttributeData data);

        [DllImport("C:\\Windows\\System32\\Gdi32.dll")]
        private static extern int GetDeviceCaps(IntPtr hdc, int index);
        [DllImportAttribute("C:\\Windows\\System32\\User32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);
        [DllImport("C:\\Windows\\System32\\User32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        /// <summary>
        /// GetDeviceCaps indexes for logical pixels per inch along X and Y. Dividing by 96 gives
        /// the scale factor that converts physical working-area pixels into WPF units.
        /// </summary>
        const int LOGPIXELSX = 88;
        const int LOGPIXELSY = 90;
        const double DPIPERCENT = 96.0;
        const double PERFMODE_IMAGE_HEIGHT = 98;
        const double PERFMODE_IMAGE_WIDTH = 98;
        const double PERFMODE_IMAGE_SPAC = 65;
        const double PERF_DEFAULT_HEIGHT = 184;
        const double PERF_DEFAULT_WIDTH = 208;
        const double PERF_IMAGENAME_HEIGHT = 100;
        const int TIMER_INTERVAL = 3000;
        const int REFRESH_RATE = 679;
        const string READ_INI_FAIL = "FALSE";
        const string READ_INI_NOTFOUND = "Path is null";
        const string READ_INI_EXCEPTION = "ERROR:";
        private int dpiX, dpiY;
        /// <summary>
        /// Three-second System.Timers timer. Its Elapsed handler runs on a thread-pool thread, not
        /// the UI thread.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(TIMER_INTERVAL);
        /// <summary>
        /// Fallback layout used when the INI entry is missing or rejected. Only the first five
        /// values are applied: window 200 by 200, a picture spacing of 20 that has no setter, and a
        /// picture of 120 by 120.
        /// </summary>
        const string ENUS_REFRESH = "200;200;20;120;120;16;16;120;24;MicrosoftYaHei;1;8;9;158;0;MicrosoftYaHei;0";
        /// <summary>
        /// Fixes '.' as the decimal separator, so layout numbers such as "1.5" parse the same under
        /// any user culture.
        /// </summary>
        private System.Globalization.NumberFormatInfo dataCulture = new System.Globalization.NumberFormatInfo();

        public TCR()
        {
            this.InitializeComponent();
            ShowWindowStyle();
            time.Elapsed += new ElapsedEventHandler(HandleCloseWindow);
            dataCulture.NumberDecimalSeparator = ".";
        }

        /// <summary>
        /// 开启毛玻璃效果
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on Loaded, once the window has a native handle that WindowInteropHelper can
            // return.
            EnableBlur();
        }

        /// <summary>
        /// 毛玻璃
        /// </summary>
        internal void EnableBlur()
        {
            var windowHelper = new WindowInteropHelper(this);
            var accent = new AccentPolicy();
            var accentStructSize = Marshal.SizeOf(accent);
            accent.AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND;
            // The policy is copied into unmanaged memory because the API takes a pointer. The
            // memory is freed right after the call returns.
            var accentPtr = Marshal.AllocHGlobal(accentStructSize);
            Marshal.StructureToPtr(accent, accentPtr, false);
            var data = new WindowCompositionAttributeData();
            data.Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY;
            data.SizeOfData = accentStructSize;
            data.Data = accentPtr;
            SetWindowCompositionAttribute(windowHelper.Handle, ref data);
            Marshal.FreeHGlobal(accentPtr);
        }

        public void HandleCloseWindow(object sender, ElapsedEventArgs e)
        {
            // Stopping first makes the timer act once per start; otherwise it would raise Elapsed
            // every three seconds.
            time.Stop();

            this.Dispatcher.Invoke(DispatcherPriority.Normal,
            new Action(
                delegate
                {
                    this.Visibility = System.Windows.Visibility.Collapsed;
                    // A closed WPF window cannot be shown again, so the shared reference is
                    // swapped for a new hidden instance before this one closes.
                    App.tou_cam_ref = new TCR();
                    this.Close();
                }));

            
        }

        public void ShowWindowStyle()
        {
            WindowStartupLocation = WindowStartupLocation.Manual;


            Width = stackPerf.Width;
            Height = stackPerf.Height;
            //x轴上限
            if (dpiX != 0)
            {
                Left = ((SystemInformation.WorkingArea.Width / (dpiX / DPIPERCENT)) - this.Width) / 2;
            }

            //Y轴上限
            if (dpiY != 0)
            {
                // The window sits above the bottom of the working area by its height plus 65. A
                // working height of 1040 at dpiY 144 gives 693.3 units, so a 200-high window gets
                // Top 693.3 - 265 = 428.3.
                double windowSpacHeight = Height + PERFMODE_IMAGE_SPAC;
                Top = (SystemInformation.WorkingArea.Height / (dpiY / DPIPERCENT) - windowSpacHeight);
            }

            Topmost = true;
            ShowInTaskbar = false;
            // Only the Arabic (Saudi Arabia) culture flips the panel to right-to-left. Every other
            // culture uses left-to-right.
            if (Thread.CurrentThread.CurrentCulture.Name.ToLower() == "ar-sa")
            {
                this.stackPerf.FlowDirection = System.Windows.FlowDirection.RightToLeft;
            }
            else
            {
                this.stackPerf.FlowDirection = System.Windows.FlowDirection.LeftToRight;
            }
        }

        public bool SetShowContent(int afterRefresh)
        {
            var baseDirectory = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            bool bResult = false;
            bResult = SetImageStyle(baseDirectory + "image\\HZChange.png", afterRefresh);

            if (null != time)
            {
                // Stop then Start restarts the countdown, so repeated changes keep the panel up
                // for three seconds after the last one.
                time.Stop();

                time.Start();
            }
            else
            {
                bResult = false;
            }
            return bResult;
        }


        private bool SetImageStyle(string imagePath, int RefreshStatus)
        {
            bool bResult = false;

            BitmapImage imageSource = GetImageSource(imagePath);
            if (null == imageSource)
            {
                return false;
            }

            try
            {
                // DPI is read from the screen device context on each call, and the context is
                // released again right away.
                IntPtr hdc = GetDC(IntPtr.Zero);
                dpiX = GetDeviceCaps(hdc, LOGPIXELSX);
                dpiY = GetDeviceCaps(hdc, LOGPIXELSY);
                ReleaseDC(IntPtr.Zero, hdc);
            }
            catch (Exception ex)
            {
                LOG.LOG_ERROR("PerfMode Load dll fail, " + ex.Message);
                return false;
            }

            // The method returns the text result. The image is assigned even when the text check
            // fails.
            bResult = SetTextMessageStyle(RefreshStatus);
 
            imageTest.Source = imageSource;
            return bResult;
        }

        private bool SetTextMessageStyle(int RefreshStatus)
        {
            bool bResult = false;

            bResult = SetTextMessageRefresh(RefreshStatus);

            return bResult;
        }

        private bool SetTextMessageRefresh(int statusRcv)
        {
            bool bResult = false;
            bResult = SetTextFrequencyMessage(statusRcv);
            SetWindowHideSize();
            return bResult;
        }

        private bool SetTextFrequencyMessage(int statusRcv)
        {
            bool Result = false;
            string allocation = App.langFile.GetXmlResource("IDS_OSD_FREQUENCY_CHANGE", ref Result);
            // The {0} in the localized pattern takes the rate, and the label shows it with "Hz",
            // so 120 becomes "120Hz". Semicolons in accepted text turn into line breaks.
            allocation = string.Format(allocation, statusRcv);
            RefreshRate.Content = statusRcv.ToString() + "Hz";
            if (CheckReadIniValue(allocation))
            {
                imageName.Content = allocation.Replace(";", "\n");
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Rejects null, the reader's failure markers "FALSE" and "Path is null", and any value
        /// longer than six characters that starts with "ERROR:". Every other value is accepted,
        /// including values of six characters or fewer.
        /// </summary>
        private bool CheckReadIniValue(string content)
        {
            bool readIniSuccessFlg = false;
            if (content != null && content != READ_INI_FAIL&& content != READ_INI_NOTFOUND)
            {
                if (content.Length > 6)
                {
                    if (content.Substring(0, 6) != READ_INI_EXCEPTION)
                    {
                        readIniSuccessFlg = true;
                    }
                }
                else
                {
                    readIniSuccessFlg = true;
                }
            }
            return readIniSuccessFlg;
        }

        private void SetWindowHideSize()
        {

            string allocation = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "HIDE");

            if (CheckReadIniValue(allocation))
            {
                AnalyzeAllocationData(allocation);
            }
            else
            {
                AnalyzeAllocationData(ENUS_REFRESH);
            }
        }
        private static BitmapImage GetImageSource(string imagePath)
        {
            BitmapImage image = new BitmapImage();

            if (File.Exists(imagePath))
            {
                image.BeginInit();
                // OnLoad decodes the whole image during EndInit, so the memory stream can be
                // disposed afterwards. Freeze makes the bitmap immutable and usable from other
                // threads.
                image.CacheOption = BitmapCacheOption.OnLoad;
                using (Stream sr = new MemoryStream(File.ReadAllBytes(imagePath)))
                {
                    image.StreamSource = sr;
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


        private void AnalyzeAllocationData(string content)
        {
            if (content.Length <= 0)
            {
                return;
            }
            string[] strArr = content.Split(';');

            for (int index = 0; index < strArr.Length; index ++)
            {

                // Indices 0 to 4 are passed on. Later values are split out but ignored.
                if (index < (int)Allocation.NAME_SPACE)
                {
                    SetAllocationPicture(index, strArr[index]);
                }


            }
        }

        private void SetAllocationPicture(int list ,string value)
        {
            if (list == (int)Allocation.WINDOW_WIDTH)
            {
                Width = Convert.ToDouble(value , dataCulture);
                stackPerf.Width = Width;

            }
            else if(list == (int)Allocation.WINDOW_HEIGHT)
            {
                Height = Convert.ToDouble(value, dataCulture);
                stackPerf.Height = Height;
            }
            else if (list == (int)Allocation.PICTURE_WIDTH)
            {
                imageTest.Width = Convert.ToDouble(value, dataCulture);
            }
            else if (list == (int)Allocation.PICTURE_HEIGHT)
            {
                imageTest.Height = Convert.ToDouble(value, dataCulture);
            }
        }
    }
}
