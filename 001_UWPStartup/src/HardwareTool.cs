/*
 * Declares one native HardwareHal.dll function so managed code can call it via P/Invoke.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace UWP_Startup
{
    class HardwareTool
    {
        /// <summary>
        /// Cdecl must match how the native export was compiled, or the call corrupts the stack.
        /// </summary>
        [DllImport("HardwareHal.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern bool IsWhiteLogoStatus();
    }
}
