/*
 * Volume and brightness overlay at a fixed spot near the top-left corner. Set_Tag picks an icon
 * from the image folder under the application base directory, moves the two bar lines by the
 * value, and restarts a two-second timer that hides the window, so each call extends how long it
 * stays up.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace OSDwpf
{
    /// <summary>
    /// SOUND.xaml 的交互逻辑
    /// </summary>
    public partial class Sound : Window
    {
        /// <summary>
        /// Fires on a thread-pool thread; AutoReset stays at its default, and Time_Elapsed stops
        /// the timer.
        /// </summary>
        private System.Timers.Timer time = new System.Timers.Timer(2000); //提示框隐藏等待定时器

        public Sound()
        {
            InitializeComponent();
            this.WindowStartupLocation = WindowStartupLocation.Manual;
            this.Left = 48;
            this.Top = 60;
            this.AllowsTransparency = true;
            this.WindowStyle = WindowStyle.None;
            this.Topmost = true;
            this.ResizeMode = ResizeMode.NoResize;
            this.ShowInTaskbar = false;
            time.Elapsed += new System.Timers.ElapsedEventHandler(Time_Elapsed);
        }

        public void Set_Tag(string Function, int value)
        {
            string baseDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string strImagePath = null;
            // Any other Function leaves strImagePath null, and new Uri in Set_Win_Image then
            // throws ArgumentNullException.
            switch (Function)
            {
                case "Volume_Mute":
                    strImagePath = baseDirectory + "image\\Img_Sound_Off.png";
                    Show_Sound_Value(value);
                    break;
                case "Volume":
                    // Values above 50 use the large speaker icon; 50 and below use the small one.
                    if (value > 50)
                        strImagePath = baseDirectory + "image\\Img_Sound_Big@100.png";
                    else
                        strImagePath = baseDirectory + "image\\Img_Sound_Small.png";
                    Show_Sound_Value(value);
                    break;
                case "Screen":
                    strImagePath = baseDirectory + "image\\Img_Screen_Small.png";
                    Show_Screen_Value(value);
                    break;
                default:
                    break;
            }
            Set_Win_Image(strImagePath);

            RestartTimer();
        }

        //设置图片
        private void Set_Win_Image(string strImagePath)
        {
            BitmapImage myImage = new BitmapImage(new Uri(strImagePath, UriKind.RelativeOrAbsolute));
            //设置路径
            Value_kinds.Source = myImage;//绑定到win
        }

        public void Show_Screen_Value(int value)
        {
            double offset = value * 7;
            sound.Y2 = 78 - offset;
            panel.Y2 = 70 - offset;
        }

        public void Show_Sound_Value(int value)
        {
            // Example: value 60 gives offset 42, so sound.Y2 = 36 and panel.Y2 = 28; value 100
            // gives the full offset of 70.
            double offset = value * 0.7;
            sound.Y2 = 78 - offset;
            panel.Y2 = 70 - offset; 
        }

        /// <summary>
        /// 用于倒计时计时器结束后操作函数
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Time_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            time.Stop();
            this.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(delegate
            {
                // Hidden rather than Collapsed, unlike the Thunderbolt cards.
                this.Visibility = Visibility.Hidden;
            }));
        }

        /// <summary>
        /// 重新计时函数
        /// </summary>
        private void RestartTimer()
        {
            time.Stop();
            time.Start();
        }

    }

}
