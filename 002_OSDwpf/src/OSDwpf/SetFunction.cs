/*
 * Maps hotkey notification IDs to on-screen feedback and hardware actions. SetMachineFunc is the
 * entry point: it makes sure App.win_wifi_mic exists, switches on the ID and calls one handler.
 * Most handlers call into Hardware or ObroTra.BlackMagic and pass the resulting status to a shared
 * App overlay window (App.perfMic, App.Volume_Screen or App.tou_cam_ref), which they then show or
 * hide. Wi-Fi is split across two threads: SetWIFI, on the caller's thread, picks a target in
 * wifiStatus and signals wifiSetEvent, while a background thread started by the constructor waits
 * for that signal and drives the hardware until it reports the target. The Thunderbolt, charger
 * and plug-in warning windows are fields of this instance, so each is created once and reused
 * across notifications.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Timers;
using System.Security.Cryptography;
using System.Management;
using Microsoft.Win32;
using System.Diagnostics;

namespace OSDwpf
{
    /// <summary>
    /// 设置快捷键按下的功能
    /// </summary>
    public class SetFunction
    {
        private Thread setWifi;

        /// <summary>
        /// True while the wifi thread is out of its wait and still working toward wifiStatus;
        /// SetMachineFunc ignores F9 while it is true.
        /// </summary>
        private bool isSettedSuccess = false;//标志位，确认wifi图片是否显示了
        /// <summary>
        /// Manual-reset event: SetWIFI sets it, and the wifi thread resets it itself right after
        /// WaitOne returns, so each Set releases one pass of the loop.
        /// </summary>
        private ManualResetEvent wifiSetEvent = new ManualResetEvent(false);

        /// <summary>
        /// Target Wi-Fi state chosen by SetWIFI: -1 until the first successful F9, then 0 or 1. The
        /// wifi thread compares the hardware's reported status against it and acts only when they
        /// differ.
        /// </summary>
        public int wifiStatus = -1;
        /// <summary>
        /// Written by Hardware.Set_Mic through ref and sent to the driver pipe after each F7; stays
        /// -1 until the first successful call.
        /// </summary>
        public int MicInitStatus = -1;
        public const int PD_ERROR = 659;
        public const int VIDEO_OUT_ERROR = 660;

        /// <summary>
        /// Notification IDs that SetMachineFunc switches on; any ID not listed here falls to the
        /// default case and returns false.
        /// </summary>
        const int F1ID = 641;
        const int F2ID = 642;
        const int F3ID_EN = 652;
        const int F3ID_NO = 653;
        const int F4ID = 644;
        const int F5ID = 645;
        const int F6ID = 646;
        const int F7ID = 647;
        const int F9ID = 649;
        const int F10ID = 650;
        const int TBT_ID01 = 656;
        const int TBT_ID02 = 657;
        const int PERF_ID_OPEN = 673;
        const int PERF_ID_CLOSE = 672;
        const int PERF_ID_SWITCH_FAILED = 678;
        const int UN_STANDARD_CHARGER = 662;
        const int TOUCHPAD_EN = 643;
        const int TOUCHPAD_NO = 675;
        const int CAMERA_ON_OFF = 648;
        const int OPEN_SIDEBAR = 651;
        const int SCREENSHOT_TOOL = 654;
        const int REFRESH_RATE = 679;
        const int DEVICEERROR = 0;
        /// <summary>
        /// Event ID and result codes passed to ObroTra.BlackMagic.Report after a refresh-rate
        /// switch; each report also carries the value and status from Hardware.Change_Frequency.
        /// </summary>
        const int WMI_EVENT_REPORT_REFRESH_RATE = 623000013;
        const int SWITCH_REFRESH_RATE_FAIL_REPORT_ID = 1;    //切换刷新率失败上报值
        const int SWITCH_REFRESH_RATE_SUCCESS_REPORT_ID = 2; //切换刷新率成功上报值
        /// <summary>
        /// The keyboard-light IDs are not in level order (level 3 has the lowest ID, 689), so each
        /// is matched by name and passed unchanged to SetAutoLight.
        /// </summary>
        const int NOTIFYID_KEYBOARD_LIGHT_0 = 692;          //键盘灯档位0
        const int NOTIFYID_KEYBOARD_LIGHT_1 = 690;          //键盘灯档位1
        const int NOTIFYID_KEYBOARD_LIGHT_2 = 691;          //键盘灯档位2
        const int NOTIFYID_KEYBOARD_LIGHT_3 = 689;          //键盘灯档位3

        /// <summary>
        /// Both Thunderbolt cards are created once and reused; Set_TBT reads each card's Visibility
        /// to decide where to place the other.
        /// </summary>
        TBT tbtObj = new TBT();
        TBTHighPower tbtHighPower = new TBTHighPower();
        private UnStandardCharger unstandardChargerTip = new UnStandardCharger();
        //插座供电异常弹窗
        PluginWindow pluginPDErrorWindow = new PluginWindow();
       
        //插座插入视频线时不满足规格
        PluginWindow pluginVideoOutErrorWindow = new PluginWindow();
        /// <summary>
        /// 构造函数，用于启动设置wifi状态的线程
        /// </summary>
        public SetFunction()
        {
            // IsBackground lets the process exit while this thread is still inside SetWIFIfunc's
            // endless loop.
            setWifi = new Thread(SetWIFIfunc) { IsBackground = true };
            setWifi.Start();
        }

        /// <summary>
        /// 设置机种对应的功能
        /// </summary>
        /// <param name="NOTIFYID">按键id</param>
        /// <param name="Machine">机种名</param>
        /// <returns></returns>
        public bool SetMachineFunc(int NOTIFYID, string Machine)
        {
            //检测win提示框是否存在，不存在则直接创建
            if (App.win_wifi_mic == null)
            {
                // Created on demand because Set_winFunc and the wifi thread both use this shared
                // window.
                App.win_wifi_mic = new WWM();
            }

            // Stays false for IDs whose handler result is not kept or that only launch a program:
            // F10, the two plug-in errors, and F1/F2 on any machine other than "Pascal".
            bool funcRes = false;

            LOG.LOG_DEBUG(string.Format("NOTIFYID = {0}", NOTIFYID));

            switch (NOTIFYID)
            {
                case F1ID:
                case F2ID:
                    // Brightness keys are handled only for the machine named "Pascal"; for any
                    // other Machine string this case does nothing and returns false.
                    if (Machine == "Pascal")
                    {
                        funcRes = Set_Screen(NOTIFYID);
                    }
                    break;
                case F4ID:
                case F5ID:
                case F6ID:
                    funcRes = Set_Volume(NOTIFYID);
                    break;
                case F3ID_EN:
                    // F3ID_EN maps to tag status 0 and F3ID_NO to 1.
                    funcRes = Set_winFunc(0);
                    break;
                case F3ID_NO:
                    funcRes = Set_winFunc(1);
                    break;
                case F7ID:
                    funcRes = SetMicFunc();
                    break;
                case F9ID:
                    // F9 is dropped while isSettedSuccess is true, that is, while the wifi thread
                    // is still converging on the previous target.
                    if (!isSettedSuccess)
                        funcRes = SetWIFI();
                    break;
                case F10ID:
                    ObroTra.BlackMagic.log((int)ObroTra.LogLevel.LOG_LEVEL_ERROR, "F10 START PCMANAGER");
                    ObroTra.BlackMagic.StartProcess("explorer C:\\Program Files\\Contoso\\PCManager\\PCManager.exe");
                    break;
                case TBT_ID01:
                case TBT_ID02:
                    funcRes = Set_TBT(NOTIFYID);
                    break;
                case PD_ERROR:
                case VIDEO_OUT_ERROR:
                    // PluginError's result is discarded, so these IDs return false even when a
                    // window is shown.
                    PluginError(NOTIFYID);
                    break;
                case PERF_ID_OPEN:
                    funcRes = SetPerfMode(PERF_ID_OPEN);
                    break;
                case PERF_ID_CLOSE:
                    funcRes = SetPerfMode(PERF_ID_CLOSE);
                    break;
                case PERF_ID_SWITCH_FAILED:
                    funcRes = SetPerfMode(PERF_ID_SWITCH_FAILED);
                    break;
                case UN_STANDARD_CHARGER:
                    funcRes = SetUnStandardChargerTips();
                    break;
                case REFRESH_RATE:
                    funcRes = ChangeDisplayFrequency();
                    break;
                case TOUCHPAD_EN:
                    // The touchpad state comes from the ID alone, as WndProc.touchpadstatus ON or
                    // OFF; Set_Touchpad makes no hardware call.
                    funcRes = Set_Touchpad((int)WndProc.touchpadstatus.ON);
                    break;
                case TOUCHPAD_NO:
                    funcRes = Set_Touchpad((int)WndProc.touchpadstatus.OFF);
                    break;
                case CAMERA_ON_OFF:
                    funcRes = Set_Camera();
                    break;
                case SCREENSHOT_TOOL:
                    funcRes = OpenScreenshotTool();
                    break;
                case NOTIFYID_KEYBOARD_LIGHT_0:
                    funcRes = SetAutoLight(NOTIFYID_KEYBOARD_LIGHT_0);
                    break;
                case NOTIFYID_KEYBOARD_LIGHT_1:
                    funcRes = SetAutoLight(NOTIFYID_KEYBOARD_LIGHT_1);
                    break;
                case NOTIFYID_KEYBOARD_LIGHT_2:
                    funcRes = SetAutoLight(NOTIFYID_KEYBOARD_LIGHT_2);
                    break;
                case NOTIFYID_KEYBOARD_LIGHT_3:
                    funcRes = SetAutoLight(NOTIFYID_KEYBOARD_LIGHT_3);
                    break;
                default:
                    break;
            }

            return funcRes;
        }

        /// <summary>
        ///功能:SETWIFT回调函数
        /// </summary>
        /// <returns></returns>
        public bool SetWIFI()
        {
            int funcRes = -1;
            int mStatus = -1;

            // The hardware is queried only when no target is known yet or App.win_wifi_mic is
            // collapsed; otherwise repeated presses just flip the cached target. Example: the
            // hardware reports 1, so the target becomes 0; a second press with the window still
            // visible flips it back to 1 without a query.
            if (wifiStatus == -1 || App.win_wifi_mic.Visibility == Visibility.Collapsed)
            {
                funcRes = Hardware.QueryWifiStatus(ref mStatus);
                // A zero return or a status left at -1 counts as a failed query: wifiStatus keeps
                // its old value and nothing is shown or signalled.
                if(funcRes==0 || mStatus==-1)
                {
                    return false;
                }else
                {
                    // The target is the opposite of the reported state: 1 becomes 0, and any other
                    // value becomes 1.
                    wifiStatus = mStatus == 1 ? 0 : 1;
                }
            }
            else
            {
                wifiStatus = wifiStatus == 1 ? 0 : 1;
            }

            bool isActive = false;
            // SetShowContent's result decides whether the shared overlay is shown or hidden; the
            // mic, camera, touchpad and mode handlers use the same pattern.
            isActive = App.perfMic.SetShowContent(wifiStatus,"WiFi");
            App.perfMic.ShowWindowStyle();
            if (isActive)
                App.perfMic.Show();
            else
                App.perfMic.Hide();

            // Wakes the wifi thread, which applies wifiStatus to the hardware; the overlay above
            // already shows the target before the hardware has changed.
            wifiSetEvent.Set();
            return true;
        }

        /// <summary>
        /// 新线程，无限循环等待信号下发再执行
        /// </summary>
        public void SetWIFIfunc()
        {
            // Holds the hardware state from the previous pass and is -1 on the first one, so at
            // first the wait below is entered only when the window is collapsed and wifiStatus is
            // still -1.
            int status=-1;
            while (true)
            {
                
                // Blocks only when App.win_wifi_mic is collapsed and there is nothing left to do:
                // no target yet, or the last status already matched it. Visibility is read through
                // the window's Dispatcher because this loop runs off the UI thread.
                if (App.win_wifi_mic.Dispatcher.Invoke(() => App.win_wifi_mic.Visibility) == Visibility.Collapsed && (wifiStatus == -1 || status == wifiStatus))//wifi提示框未显示
                {
                    isSettedSuccess = false;
                    // WaitOne blocks until SetWIFI calls Set. Reset follows at once, so the next
                    // pass blocks again unless another Set arrives in between.
                    wifiSetEvent.WaitOne();
                    wifiSetEvent.Reset();
                    isSettedSuccess = true;
                }
                else if(isSettedSuccess)
                {
                    // Limits the loop to one pass per second while it waits for the hardware to
                    // reach the target.
                    Thread.Sleep(1000);
                }
                
                 
                status = -1;
                int funcRes = -1;
                funcRes = Hardware.QueryWifiStatus(ref status);
                // Nothing is written when the query fails, when no target exists, or when the
                // hardware already matches; the loop returns to the top, where a match lets it
                // block again.
                if(funcRes==0||status==-1|| wifiStatus == -1 || status == wifiStatus)
                {
                    continue;
                }
                // set_wifi writes status by ref, and the top of the next pass compares that value
                // with wifiStatus before the status is reset and queried again.
                funcRes=Hardware.set_wifi(ref status); if (funcRes == 0) continue;
            }
        }


        /// <summary>
        /// Toggles the hardware right away, without the wifi thread; the overlay shows the status
        /// returned by set_wifi.
        /// </summary>
        public bool SetWifiFunc()
        {
            int status = -1;
            int funcRes = -1;

            // Neither wifiStatus nor wifiSetEvent is touched on this path, so the wifi thread is
            // not woken by it.
            funcRes=Hardware.set_wifi(ref status);

            LOG.LOG_INFO(string.Format("Hardware.set_wifi: funcRes= {0}", funcRes));

            if (funcRes==0) return false;

            LOG.LOG_INFO(string.Format("Hardware.set_wifi: status={0}", status));

            bool isActive = false;
            isActive = App.perfMic.SetShowContent(status,"WiFi");
            App.perfMic.ShowWindowStyle();               
            if (isActive)
                App.perfMic.Show();
            else
                App.perfMic.Hide();

            return true;
        }

        /// <summary>
        /// Handles F7. Hardware.Set_Mic writes the new state into MicInitStatus by ref, the shared
        /// overlay shows it, and the same value is then sent to the driver pipe.
        /// </summary>
        private bool SetMicFunc()
        {
            int funcRes = 0;
            string pipeJson = null;

            funcRes=Hardware.Set_Mic(ref MicInitStatus);
            if(funcRes == 0) return false;

            bool isActive = false;
            isActive = App.perfMic.SetShowContent(MicInitStatus,"Mic");
            App.perfMic.ShowWindowStyle();
            if (isActive)
                App.perfMic.Show();
            else
                App.perfMic.Hide();

            //发送数据到驱动
            pipeJson = "{Function:" + F7ID + ",Status:" + MicInitStatus.ToString() + "}";
            // With MicInitStatus 1 the message is {Function:647,Status:1}, with keys and values
            // written unquoted.
            App.SendInfoToDriverPipe(pipeJson);

            return true;
        }

        /// <summary>
        /// Shows App.win_wifi_mic with the "Win" tag and the given status; no hardware call is
        /// made, and the result is always true.
        /// </summary>
        private bool Set_winFunc(int status)
        {
            App.win_wifi_mic.Set_Tag("Win", status);

            LOG.LOG_INFO(string.Format("Set_winFunc: status= {0}", status));

            App.win_wifi_mic.Show();

            return true;
        }
        /// <summary>
        /// Hardware.Set_Volume receives the hotkey ID and returns a mute flag and a level through
        /// ref. Status 0 selects the mute icon and any other status the level icon; volvalue is
        /// passed in both cases, so the bar still reflects the level while muted.
        /// </summary>
        private bool Set_Volume(int HotKey)
        {
            int status = -1;
            int volvalue = -1;
            int funcRes = 0;
            funcRes = Hardware.Set_Volume(ref status, ref volvalue, HotKey);

            LOG.LOG_INFO(string.Format("Hardware.Set_Volume: funcRes= {0}", funcRes));

            if (funcRes == 0)
            {
                return false;
            }

            if (status == 0)
            {
                App.Volume_Screen.Set_Tag("Volume_Mute", volvalue);
                LOG.LOG_INFO(string.Format("Hardware.Set_Volume: MuteStatus={0}", status));
            }
            else
            {
                App.Volume_Screen.Set_Tag("Volume", volvalue);
                LOG.LOG_INFO(string.Format("Hardware.Set_Volume: Volvalue= {0}", volvalue));
            }
            App.Volume_Screen.Show();

            return true;
        }
        private bool Set_Screen(int Hotkey)
        {
            // Starts at 5 and is passed by ref; whatever it holds after Hardware.Set_Screen is
            // what the bar shows. A zero return shows nothing.
            int BrightnessValue = 5;
            int funcRes = 0;
            funcRes = Hardware.Set_Screen(ref BrightnessValue, Hotkey);

            LOG.LOG_INFO(string.Format("Hardware.Set_Screen: funcRes= {0}", funcRes));

            if (funcRes == 0)
            {
                return false;
            }

            App.Volume_Screen.Set_Tag("Screen", BrightnessValue);

            LOG.LOG_INFO(string.Format("Hardware.Set_Screen: BrightnessValue= {0}", BrightnessValue));

            App.Volume_Screen.Show();
            return true;
        }
        private bool Set_TBT(int Hotkey)
        {
            if (TBT_ID01==Hotkey)
            {
                // Both Thunderbolt cards can be up at once: if the high-power card is up, it is
                // moved to its alternate position and this card takes the normal one.
                if(tbtHighPower.Visibility==Visibility.Visible)
                {
                    tbtObj.ShowMsg(Hotkey);
                    // Passing HIDE does not hide the card: ShowWindowStyle uses it to pick the
                    // larger Top offset, which lifts the card above the one being shown.
                    tbtHighPower.ShowMsg((int)WndProc.visibilitystatus.HIDE);
                    // Only the card being shown gets a fresh five-second countdown; the card that
                    // moved keeps its running timer.
                    tbtObj.RestartTimer();
                }
                else
                {
                    tbtObj.ShowMsg(Hotkey);
                    tbtObj.RestartTimer();
                }
                tbtObj.Show();
            }

            if(TBT_ID02==Hotkey)
            {
                // Mirror of the branch above with the roles swapped; the normal card is lifted by
                // 180 units instead of 300.
                if(tbtObj.Visibility==Visibility.Visible)
                {
                    tbtHighPower.ShowMsg(Hotkey);
                    tbtObj.ShowMsg((int)WndProc.visibilitystatus.HIDE);
                    tbtHighPower.RestartTimer();
                }
                else
                {
                    tbtHighPower.ShowMsg(Hotkey);
                    tbtHighPower.RestartTimer();
                }
                tbtHighPower.Show();
            }

            // Always true, even for an ID that matches neither constant.
            return true;
        }

        /// <summary>
        /// 设置性能模式光圈展示
        /// </summary>
        /// <param name="hotKey">hotKey</param>
        public bool SetPerfMode(int hotKey)
        {
            // Returns false at once if the shared overlay does not exist; otherwise the result is
            // SetShowContent's result, not a plain success flag.
            if (App.perfMic == null)
            {
                return false;
            }

            bool isActive = false;

            // 处理PC Manager调用BlackMagic接口的情况
            if (App.checkStatus == 0)
            {
                // Runs only while App.checkStatus is 0. The registry value read through BlackMagic
                // is handed to the overlay, and the increment makes later calls skip this step,
                // both here and in SetAutoLight, which shares the counter.
                int enableState = ObroTra.BlackMagic.ReadRegistryValue();
                App.perfMic.CheckRegistryStatus(enableState);
                App.checkStatus++;
            }

            isActive = App.perfMic.SetShowContent(hotKey,"perfmode");
            App.perfMic.ShowWindowStyle();

            if (isActive) App.perfMic.Show();
            else App.perfMic.Hide();

            return isActive;
        }


        /// <summary>
        /// 设置键盘灯档位展示
        /// </summary>
        /// <param name="hotKey">hotKey</param>
        public bool SetAutoLight(int hotKey)
        {
            // Same flow as SetPerfMode with "autokeyboard" content; SetShowContent receives the
            // keyboard-light ID itself.
            if (App.perfMic == null)
            {
                return false;
            }

            bool isActive = false;

            // 处理PC Manager调用BlackMagic接口的情况
            if (App.checkStatus == 0)
            {
                int enableState = ObroTra.BlackMagic.ReadRegistryValue();
                App.perfMic.CheckRegistryStatus(enableState);
                App.checkStatus++;
            }

            isActive = App.perfMic.SetShowContent(hotKey, "autokeyboard");
            App.perfMic.ShowWindowStyle();

            if (isActive) App.perfMic.Show();
            else App.perfMic.Hide();

            return isActive;
        }

        /// <summary>
        /// 设置充电器品牌检测提示框展示
        /// </summary>
        private bool SetUnStandardChargerTips()
        {
            if (unstandardChargerTip == null)
            {
                return false;
            }

            //只有非展示态才展示出来
            if (unstandardChargerTip.Visibility != Visibility.Visible)
            {
                // While the tip is already visible, further notifications neither show it again
                // nor restart its timer, so its countdown is not extended.
                unstandardChargerTip.Show();
                unstandardChargerTip.RestartTimer();
            }
            
            return true;
        }

        private bool PluginError(int Hotkey)
        {
            if (PD_ERROR == Hotkey)
            {
                // The message is refreshed even when the window will not be shown. Only one
                // plug-in error window is shown at a time: if either one is already visible, the
                // new one stays hidden.
                pluginPDErrorWindow.ShowMsg(Hotkey);
                //视频线异常提示待展示时，不再重复展示
                if (pluginPDErrorWindow.Visibility != Visibility.Visible && pluginVideoOutErrorWindow.Visibility != Visibility.Visible)
                {
                    pluginPDErrorWindow.Show();
                }
            }
            else if (VIDEO_OUT_ERROR == Hotkey)
            {
                pluginVideoOutErrorWindow.ShowMsg(Hotkey);
                //插座异常提示待展示时，不再重复展示
                if (pluginVideoOutErrorWindow.Visibility != Visibility.Visible && pluginPDErrorWindow.Visibility != Visibility.Visible)
                {
                    pluginVideoOutErrorWindow.Show();
                }
            }
            return true;
        }

        /// <summary>
        /// 刷新率切换hotkey的回调处理
        /// 1.  OSD执行刷新率切换操作
        /// 2.  OSD执行刷新率切换后分别上报成功或是失败event，两者皆带刷新率值
        /// </summary>
        /// <returns></returns>
        public bool ChangeDisplayFrequency()
        {
            int status = 0;
            int value = 0;
            int funcRes = 0;

            // status and value start at 0 and come back by ref. Both are reported whether the
            // switch succeeded or failed, so a report carries the zeros if the call leaves them
            // unchanged.
            funcRes = Hardware.Change_Frequency(ref status, ref value);

            LOG.LOG_INFO(string.Format("Hardware.Change_Frequency: funcRes= {0}", funcRes));

            if (funcRes == 0)
            {
                // On failure the event is reported and the method returns before any overlay is
                // shown.
                ObroTra.BlackMagic.Report(WMI_EVENT_REPORT_REFRESH_RATE, SWITCH_REFRESH_RATE_FAIL_REPORT_ID, value, status);
                return false;
            }
            else
            {
                ObroTra.BlackMagic.Report(WMI_EVENT_REPORT_REFRESH_RATE, SWITCH_REFRESH_RATE_SUCCESS_REPORT_ID, value, status);
            }

            bool isActive = false;
            // This overlay is App.tou_cam_ref and receives only status; value is used only in the
            // reports.
            isActive = App.tou_cam_ref.SetShowContent(status);
            App.tou_cam_ref.ShowWindowStyle();
            if (isActive)
                App.tou_cam_ref.Show();
            else
                App.tou_cam_ref.Hide();

            return true;
        }

        /// <summary>
        /// 打开截图工具
        /// </summary>
        public bool OpenScreenshotTool()
        {
            try
            {
                // Disposing the Process object at the end of the using block releases only this
                // program's handle; the started tool keeps running.
                using (Process p = new Process())
                {
                    // With UseShellExecute false the file name goes through the normal executable
                    // search. A launch failure throws, is logged, and returns false.
                    p.StartInfo.UseShellExecute = false;
                    p.StartInfo.FileName = "SnippingTool.exe";//这里是执行程序的名字
                    p.StartInfo.CreateNoWindow = true;
                    p.Start();
                    LOG.LOG_INFO("Open Screenshot Tool success");
                }
            }
            catch (Exception e)
            {
                LOG.LOG_ERROR(string.Format("Open Screenshot Tool: {0}", e));
                return false;
            }

            return true;
        }

        #region [Function] Touchpad 实现触控板On/Off hotkey功能
        /// <summary>
        /// 点击hotkey，touchpad启用/禁用的对应回调处理
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool Set_Touchpad(int data)
        {
           bool isActive = false;

            // Returns true whether the overlay ends up shown or hidden.
            isActive = App.perfMic.SetShowContent(data,"TOUCHPAD");
            App.perfMic.ShowWindowStyle();

            if (isActive)
                App.perfMic.Show();
            else
                App.perfMic.Hide();

            return true;
        }
        #endregion

        #region [Function] Camera 实现通过hotkey来选择开启/关闭camera功能
        /// <summary>
        /// 点击hotkey，camera启用/禁用的对应回调处理
        /// </summary>
        /// <returns></returns>
        public bool Set_Camera()
        {
           int status = 0;

           //开关camera
           status = ObroTra.BlackMagic.SetCamera();

           LOG.LOG_INFO(string.Format("Hardware.Set_Camera: funcRes= {0}", status));

            // SetCamera's return value is both the success flag and the state shown: 0 means
            // failure, and any other value goes to the overlay as the camera status.
            if (status == 0)
            {
                return false;
            }

            bool isActive = false;
            isActive = App.perfMic.SetShowContent(status, "CAMERA");
            App.perfMic.ShowWindowStyle();
            if (isActive)
                App.perfMic.Show();
            else
                App.perfMic.Hide();

            return true;
        }

        /// <summary>
        /// Shows the camera overlay with the fixed content value 3. Dispatcher.Invoke runs the work
        /// on the overlay's thread, so this can be called from a non-UI thread and returns only
        /// after the overlay is updated.
        /// </summary>
        public void SetCameraTips()
        {
            int Cameratips = 3;
            bool isActive = false;
            App.perfMic.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Action(() =>
            {
                isActive = App.perfMic.SetShowContent(Cameratips, "CAMERA");
                App.perfMic.ShowWindowStyle();               
                if (isActive)
                   App.perfMic.Show();
                else
                   App.perfMic.Hide();
            }));
        }
        #endregion
    }
}
