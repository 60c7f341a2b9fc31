/*
 * Declares the native entry points in HardwareHal.dll that switch Wi-Fi, microphone, screen,
 * volume and camera, change a frequency and read machine information; each returns an int from the
 * native side. Most take the state as ref int, so the native code reads the caller's value and
 * writes its result back into the same variable.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace OSDwpf
{
    class Hardware
    {
        [DllImport("HardwareHal.dll", EntryPoint = "SetWifi", CallingConvention = CallingConvention.Cdecl)]
        public static extern int set_wifi([In][Out]ref int Wifistatus);

        [DllImport("HardwareHal.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int QueryWifiStatus([In][Out]ref int WifiCurrentStatus);

        [DllImport("HardwareHal.dll", EntryPoint = "SetMic", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Set_Mic([In][Out]ref int Micstatus);

        [DllImport("HardwareHal.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int MicInit([In][Out]ref int MicInitStatus);

        [DllImport("HardwareHal.dll", EntryPoint = "SetScreen", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Set_Screen([In][Out]ref int Micstatus, int uHotkeyID);

        [DllImport("HardwareHal.dll", EntryPoint = "SetVolume", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Set_Volume([In][Out]ref int VolMutestatus, [In][Out]ref int Volumevalue, int uHotkeyID);

        /// <summary>
        /// No CallingConvention is given, so the default Winapi convention applies; with
        /// CharSet.Ansi the native narrow text is copied into the StringBuilder, whose capacity the
        /// caller must set large enough first.
        /// </summary>
        [DllImport("HardwareHal.dll", EntryPoint = "GetMachineInfo", CharSet = CharSet.Ansi)]
        public static extern int Get_MachineInfo(StringBuilder MachineMsg);

        [DllImport("HardwareHal.dll", EntryPoint = "ChangeFrequency", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Change_Frequency([In][Out]ref int afterFreq, ref int beforeFreq);

        [DllImport("HardwareHal.dll", EntryPoint = "SetCamera", CallingConvention = CallingConvention.Cdecl)]
        public static extern int Set_Camera([In][Out]ref int CamareStatus, ref int State);
    }
}
