/*
 * Watches a named global Windows event on a background thread and calls the inherited
 * SetCameraTips each time the event is signaled. startCameraMonitor builds a fresh CameraMonitor
 * and runs its WaitCameraObject on that thread, so the handle and status belong to the new
 * instance. The loop ends only when a wait fails, and then the handle is closed.
 */
using OSDwpf;
using System;

namespace ObroTra
{
    public class CameraMonitor : SetFunction
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);
        [System.Runtime.InteropServices.DllImport("Kernel32.dll", SetLastError = true)]
        public static extern IntPtr OpenEvent(UInt32 dwDesiredAccess, bool bInheritHandle, string lpName);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool SetEvent(IntPtr hEvent);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern bool ResetEvent(IntPtr hEvent);

        [System.Runtime.InteropServices.DllImport("kernel32.dll", SetLastError = true)]
        public static extern UInt32 WaitForSingleObject(IntPtr hHandle, UInt32 dwMilliseconds);
        /// <summary>
        /// INFINITE is a timeout passed to WaitForSingleObject, and WAIT_FAILED is one of its
        /// return codes; they share a value but are used in different places.
        /// </summary>
        const UInt32 INFINITE = 0xFFFFFFFF;
        const UInt32 WAIT_FAILED = 0xFFFFFFFF;
        const int WAIT_OBJECT_0 = 0;

        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        public static extern int GetLastError();

        [System.Runtime.InteropServices.DllImport("Kernel32.dll")]
        public static extern Boolean CloseHandle(IntPtr hObject);

        public LOG log = new LOG();

        private IntPtr cameraHandle;
        private uint cameraObjectStatus = 1;
        /// <summary>
        /// Camera变化检测
        /// </summary>
        public void WaitCameraObject()
        {
            bool closeHandleResult;
            // The event is auto-reset and starts unsignaled, so each signal releases one wait and
            // clears itself, giving one SetCameraTips call. If the named event already exists,
            // Windows returns a handle to it.
            cameraHandle = CreateEvent(IntPtr.Zero, false, false, "Global\\HONOR_CAMERAOBJ1001");
            LOG.LOG_WARN($"HANDLE STATUS:{cameraHandle}");
            do
            {
                cameraObjectStatus = WaitForSingleObject(cameraHandle, INFINITE);
                int errorCode = GetLastError();
                LOG.LOG_WARN($"WaitForSingleObject STATUS:{cameraObjectStatus} last_error_num:{errorCode}");
                // 0x00000000 : 信号触发
                if (cameraObjectStatus == WAIT_OBJECT_0)
                {
                    LOG.LOG_WARN($"Show tips SUCC:{cameraObjectStatus}"); 
                    SetCameraTips();
                }
            }
            while (cameraObjectStatus != WAIT_FAILED);
            closeHandleResult = CloseHandle(cameraHandle);
            LOG.LOG_WARN($"Close handle result:{closeHandleResult}");
        }

        public void startCameraMonitor()
        {
            CameraMonitor cameraObj = new CameraMonitor();
            System.Threading.Thread cameraThread = new System.Threading.Thread(cameraObj.WaitCameraObject);
            // A background thread does not keep the process alive, so the endless wait stops when
            // the application exits.
            cameraThread.IsBackground = true;
            cameraThread.Start();
        }
    }
}
