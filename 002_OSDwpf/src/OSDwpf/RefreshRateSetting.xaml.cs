/*
 * Shows a borderless, topmost popup with the new display refresh rate and closes it by itself
 * three seconds after the last update. The constructor sets the background image and places the
 * window; Set_Tag fills in the value and starts or restarts the timer. When the timer fires on a
 * thread-pool thread, SetCloseWindow moves to the UI thread to hide and close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Timers;
using System.Threading;


namespace OSDwpf
{
    /// <summary>
    /// RefreshRateSetting.xaml 的交互逻辑
    /// </summary>
    public partial class ReFreshRateSetting : Window
    {
        private const int rate_60 = 60;
        private const int rate_90 = 90;
        private const int half = 2;
        private const int eighth = 8;
        private const int TIME_INTERVAL = 3000;
        /// <summary>
        /// The timer is not started here, so the countdown only begins once Set_Tag accepts a
        /// value.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(TIME_INTERVAL); //3s
        public ReFreshRateSetting()
        {
            InitializeComponent();
            WindowStartupLocation = WindowStartupLocation.Manual;
            ImageBrush b = new ImageBrush();
            b.ImageSource = new BitmapImage(new Uri(@"pack://application:,,,/bg_refresh.png"));
            b.Stretch = Stretch.Fill;
            this.Background = b;

            ShowWndStyle();

            time.Elapsed += new System.Timers.ElapsedEventHandler(SetCloseWindow);
        }

        /// <summary>
        /// Stopping first keeps the repeating timer from firing again while the close is queued.
        /// </summary>
        public void SetCloseWindow(object sender, System.Timers.ElapsedEventArgs e)
        { 
            time.Stop();
            // Elapsed is raised off the UI thread, so the window can only be touched through its
            // Dispatcher.
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, (Action)(() =>
            {
                this.Visibility = Visibility.Hidden;
                Close();
            }));
        }
        public void ShowWndStyle()
        {
            Left = ((SystemParameters.PrimaryScreenWidth - this.Width) / half);
            // On a 1080-pixel-high screen with a 100-pixel window, ShowBottom is 100 + 135 = 235
            // and Top is 845, so the bottom edge sits 135 pixels (one eighth of the screen) above
            // the screen's bottom.
            double ShowBottom = this.Height + SystemParameters.PrimaryScreenHeight / eighth;
            Top = (SystemParameters.PrimaryScreenHeight - ShowBottom);
            Topmost = true;
            ShowInTaskbar = false;

            // Only the ar-SA culture switches the panel to right-to-left; the comparison ignores
            // case.
            if (Thread.CurrentThread.CurrentCulture.Name.ToLower() == "ar-sa")
            {
                refresh_stack.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                refresh_stack.FlowDirection = FlowDirection.LeftToRight;
            }
        }
        /// <summary>
        /// Only 60 and 90 are accepted; any other value returns false without changing the text or
        /// the timer.
        /// </summary>
        public bool Set_Tag(int status)
        {
            bool retFlag = false;
            if (status == rate_60)
            {
                refresh_text.Text = status.ToString();
                refresh_unit.Text = App.langFile.GetXmlResource("IDS_OSD_REFRESH_VALUES", ref retFlag);
                // Any {0} placeholder in the localized unit string is filled with an empty string.
                refresh_unit.Text = string.Format(refresh_unit.Text, "");
                LOG.LOG_WARN("change display rate_60 refresh!!");

            }
            else if (status == rate_90)
            {
                refresh_text.Text = status.ToString();
                refresh_unit.Text = App.langFile.GetXmlResource("IDS_OSD_REFRESH_VALUES", ref retFlag);
                refresh_unit.Text = string.Format(refresh_unit.Text, "");
                LOG.LOG_WARN("change display rate_90 refresh!!");
            }
            else
            {
                LOG.LOG_WARN("display refresh change fail!!");
                return false;
            }
          
            if (time != null)
            {
                // Stop then Start resets the full three seconds, so repeated changes keep the
                // popup open.
                time.Stop();
                time.Start();
            }
            else
            {
                retFlag = false;
            }
            return true;
        }
    }
}
