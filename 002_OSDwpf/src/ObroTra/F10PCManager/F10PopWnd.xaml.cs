/*
 * Prompts the user to download an item and opens the download location from a configuration file.
 * The download button reads urls_config.xml next to the running assembly and passes the root
 * element's text to explorer.exe. Any failure is only logged. Every button hides the window rather
 * than closing it, then recenters it so it can be shown again. Localized texts are filled in when
 * the window loads.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Xml;

namespace ObroTra.F10PCManager
{
    /// <summary>
    /// Interaction logic for F10PopWnd.xaml
    /// </summary>
    public partial class F10PopWnd : Window
    {
        public F10PopWnd()
        {
            InitializeComponent();
            ShowInTaskbar = false;
        }

        void ContinueDownLoad(object sender, RoutedEventArgs e)
        {
            try
            {
                string sOSDFolderName = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string f10Configpath = System.IO.Path.Combine(sOSDFolderName, "urls_config.xml");
                if (f10Configpath == null)
                {
                    return;
                }

                var config = new XmlDocument();
                // A missing or malformed file throws here and is caught below, so the window still
                // hides.
                config.Load(f10Configpath);
                var node = config.DocumentElement;
                string downloadPath = node.InnerText;

                // The whole inner text of the root element, including all child text, becomes
                // explorer's argument.
                Process.Start("C:\\Windows\\explorer.exe", downloadPath);
            }
            catch (Exception ex)
            {
                OSDwpf.LOG.LOG_INFO(string.Format("Exception:{0}", ex));
            }
            finally
            {
                OSDwpf.LOG.LOG_INFO("Executing finally block.");
            }

            this.Visibility = Visibility.Hidden;
            SetDisCenter();
        }

        void CancelButton(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            SetDisCenter();
        }

        /// <summary>
        /// DragMove needs a pressed mouse button, hence the check; marking the event handled stops
        /// it bubbling further.
        /// </summary>
        void F10PCManagerWnd(object sender, MouseButtonEventArgs e)
        {
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                DragMove();
            }

            e.Handled = true;
        }

        void ClickExit(object sender, RoutedEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
            SetDisCenter();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            bool retFlag = false;

            PromptTitle.Text = OSDwpf.App.langFile.GetXmlResource("IDS_OSD_PROMPT_TITLE", ref retFlag);
            MiddleText.Text = OSDwpf.App.langFile.GetXmlResource("IDS_OSD_PROMPT_TEXT", ref retFlag);
            ButtonDownLoad.Content = OSDwpf.App.langFile.GetXmlResource("IDS_OSD_PROMPT_DOWNLOAD", ref retFlag);
            ButtonCancel.Content = OSDwpf.App.langFile.GetXmlResource("IDS_OSD_PROMPT_CANCEL", ref retFlag);

        }

        public void SetDisCenter()
        {
            double FixedSpace = 20.0;
            // Height is summed from the laid-out parts plus a fixed 20, e.g. 60 + 20 + 30 + 10 +
            // 10 + 40 + 10 = 180, giving Top (1080 − 180) / 2 = 450.
            double TotalHeight = MiddleText.ActualHeight + FixedSpace + title.ActualHeight + spaceHeight.Height.Value + middleSpacHeight.Height.Value + buttonHeight.ActualHeight + buttonSpacHeight.Height.Value;
            Left = ((SystemParameters.PrimaryScreenWidth - Width) / 2);
            Top = ((SystemParameters.PrimaryScreenHeight - TotalHeight) / 2);
        }

    }
}
