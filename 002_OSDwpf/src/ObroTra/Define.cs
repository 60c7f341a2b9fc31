namespace ObroTra
{
    /// <summary>
    /// Log levels handed to BlackMagic.log.
    /// </summary>
    public enum LogLevel
    {
        LOG_LEVEL_ERROR,
        LOG_LEVEL_WARNING,
        LOG_LEVEL_INFO,
        LOG_LEVEL_DEBUG
    }

    /// <summary>
    /// Notice ids that ObroTra.PluginWindow.ShowMsg shows.
    /// </summary>
    public enum OSD_Message
    {
        MSGWM_PLUGIN_DEVICE_LOCK = OSDwpf.SetFunction.PD_ERROR,
        MSGWM_PLUGIN_VIDEO_LOCK = OSDwpf.SetFunction.VIDEO_OUT_ERROR
    }
}
