/*
 * Declares entry points of the native BlackMagic.dll as static methods, so managed code calls them
 * directly; string arguments are marshaled as ANSI strings, and results come back unchanged.
 */
namespace ObroTra
{
    class BlackMagic
    {
        [System.Runtime.InteropServices.DllImport("BlackMagic.dll", EntryPoint = "BMStartProcess", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern bool StartProcess(string MachineMsg);

        [System.Runtime.InteropServices.DllImport("BlackMagic.dll", EntryPoint = "BMSetCamera", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int SetCamera();

        /// <summary>
        /// The four ints are passed by value in this order, so the native signature has to match
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BlackMagic.dll", EntryPoint = "BMDataReport", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int Report(int ID,int Msg,int brforeFreq,int afterFreq);

        /// <summary>
        /// log_level is forwarded as is, and msg is converted to an ANSI string for the call.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("BlackMagic.dll", EntryPoint = "BMlog", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int log(int log_level, string msg);

        [System.Runtime.InteropServices.DllImport("BlackMagic.dll", EntryPoint = "BMReadRegistryValue", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int ReadRegistryValue();

        [System.Runtime.InteropServices.DllImport("BlackMagic.dll", EntryPoint = "BMWriteRegistryValue", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        public static extern int WriteRegistryValue();
    }
}
