namespace OSDwpf
{
    /// <summary>
    /// Windows message numbers handled by the daemon's windows.
    /// </summary>
    public class Define
    {
        public const int WM_WTSSESSION_CHANGE = 0x02B1;
    }

    /// <summary>
    /// Hotkey ids that the driver sends and SetFunction.SetMachineFunc switches on.
    /// </summary>
    public enum enum_HotkeyID
    {
        FUNC_KEY_BACKLIGHT_1 = 641,
        FUNC_KEY_BACKLIGHT_2 = 642,
        FUNC_KEY_VOLUME_MUTE = 644,
        FUNC_KEY_VOLUME_DEC = 645,
        FUNC_KEY_VOLUME_ADD = 646,
        FUNC_KEY_MIC = 647,
        FUNC_KEY_WIFI = 649,
        FUNC_KEY_TBT1 = 656,
        FUNC_KEY_TBT2 = 657
    }

    public class WndProc
    {
        public enum touchpadstatus
        {
            OFF = 0,
            ON = 1
        }

        /// <summary>
        /// HIDE is told apart from the hotkey ids that TBT and TBTHighPower also receive.
        /// </summary>
        public enum visibilitystatus
        {
            SHOW = 0,
            HIDE = 1
        }
    }

    /// <summary>
    /// Notice ids that SetFunction.PluginError hands to PluginWindow.ShowMsg.
    /// </summary>
    public enum On_Hotkey
    {
        PD_ERROR = SetFunction.PD_ERROR,
        VIDEO_OUT_ERROR = SetFunction.VIDEO_OUT_ERROR
    }
}
