/*
 * Provides a test window whose buttons each trigger one machine function directly, without the
 * pipe. Every handler calls App.setFunction.SetMachineFunc with a fixed hotkey ID and the current
 * App.Machine. It then writes a label into FIRST and the boolean result into two. The window stays
 * off the taskbar and opens centred on screen.
 */
using System;
using System.Windows;


namespace OSDwpf
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.ShowInTaskbar = false;
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        #region 单项功能测试用
        private void F1_click(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            // This is the same SetMachineFunc entry that pipe commands reach through
            // App.Set_Function, so a function can be tried without a pipe connection. Machine
            // comes from the BIOS lookup in OnStartup; if no type matched, it is null here.
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_BACKLIGHT_1, App.Machine);

            FIRST.Text = "set Screen DEC:" ;
            // Shows the result as "True" or "False", from bool.ToString.
            two.Text = "set  return: " + result.ToString();

        }

        private void F2_Click(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_BACKLIGHT_2, App.Machine);

            FIRST.Text = "set Screen ADD:" ;
            two.Text = "set  return: " + result.ToString();
        }

        private void F3_MUTE(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_VOLUME_MUTE, App.Machine);

            FIRST.Text = "set Volume mute:" ;
            two.Text = "set  return: " + result.ToString();
        }

        private void voadd(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_VOLUME_ADD, App.Machine);

            FIRST.Text = "set Volume add:" ;
            two.Text = "set  return: " + result.ToString();
        }

        private void vodec(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_VOLUME_DEC, App.Machine);

            FIRST.Text = "set Volume dec:" ;
            two.Text = "set  return: " + result.ToString();

           
           

        }

        private void setWifi(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_WIFI, App.Machine);

            FIRST.Text = "set Wifi status:";
            two.Text = "set  return: " + result.ToString();
        }
        private void setMic(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_MIC, App.Machine);
            FIRST.Text = "set Mic status:";
            two.Text = "set  return: " + result.ToString();
        }

        private void TBT1(object sender, RoutedEventArgs e)
        {

            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_TBT1, App.Machine);
            // The TBT handlers also show the machine type in use, so a test run makes clear which
            // model the command was sent for.
            FIRST.Text = "set TBT status: " + App.Machine;
            two.Text = "set  return: " + result.ToString();
        }
        private void TBT2(object sender, RoutedEventArgs e)
        {
            Boolean result = false;
            result = App.setFunction.SetMachineFunc((int)enum_HotkeyID.FUNC_KEY_TBT2, App.Machine);
            FIRST.Text = "set TBT status: " + App.Machine;
            two.Text = "set  return: " + result.ToString();
        }
        #endregion 

    }
}
