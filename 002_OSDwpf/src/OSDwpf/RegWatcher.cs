/*
 * Keeps App.IsSupportSceneStrategy in step with a flag value under HKEY_CURRENT_USER. Init stores
 * the key path and value name. Start reads the flag once and then launches a background thread
 * that blocks until the key changes and reads it again. Stop clears the loop flag.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32;

namespace OSDwpf
{
    class RegWatcher
    {
        private string RegPath = "";
        private string RegSubKey = "";
        const Int64 HKEY_CURRENT_USER = 0x80000001L;
        const Int64 REG_NOTIFY_CHANGE_LAST_SET = 0x00000004L;

        [DllImport("advapi32.dll")]
        static extern IntPtr RegOpenKey(IntPtr key, string subKey, out IntPtr resultSubKey);

        [DllImport("advapi32.dll")]
        static extern int RegCloseKey(IntPtr key);

        [DllImport("advapi32.dll")]
        static extern Int64 RegNotifyChangeKeyValue(IntPtr key, Boolean watchSubTree, int notifyFilter, IntPtr regEvent, Boolean async);

        public void Init(string regPath, string regSubKey)
        {
            RegPath = regPath;
            RegSubKey = regSubKey;
        }

        public void Start()
        {
            ThreadFlag = true;
            // GetRegistryValue only yields "0" or "1", so the parse and conversion give false or
            // true.
            App.IsSupportSceneStrategy = Convert.ToBoolean(Int32.Parse(GetRegistryValue(RegPath, RegSubKey)));
            Thread thread = new Thread(RegWatcherLoop) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            ThreadFlag = false;
        }

        private Boolean ThreadFlag; 

        private unsafe void RegWatcherLoop()
        {
            while (ThreadFlag)
            {
                // The unchecked cast turns the predefined HKEY_CURRENT_USER constant into the
                // handle value the native calls take.
                IntPtr currentUserKey = new IntPtr(unchecked((int)HKEY_CURRENT_USER));
                IntPtr result;
                IntPtr openError = RegOpenKey(currentUserKey, RegPath, out result);
                if (openError == IntPtr.Zero)
                {
                    // With no event and async false, this call blocks until a value under the key
                    // or its subtree changes, and the loop flag is checked only afterwards, so
                    // Stop takes effect after the next change.
                    RegNotifyChangeKeyValue(result, true, (int)REG_NOTIFY_CHANGE_LAST_SET, IntPtr.Zero, false);
                    RegCloseKey(result);
                    App.IsSupportSceneStrategy = Convert.ToBoolean(Int32.Parse(GetRegistryValue(RegPath, RegSubKey)));
                }
                else
                {
                    // While the key is missing or cannot be opened, the loop retries once a
                    // second.
                    Thread.Sleep(1000);
                }
            }
        }

        private string GetRegistryValue(string path, string paramName)
        {
            // Anything other than a present value whose text is exactly "1" reads as "0",
            // including a missing key or a missing value.
            string ret = "0";
            RegistryKey currentUser = Registry.CurrentUser;
            RegistryKey keys = currentUser.OpenSubKey(path);
            if (keys != null)
            {
                string[] names = keys.GetValueNames();
                if (names.Contains(paramName))
                {
                    if (keys.GetValue(paramName).ToString() == "1")
                        ret = "1";
                }

                currentUser.Close();
                keys.Close();
            }

            return ret;
        }
    }
}
