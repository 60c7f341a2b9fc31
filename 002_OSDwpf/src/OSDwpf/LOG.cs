/*
 * Static helpers that send a message to BlackMagic.log tagged with one of four ObroTra log levels
 * (error, warning, info or debug) cast to int; the instance constructor does nothing and the
 * methods need no instance.
 */
using ObroTra;

namespace OSDwpf
{
    public class LOG
    {
        public LOG()
        {
        }

        public static void LOG_ERROR(string Message)
        {
            BlackMagic.log((int)ObroTra.LogLevel.LOG_LEVEL_ERROR, Message);
        }

        public static void LOG_WARN(string Message)
        {
            BlackMagic.log((int)ObroTra.LogLevel.LOG_LEVEL_WARNING, Message);
        }

        public static void LOG_INFO(string Message)
        {
            BlackMagic.log((int)ObroTra.LogLevel.LOG_LEVEL_INFO, Message);
        }

        public static void LOG_DEBUG(string Message)
        {
            BlackMagic.log((int)ObroTra.LogLevel.LOG_LEVEL_DEBUG, Message);
        }
    }
}
