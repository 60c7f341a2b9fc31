/*
 * Shows a small topmost on-screen notice with an image, a title and a description, chosen by a
 * message id and a name. SetShowContent picks the image, and SetImageStyle passes a status to the
 * text setters. The text setters pull localized strings from App.langFile. The layout setters read
 * a semicolon list from LocalInterfaceConfig.ini, or use a built-in fallback. Each call restarts a
 * 3-second timer; when it fires, the window collapses, stores a fresh instance in App.perfMic and
 * closes itself. EnableBlur gives the window a blurred backdrop once it has loaded.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace OSDwpf
{
	public partial class PerfSetting : Window
	{

		/// <summary>
		/// GetDC, GetDeviceCaps and ReleaseDC are used together in SetImageStyle to read the
		/// screen's logical DPI; the DC is released right after the two reads.
		/// </summary>
		[DllImport("C:\\Windows\\System32\\Gdi32.dll")]
		private static extern int GetDeviceCaps(nint hdc, int index);

		[DllImport("C:\\Windows\\System32\\User32.dll")]
		private static extern nint GetDC(nint hWnd);

		[DllImport("C:\\Windows\\System32\\User32.dll")]
		private static extern int ReleaseDC(nint hWnd, nint hDc);

		/// <summary>
		/// Win32 error code 2; CheckRegistryStatus treats this status as the registry value being
		/// absent.
		/// </summary>
		private const int ERROR_FILE_NOT_FOUND = 2;

		/// <summary>
		/// Milliseconds the notice stays up after the last SetShowContent call, since each call
		/// restarts the timer.
		/// </summary>
		private const int TIMER_INTERVAL = 3000;

		/// <summary>
		/// Screen DPI from GetDeviceCaps; stays 0 until SetImageStyle runs, and ShowWindowStyle
		/// skips positioning while it is 0.
		/// </summary>
		private int dpiX = 0;

		private int dpiY = 0;

		/// <summary>
		/// Fallback layouts used when the matching entry of LocalInterfaceConfig.ini can't be read;
		/// each holds 17 semicolon-separated fields in Allocation order, e.g. the first two fields
		/// here set the window to 230 by 220.
		/// </summary>
		private const string ENUS_OPEN = "230;220;16;98;98;16;16;188;34;MicrosoftYaHei;0.9;8;9;188;40;MicrosoftYaHei;0.6";

		/// <summary>
		/// ENUS_HIDE and ENUS_CLOSE hold the same values, so these two layouts look alike unless
		/// the INI file sets them apart.
		/// </summary>
		private const string ENUS_HIDE = "200;200;20;120;120;16;16;120;24;MicrosoftYaHei;1;8;9;158;0;MicrosoftYaHei;0";

		private const string ENUS_CLOSE = "200;200;20;120;120;16;16;120;24;MicrosoftYaHei;1;8;9;158;0;MicrosoftYaHei;0";

		private const string ENUS_FAIL = "208;198;16;98;98;8;16;176;34;MicrosoftYaHei;0.9;8;9;190;26;MicrosoftYaHei;0.6";

		/// <summary>
		/// Used only for the camera tips status (3).
		/// </summary>
		private const string ENUS_TIPS = "200;200;20;120;120;16;13;120;24;MicrosoftYaHei;1;8;6;158;200;MicrosoftYaHei;0";

		[DllImport("user32.dll")]
		internal static extern int SetWindowCompositionAttribute(nint hwnd, ref WindowCompositionAttributeData data);

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			EnableBlur();
		}

		/// <summary>
		/// Copies an AccentPolicy with blur-behind into unmanaged memory and points a
		/// WindowCompositionAttributeData at it. It then hands that data to
		/// SetWindowCompositionAttribute for this window's handle. The buffer is freed as soon as
		/// the call returns. The handle exists by the time Window_Loaded runs, which is where this
		/// is called.
		/// </summary>
		internal void EnableBlur()
		{
			WindowInteropHelper windowInteropHelper = new WindowInteropHelper(this);
			AccentPolicy accentPolicy = default(AccentPolicy);
			accentPolicy.AccentState = AccentState.ACCENT_ENABLE_BLURBEHIND;
			// Size is measured from the marshalled struct so the native call gets the exact byte
			// count of the buffer.
			int accentStructSize = Marshal.SizeOf(accentPolicy);
			nint accentPtr = Marshal.AllocHGlobal(accentStructSize);
			Marshal.StructureToPtr(accentPolicy, accentPtr, fDeleteOld: false);
			WindowCompositionAttributeData data = default(WindowCompositionAttributeData);
			data.Attribute = WindowCompositionAttribute.WCA_ACCENT_POLICY;
			data.SizeOfData = accentStructSize;
			data.Data = accentPtr;
			SetWindowCompositionAttribute(windowInteropHelper.Handle, ref data);
			Marshal.FreeHGlobal(accentPtr);
		}

		/// <summary>
		/// Message ids compared against the messageId given to SetShowContent and passed on as the
		/// text status; F7ID, F9ID and the touchpad ids also serve as statuses for the name-based
		/// branches.
		/// </summary>
		private const int F7ID = 647;

		private const int F9ID = 649;

		private const int TOUCHPAD_EN = 643;

		private const int TOUCHPAD_NO = 675;

		private const int REFRESH_RATE = 679;

		private const int CAMERA_ON_OFF = 648;

		private const int PERFMODE_OPEN = 673;

		private const int PERFMODE_CLOSE = 672;

		private const int PERFMODE_SWITCH_FAILED = 678;

		private const int NOTIFYID_KEYBOARD_LIGHT_0 = 692;

		private const int NOTIFYID_KEYBOARD_LIGHT_1 = 690;

		private const int NOTIFYID_KEYBOARD_LIGHT_2 = 691;

		private const int NOTIFYID_KEYBOARD_LIGHT_3 = 689;

		/// <summary>
		/// AutoReset is left at its default, so the timer would fire repeatedly; HandleCloseWindow
		/// stops it first thing.
		/// </summary>
		private Timer time = new Timer(TIMER_INTERVAL);

		/// <summary>
		/// GetDeviceCaps indexes for logical pixels per inch along the screen's width and height.
		/// </summary>
		private const int LOGPIXELSX = 88;

		private const int LOGPIXELSY = 90;

		/// <summary>
		/// DPI that WPF device-independent units are based on; dpi / 96 gives the scale factor,
		/// e.g. 144 / 96 = 1.5.
		/// </summary>
		private const double DPIPERCENT = 96.0;

		private const double PERFMODE_IMAGE_HEIGHT = 98.0;

		private const double PERFMODE_IMAGE_WIDTH = 98.0;

		private const double PERFMODE_IMAGE_SPAC = 65.0;

		private const double PERF_DEFAULT_HEIGHT = 184.0;

		private const double PERF_DEFAULT_WIDTH = 208.0;

		private const double PERF_IMAGENAME_HEIGHT = 100.0;

		/// <summary>
		/// Strings the INI and language readers return in place of a value; CheckReadIniValue
		/// rejects them.
		/// </summary>
		private const string READ_INI_FAIL = "FALSE";

		private const string READ_INI_NOTFOUND = "Path is null";

		private const string READ_INI_EXCEPTION = "ERROR:";

		/// <summary>
		/// Parses layout numbers with '.' as the decimal separator whatever the current culture;
		/// the separator is set in the constructor.
		/// </summary>
		private NumberFormatInfo dataCulture = new NumberFormatInfo();

		/// <summary>
		/// Positions of fields in a layout string as split by AnalyzeAllocationData: 0–4 go to
		/// SetAllocationPicture, 5–10 to SetAllocationName, and 11–16 to SetAllocationDescri.
		/// </summary>
		private enum Allocation
		{
			WINDOW_WIDTH = 0,
			WINDOW_HEIGHT = 1,
			PICTURE_SPACE = 2,
			PICTURE_WIDTH = 3,
			PICTURE_HEIGHT = 4,
			NAME_SPACE = 5,
			NAME_SIZE = 6,
			NAME_WIDTH = 7,
			NAME_HEIGHT = 8,
			NAME_FONT_FAMILY = 9,
			NAME_OPACITY = 10,
			DESCRI_SPACE = 11,
			DESCRI_SIZE = 12,
			DESCRI_WIDTH = 13,
			DESCRI_HEIGHT = 14,
			DESCRI_FONT_FAMILY = 15,
			DESCRI_OPACITY = 16
		}

		/// <summary>
		/// Passed to native code by pointer, so its fields must keep this order and these types.
		/// </summary>
		internal struct AccentPolicy
		{
			public AccentState AccentState;

			public int AccentFlags;

			public int GradientColor;

			public int AnimationId;
		}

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

		/// <summary>
		/// Marshalled by reference to SetWindowCompositionAttribute; Data points at an unmanaged
		/// AccentPolicy of SizeOfData bytes, so field order matters.
		/// </summary>
		internal struct WindowCompositionAttributeData
		{
			public WindowCompositionAttribute Attribute;

			public nint Data;

			public int SizeOfData;
		}

		/// <summary>
		/// ShowWindowStyle needs InitializeComponent to have created stackPerf. dpiX and dpiY are
		/// still 0 here, so the window is sized but not positioned.
		/// </summary>
		public PerfSetting()
		{
			InitializeComponent();
			ShowWindowStyle();
			time.Elapsed += HandleCloseWindow;
			dataCulture.NumberDecimalSeparator = ".";
		}

		/// <summary>
		/// Status is logged, and ERROR_FILE_NOT_FOUND is the only value that sets the flag; any
		/// other value leaves App.checkDescriIsShow as it was, so a true set earlier is not cleared
		/// here.
		/// </summary>
		public void CheckRegistryStatus(int status)
		{
			LOG.LOG_WARN(string.Format("PerfMode read regsitry val = {0}", status));
			// Only a missing registry value (ERROR_FILE_NOT_FOUND) enables the long description,
			// which SetTextShowDescription shows once.
			if (status == ERROR_FILE_NOT_FOUND)
			{
				App.checkDescriIsShow = true;
			}
		}

		/// <summary>
		/// Elapsed runs on a timer thread, so the window work is marshalled to the UI thread
		/// through Dispatcher.Invoke. A new PerfSetting is placed in App.perfMic before this one
		/// closes, so later notices go to a fresh window.
		/// </summary>
		public void HandleCloseWindow(object sender, ElapsedEventArgs e)
		{
			time.Stop();
			Dispatcher.Invoke(DispatcherPriority.Normal, (Action)delegate
		   {
			   Visibility = Visibility.Collapsed;
			   App.perfMic = new PerfSetting();
			   Close();
		   });
		}

		/// <summary>
		/// Sizes the window from stackPerf and, once DPI is known, centres it horizontally and
		/// places it PERFMODE_IMAGE_SPAC above the bottom of the working area. WorkingArea is in
		/// physical pixels, so it is divided by dpi/96 to get WPF units.
		/// </summary>
		public void ShowWindowStyle()
		{
			WindowStartupLocation = WindowStartupLocation.Manual;
			Width = stackPerf.Width;
			Height = stackPerf.Height;
			if (dpiX != 0)
			{
				// E.g. a working area 1920 wide at 144 DPI is 1920 / 1.5 = 1280 units; with Width
				// 200, Left = (1280 - 200) / 2 = 540.
				Left = (System.Windows.Forms.SystemInformation.WorkingArea.Width / (dpiX / DPIPERCENT) - Width) / 2.0;
			}
			if (dpiY != 0)
			{
				// E.g. a working area 1040 high at 144 DPI gives 693.3 units; with Height 200, Top
				// = 693.3 - 265 = 428.3, leaving 65 units under the window.
				double windowSpacHeight = Height + PERFMODE_IMAGE_SPAC;
				Top = System.Windows.Forms.SystemInformation.WorkingArea.Height / (dpiY / DPIPERCENT) - windowSpacHeight;
			}
			Topmost = true;
			ShowInTaskbar = false;
			// Only the exact culture name ar-sa, compared in lower case, flips the panel to
			// right-to-left; every other culture gets left-to-right.
			if (System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower() == "ar-sa")
			{
				stackPerf.FlowDirection = FlowDirection.RightToLeft;
			}
			else
			{
				stackPerf.FlowDirection = FlowDirection.LeftToRight;
			}
		}

		/// <summary>
		/// Chooses an image and status from messageId, then lets the name override it: WiFi, Mic,
		/// TOUCHPAD and CAMERA call SetImageStyle again, and their result replaces the switch's.
		/// For WiFi and Mic, messageId 0 picks the first image and anything else the second; CAMERA
		/// handles only 1, 2 and 3. The close timer is restarted whatever the result.
		/// </summary>
		public bool SetShowContent(int messageId, string name)
		{
			string applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			bool result = false;
			switch (messageId)
			{
				case PERFMODE_OPEN:
					result = SetImageStyle(applicationBase + "image\\Performance.png", PERFMODE_OPEN);
					break;
				case PERFMODE_CLOSE:
					if (App.IsSupportSceneStrategy)
					{
						result = SetImageStyle(applicationBase + "image\\Intelligence.png", PERFMODE_CLOSE);
					}
					else
					{
						result = SetImageStyle(applicationBase + "image\\Balance.png", PERFMODE_CLOSE);
					}
					break;
				case PERFMODE_SWITCH_FAILED:
					result = SetImageStyle(applicationBase + "image\\OpenFail.png", PERFMODE_SWITCH_FAILED);
					break;
				case NOTIFYID_KEYBOARD_LIGHT_0:
					result = SetImageStyle(applicationBase + "image\\AutoLevel.png", NOTIFYID_KEYBOARD_LIGHT_0);
					break;
				case NOTIFYID_KEYBOARD_LIGHT_1:
					result = SetImageStyle(applicationBase + "image\\LowLevel.png", NOTIFYID_KEYBOARD_LIGHT_1);
					break;
				case NOTIFYID_KEYBOARD_LIGHT_2:
					result = SetImageStyle(applicationBase + "image\\HighLevel.png", NOTIFYID_KEYBOARD_LIGHT_2);
					break;
				case NOTIFYID_KEYBOARD_LIGHT_3:
					result = SetImageStyle(applicationBase + "image\\OffLevel.png", NOTIFYID_KEYBOARD_LIGHT_3);
					break;
			}
			if (name == "WiFi")
			{
				if (messageId == 0)
				{
					result = SetImageStyle(applicationBase + "image\\Img_WiFi_Open.png", F9ID);
				}
				else
				{
					result = SetImageStyle(applicationBase + "image\\Img_WiFi_Close.png", F9ID);
				}
			}

			if (name == "Mic")
			{
				if (messageId == 0)
				{
					result = SetImageStyle(applicationBase + "image\\OnMic.png", F7ID);
				}
				else
				{
					result = SetImageStyle(applicationBase + "image\\EnMic.png", F7ID);
				}
			}

			if (name == "TOUCHPAD")
			{
				if (messageId == (int)WndProc.touchpadstatus.ON)
				{
					result = SetImageStyle(applicationBase + "image\\OnTouch.png", TOUCHPAD_EN);
				}
				else
				{
					result = SetImageStyle(applicationBase + "image\\EnTouch.png", TOUCHPAD_NO);
				}
			}
			if (name == "CAMERA")
			{
				// The camera status is passed through as-is, so SetTextMessageCamera sees 1, 2 or
				// 3; statuses 2 and 3 share an image but get different text and layout.
				if (messageId == 1)
				{
					result = SetImageStyle(applicationBase + "image\\OnCamera.png", messageId);
				}
				else if (messageId == 2)
				{
					result = SetImageStyle(applicationBase + "image\\OffCamera.png", messageId);
				}
				else if (messageId == 3)
				{
					result = SetImageStyle(applicationBase + "image\\OffCamera.png", messageId);
				}
			}

			// Stop then Start restarts the 3-second countdown, so repeated messages keep the
			// window up until 3 s after the last one.
			if (time != null)
			{
				time.Stop();
				time.Start();
			}
			else
			{
				result = false;
			}
			return result;
		}

		/// <summary>
		/// Loads the image first and returns false, without touching the window, if it is missing.
		/// It then refreshes dpiX and dpiY from the screen DC and applies text and layout for
		/// status. The image is shown even when the text step returned false.
		/// </summary>
		private bool SetImageStyle(string imagePath, int status)
		{
			string applicationBase = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
			BitmapImage imageSource = GetImageSource(imagePath);
			if (imageSource == null)
			{
				return false;
			}
			bool result;
			try
			{
				// GetDC with a zero handle gives the whole screen's DC.
				nint hdc = GetDC(IntPtr.Zero);
				dpiX = GetDeviceCaps(hdc, LOGPIXELSX);
				dpiY = GetDeviceCaps(hdc, LOGPIXELSY);
				ReleaseDC(IntPtr.Zero, hdc);
			}
			catch (Exception ex)
			{
				LOG.LOG_ERROR("PerfMode Load dll fail, " + ex.Message);
				return false;
			}
			// Camera images are recognised by full path and take the camera text path, where
			// status is 1–3 rather than a message id.
			if (imagePath == applicationBase + "image\\OnCamera.png" || imagePath == applicationBase + "image\\OffCamera.png")
			{
				result = SetTextMessageCameraStyle(status);
				imageTest.Source = imageSource;
				return result;
			}
			result = SetTextMessageStyle(status);
			imageTest.Source = imageSource;
			return result;
		}

		/// <summary>
		/// Reads the whole file into memory and decodes it with OnLoad caching, so pixels are
		/// loaded during EndInit and the stream can be disposed afterwards without holding the file
		/// open. Freeze makes the bitmap read-only and usable from other threads. Returns null
		/// after logging when the file doesn't exist.
		/// </summary>
		private static BitmapImage GetImageSource(string imagePath)
		{
			BitmapImage bitmapImage = new BitmapImage();
			if (File.Exists(imagePath))
			{
				bitmapImage.BeginInit();
				bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
				using (Stream stream = new MemoryStream(File.ReadAllBytes(imagePath)))
				{
					bitmapImage.StreamSource = stream;
					bitmapImage.EndInit();
					bitmapImage.Freeze();
				}
			}
			else
			{
				LOG.LOG_ERROR("PerfMode not find imagePath = " + imagePath);
				bitmapImage = null;
			}
			return bitmapImage;
		}

		/// <summary>
		/// Applies the OPEN entry of LocalInterfaceConfig.ini as layout, or ENUS_OPEN when
		/// CheckReadIniValue rejects the read; the four methods below do the same for HIDE, TIPS,
		/// CLOSE and FAIL.
		/// </summary>
		private void SetWindowOpenSize()
		{
			string text = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "OPEN");
			if (CheckReadIniValue(text))
			{
				AnalyzeAllocationData(text);
			}
			else
			{
				AnalyzeAllocationData(ENUS_OPEN);
			}
		}

		private void SetWindowHideSize()
		{
			string text = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "HIDE");
			if (CheckReadIniValue(text))
			{
				AnalyzeAllocationData(text);
			}
			else
			{
				AnalyzeAllocationData(ENUS_HIDE);
			}
		}

		/// <summary>
		/// Reached only from the camera tips status.
		/// </summary>
		private void SetWindowTipsSize()
		{
			string text = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "TIPS");
			if (CheckReadIniValue(text))
			{
				AnalyzeAllocationData(text);
			}
			else
			{
				AnalyzeAllocationData(ENUS_TIPS);
			}
		}

		private void SetWindowCloseSize()
		{
			string text = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "CLOSE");
			if (CheckReadIniValue(text))
			{
				AnalyzeAllocationData(text);
			}
			else
			{
				AnalyzeAllocationData(ENUS_CLOSE);
			}
		}

		/// <summary>
		/// Applied after the performance-mode failure text.
		/// </summary>
		private void SetWindowFailSize()
		{
			string text = App.read_ini.ReadIniFile("LocalInterfaceConfig.ini", "FAIL");
			if (CheckReadIniValue(text))
			{
				AnalyzeAllocationData(text);
			}
			else
			{
				AnalyzeAllocationData(ENUS_FAIL);
			}
		}

		/// <summary>
		/// Maps a status to a text key for SetTextMessage. PERFMODE_OPEN shows the long description
		/// only while App.checkDescriIsShow is set. For F9ID and F7ID the text follows
		/// App.setFunction's wifiStatus and MicInitStatus, not the messageId that picked the image.
		/// Unknown statuses return false and change nothing.
		/// </summary>
		private bool SetTextMessageStyle(int status)
		{
			bool result = false;
			switch (status)
			{
				case PERFMODE_OPEN:
					if (App.checkDescriIsShow)
					{
						result = SetTextMessage("SHOW");
					}
					else
					{
						result = SetTextMessage("HIDE");
					}
					break;
				case PERFMODE_CLOSE:
					result = SetTextMessage("CLOSE");
					break;
				case PERFMODE_SWITCH_FAILED:
					result = SetTextMessage("FAIL");
					break;
				case F9ID:
					if (App.setFunction.wifiStatus == 0)
					{
						result = SetTextMessage("WIFION");
					}
					else
					{
						result = SetTextMessage("WIFIOFF");
					}
					break;
				case F7ID:
					if (App.setFunction.MicInitStatus == 0)
					{
						result = SetTextMessage("MICON");
					}
					else
					{
						result = SetTextMessage("MICOFF");
					}
					break;
				case TOUCHPAD_EN:
					result = SetTextMessage("TOUCHPADON");
					break;
				case TOUCHPAD_NO:
					result = SetTextMessage("TOUCHPADOFF");
					break;
				case NOTIFYID_KEYBOARD_LIGHT_0:
					result = SetTextMessage("AUTO");
					break;
				case NOTIFYID_KEYBOARD_LIGHT_1:
					result = SetTextMessage("LOW");
					break;
				case NOTIFYID_KEYBOARD_LIGHT_2:
					result = SetTextMessage("HIGH");
					break;
				case NOTIFYID_KEYBOARD_LIGHT_3:
					result = SetTextMessage("OFF");
					break;
			}
			return result;
		}

		/// <summary>
		/// Passes the camera status straight to SetTextMessageCamera.
		/// </summary>
		private bool SetTextMessageCameraStyle(int status)
		{
			return SetTextMessageCamera(status);
		}

		/// <summary>
		/// Statuses 1 and 2 set the on or off text and then the hide layout. Status 3 sets the tips
		/// text and applies the tips layout, then returns early so the hide layout doesn't replace
		/// it. Any other value sets no text and returns false, but still applies the hide layout.
		/// </summary>
		private bool SetTextMessageCamera(int statusRcv)
		{
			bool result = false;
			if (statusRcv == 1)
			{
				result = SetTextCameraOnMessage();
			}
			else if (statusRcv == 2)
			{
				result = SetTextCameraOffMessage();
			}
			else if (statusRcv == 3)
			{
				result = SetTextCameraTipsMessage();
				SetWindowTipsSize();
				return result;
			}
			SetWindowHideSize();
			return result;
		}

		/// <summary>
		/// Each key sets the text first and then applies its layout; the layout is applied even
		/// when the text step returned false. An unknown key does nothing and returns false.
		/// </summary>
		private bool SetTextMessage(string status)
		{
			bool result = false;
			switch (status)
			{
				case "SHOW":
					result = SetTextShowDescription();
					SetWindowOpenSize();
					break;
				case "HIDE":
					result = SetTextHideDescription();
					SetWindowHideSize();
					break;
				case "CLOSE":
					result = SetTextBalanceMessage();
					SetWindowCloseSize();
					break;
				case "FAIL":
					result = SetTextFailMessage();
					SetWindowFailSize();
					break;
				case "WIFION":
					result = SetTextWifiOnMessage();
					SetWindowHideSize();
					break;
				case "WIFIOFF":
					result = SetTextWifiOffMessage();
					SetWindowHideSize();
					break;
				case "MICON":
					result = SetTextMicOnMessage();
					SetWindowHideSize();
					break;
				case "MICOFF":
					result = SetTextMicOffMessage();
					SetWindowHideSize();
					break;
				case "TOUCHPADON":
					result = SetTextTouchpadOnMessage();
					SetWindowHideSize();
					break;
				case "TOUCHPADOFF":
					result = SetTextTouchpadOffMessage();
					SetWindowHideSize();
					break;
				case "AUTO":
					result = SetAUTOTextShow();
					SetWindowHideSize();
					break;
				case "LOW":
					result = SetLOWTextShow();
					SetWindowHideSize();
					break;
				case "HIGH":
					result = SetHIGHTextShow();
					SetWindowHideSize();
					break;
				case "OFF":
					result = SetOFFTextShow();
					SetWindowHideSize();
					break;
			}
			return result;
		}

		/// <summary>
		/// Accepts a value unless it is null, "FALSE", "Path is null", or longer than six
		/// characters and starting with "ERROR:". An empty string passes, and so does exactly
		/// "ERROR:", because the prefix is checked only on longer strings. Used for both INI reads
		/// and language resources.
		/// </summary>
		private bool CheckReadIniValue(string content)
		{
			bool result = false;
			if (content != null && content != READ_INI_FAIL && content != READ_INI_NOTFOUND && (content.Length <= 6 || content.Substring(0, 6) != READ_INI_EXCEPTION))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// While the flag set by CheckRegistryStatus is on, writes a registry value through
		/// ObroTra.BlackMagic.WriteRegistryValue and logs the return. It clears the flag whatever
		/// the result, so the long description appears once. Returns true only when both strings
		/// are valid; otherwise it returns out_status from the last lookup, with the title possibly
		/// already replaced.
		/// </summary>
		private bool SetTextShowDescription()
		{
			if (App.checkDescriIsShow)
			{
				// A return of 0 is logged as a failed write; the flag is cleared anyway.
				int num = ObroTra.BlackMagic.WriteRegistryValue();
				if (num == 0)
				{
					LOG.LOG_WARN("Perfmode write registry fail!");
				}
				LOG.LOG_INFO(string.Format("Perfmode write registry, retval = {0}", num));
				App.checkDescriIsShow = false;
			}
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_TURBO_PERFORMANCE", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				// Semicolons in resources mark line breaks, and both '。' and '.' are stripped from
				// the title, e.g. "Turbo;Mode." becomes Turbo and Mode on two lines.
				string text = xmlResource.Replace(";", "\n");
				text = text.Replace("。", "");
				imageName.Text = text.Replace(".", "");
				string xmlResource2 = App.langFile.GetXmlResource("IDS_OSD_TURBO_DESCRIPTION", ref out_status);
				if (CheckReadIniValue(xmlResource2))
				{
					imageDescription.Text = xmlResource2.Replace(";", "\n");
					return true;
				}
			}
			return out_status;
		}

		/// <summary>
		/// Sets the title only; the description becomes four spaces rather than empty. On failure
		/// it returns out_status from the lookup, while the setters below return false.
		/// </summary>
		private bool SetTextHideDescription()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_TURBO_PERFORMANCE", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return out_status;
		}

		/// <summary>
		/// Picks the intelligence or balance string by App.IsSupportSceneStrategy, the same test
		/// SetShowContent uses to choose the PERFMODE_CLOSE image.
		/// </summary>
		private bool SetTextBalanceMessage()
		{
			bool out_status = false;
			string xmlResource;
			if (App.IsSupportSceneStrategy)
			{
				xmlResource = App.langFile.GetXmlResource("IDS_OSD_TURBO_INTELLIGENCE", ref out_status);
			}
			else
			{
				xmlResource = App.langFile.GetXmlResource("IDS_OSD_TURBO_BALANCE", ref out_status);
			}
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		/// <summary>
		/// Same title handling as SetTextShowDescription, with the failure strings and no registry
		/// write.
		/// </summary>
		private bool SetTextFailMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_TURBO_PERFORMANCE_FAIL", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				string text = xmlResource.Replace(";", "\n");
				text = text.Replace("。", "");
				imageName.Text = text.Replace(".", "");
				string xmlResource2 = App.langFile.GetXmlResource("IDS_OSD_TURBO_DESCRIPTION_FAIL", ref out_status);
				if (CheckReadIniValue(xmlResource2))
				{
					// Fills a {0} placeholder in the description with 20; a resource without
					// placeholders is unchanged, and one with malformed braces makes string.Format
					// throw FormatException.
					xmlResource2 = string.Format(xmlResource2, 20);
					imageDescription.Text = xmlResource2.Replace(";", "\n");
					return true;
				}
			}
			return out_status;
		}

		/// <summary>
		/// From here on, each setter loads one resource key and writes it as the title, with ';' as
		/// line breaks. It blanks the description to four spaces and returns true; an invalid
		/// resource leaves both fields unchanged and returns false.
		/// </summary>
		private bool SetTextWifiOnMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_WIFI_ON", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetTextWifiOffMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_WIFI_OFF", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetTextMicOnMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_MICROPHONE_ON", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetTextMicOffMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_MICROPHONE_OFF", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetTextTouchpadOnMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_TOUCHPAD_ON", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetTextTouchpadOffMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_TOUCHPAD_OFF", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		/// <summary>
		/// The camera setters are reached only through SetTextMessageCamera, for statuses 1, 2 and
		/// 3.
		/// </summary>
		private bool SetTextCameraOnMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_CAMERA_ON", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetTextCameraOffMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_CAMERA_OFF", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		/// <summary>
		/// Paired with the TIPS layout by SetTextMessageCamera.
		/// </summary>
		private bool SetTextCameraTipsMessage()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_CAMERA_NOT_OPENED", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		/// <summary>
		/// The four setters from here serve NOTIFYID_KEYBOARD_LIGHT_0 to _3 in SetTextMessageStyle,
		/// and each is followed by the hide layout.
		/// </summary>
		private bool SetAUTOTextShow()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_KEYBOARD_LIGHT_AUTO", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetLOWTextShow()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_KEYBOARD_LIGHT_LOW", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetHIGHTextShow()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_KEYBOARD_LIGHT_HIGH", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private bool SetOFFTextShow()
		{
			bool out_status = false;
			string xmlResource = App.langFile.GetXmlResource("IDS_OSD_KEYBOARD_LIGHT_OFF", ref out_status);
			if (CheckReadIniValue(xmlResource))
			{
				imageName.Text = xmlResource.Replace(";", "\n");
				imageDescription.Text = "    ";
				return true;
			}
			return false;
		}

		private void AnalyzeAllocationData(string content)
		{
			// content is never null here, since callers pass either a value CheckReadIniValue
			// accepted or a constant.
			if (content.Length <= 0)
			{
				return;
			}
			string[] array = content.Split(';');
			for (int i = 0; i < array.Length; i++)
			{
				if (i < (int)Allocation.NAME_SPACE)
				{
					SetAllocationPicture(i, array[i]);
				}
				else if (i >= (int)Allocation.NAME_SPACE && i < (int)Allocation.DESCRI_SPACE)
				{
					SetAllocationName(i, array[i]);
				}
				else if (i >= (int)Allocation.DESCRI_SPACE && i <= (int)Allocation.DESCRI_OPACITY)
				{
					SetAllocationDescri(i, array[i]);
				}
			}
		}

		/// <summary>
		/// Window size is copied to stackPerf too, keeping the panel the same size as the window
		/// that ShowWindowStyle sizes from it.
		/// </summary>
		private void SetAllocationPicture(int list, string value)
		{
			if (list == (int)Allocation.WINDOW_WIDTH)
			{
				Width = Convert.ToDouble(value, dataCulture);
				stackPerf.Width = Width;
			}
			else if (list == (int)Allocation.WINDOW_HEIGHT)
			{
				Height = Convert.ToDouble(value, dataCulture);
				stackPerf.Height = Height;
			}
			else if (list == (int)Allocation.PICTURE_SPACE)
			{
				imageSpace.Height = Convert.ToDouble(value, dataCulture);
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

		/// <summary>
		/// Index 9, the font-family field, has no branch and is skipped.
		/// </summary>
		private void SetAllocationName(int list, string value)
		{
			if (list == (int)Allocation.NAME_SPACE)
			{
				nameSpace.Height = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.NAME_SIZE)
			{
				imageName.FontSize = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.NAME_WIDTH)
			{
				imageName.Width = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.NAME_HEIGHT)
			{
				imageName.Height = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.NAME_OPACITY)
			{
				imageName.Opacity = Convert.ToDouble(value, dataCulture);
			}
		}

		/// <summary>
		/// Index 15, the font-family field, has no branch; e.g. in ENUS_OPEN, 40 sets the
		/// description height and 0.6 its opacity.
		/// </summary>
		private void SetAllocationDescri(int list, string value)
		{
			if (list == (int)Allocation.DESCRI_SPACE)
			{
				descriSpace.Height = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.DESCRI_SIZE)
			{
				imageDescription.FontSize = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.DESCRI_WIDTH)
			{
				imageDescription.Width = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.DESCRI_HEIGHT)
			{
				imageDescription.Height = Convert.ToDouble(value, dataCulture);
			}
			else if (list == (int)Allocation.DESCRI_OPACITY)
			{
				imageDescription.Opacity = Convert.ToDouble(value, dataCulture);
			}
		}
	}
}
