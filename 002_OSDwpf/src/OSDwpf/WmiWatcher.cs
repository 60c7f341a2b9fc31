/*
 * Subscribes to OemWMIEvent in the root\wmi namespace and passes each event's Force property, as a
 * string, to the UI thread through the dispatcher given to setDispatcher. There Set_Function hands
 * the code and App.Machine to App.setFunction.SetMachineFunc; the caller owns the returned
 * watcher.
 */
using System;
using System.Management;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;

namespace OSDwpf
{
    class WmiWatcher
    {
        /// <summary>
        /// 接收消息
        /// </summary>
        /// <returns></returns>
        public ManagementEventWatcher WatchStart()
        {
            ManagementEventWatcher watcher = null;
            // A failure to subscribe is logged; the caller may get a watcher that never started,
            // or null.
            try
            {
                WqlEventQuery wql = new WqlEventQuery("SELECT * FROM OemWMIEvent");
                watcher = new ManagementEventWatcher(new ManagementScope("root\\wmi"), wql); //订阅WMI数据信号
                Console.WriteLine("Waiting for an event...");

                watcher.EventArrived += new EventArrivedEventHandler(OnEvent); //监听事件

                watcher.Start();
            }
            catch (Exception ex)
            {
                LOG.LOG_ERROR("WmiWatcher WatchStart fail, " + ex.Message);
            }
            return watcher;
        }

        /// <summary>
        /// 自定义事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnEvent(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Parsing only checks the value; a missing property or non-numeric text throws, is
                // swallowed, and the event is dropped.
                int HotKey = int.Parse(e.NewEvent.Properties["Force"].Value.ToString()); //事件中返回的词段
                Console.WriteLine("{0} pressed", HotKey);

                // Events that arrive before setDispatcher has been called are dropped.
                if (dispatcher != null)
                {
                    dispatcher.BeginInvoke(new Action<string>(Set_Function), e.NewEvent.Properties["Force"].Value.ToString());
                }
            }
            catch
            { }
        }

        public void Set_Function(string HotkeyID)
        {
            bool isNumeric = false;
            if (HotkeyID == null)
                return;

            int key;
            // If parsing fails, key stays 0 and 0 is still passed to SetMachineFunc.
            isNumeric = int.TryParse(HotkeyID, out key);

            App.setFunction.SetMachineFunc(key, App.Machine);
        }

        Dispatcher dispatcher;
        public void setDispatcher(Dispatcher disp)
        {
            dispatcher = disp;
        }
    }
}
