/*
 * Runs a single-instance background daemon that turns hotkey commands into machine functions.
 * OnStartup takes a named mutex, starts the camera, WMI and registry watchers, reads the BIOS
 * string to pick the machine type from an XML list, then starts Update_Win on a background thread
 * and passes any command-line argument to Set_Function. Update_Win holds a client connection to a
 * named pipe, reports the microphone state, and queues each valid incoming body onto the UI
 * dispatcher for Set_Function. Machine is shared static state, and it must be set before the pipe
 * thread or the argument command can call SetMachineFunc.
 */
using System;
using System.Threading;
using System.Windows;
using System.Xml;
using Microsoft.Win32;
using ObroTra;

namespace OSDwpf
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {

        #region member init
        /// <summary>
        /// 当前机器型号
        /// </summary>
        public static String Machine = "Pascal";
        /// <summary>
        /// Registry key and value that regWatcher is initialised with in OnStartup.
        /// </summary>
        public static String RegPath = "SOFTWARE\\HONOR\\PCManager\\setting";
        public static String RegSubKey = "IsSupportSceneStrategy";
        public static bool IsSupportSceneStrategy = false;

        //创建实例
        public static LOG log = null;
        public static WWM win_wifi_mic = new WWM();
        public static TCR tou_cam_ref = new TCR();
        public static Sound Volume_Screen = new Sound();
        public static Read_INI read_ini = new Read_INI();
        public static Language langFile = new Language();
        public static SetFunction setFunction = new SetFunction();
        public static PerfSetting perfMic = new PerfSetting();
        public static CameraMonitor cameraMonitor = new CameraMonitor();

        //文字段传的值
        public static int checkStatus;
        public static bool checkDescriIsShow = false;
        /// <summary>
        /// Header values that every pipe line must carry. Update_Win compares them with the parsed
        /// Magic and Version and drops any line whose values differ.
        /// </summary>
        private string MAGIC = "89ABCDEF";
        private string VERSION = "_01_00";

        /// <summary>
        /// Shared between the Update_Win thread, which connects and reads, and
        /// SendInfoToDriverPipe, which writes for any caller.
        /// </summary>
        private static PiPe piPe = new PiPe();  //开启管道通道
        private Mutex mutex;
        private WmiWatcher watcher = new WmiWatcher();
        private RegWatcher regWatcher = new RegWatcher();

        #endregion

        /// <summary>
        /// Ends the whole process with exit code -1 when the session is disconnected from the
        /// console. Other switch reasons are ignored.
        /// </summary>
        private void SystemEvents_SessionSwitch(object sender, SessionSwitchEventArgs e)
        {
            if (e.Reason == SessionSwitchReason.ConsoleDisconnect)
            {
                System.Environment.Exit(-1);
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            bool ret;
            // Creates and takes the named mutex "osd_daemon". ret is false when another process
            // already holds it; this instance then exits with the shared self-quit code before any
            // watcher starts. The field keeps the mutex referenced for the life of the app.
            mutex = new Mutex(true, "osd_daemon", out ret);
            if (!ret)
            {
                Environment.Exit(ObroTra.common.self_quit_code);
            }
            cameraMonitor.startCameraMonitor();
            LOG.LOG_INFO("OnStartup");
            int nRet = -1;
            System.Text.StringBuilder pszBiosInfo = new System.Text.StringBuilder(255);
            watcher.setDispatcher(this.Dispatcher);
            watcher.WatchStart();
            regWatcher.Init(RegPath, RegSubKey);
            regWatcher.Start();
            //获取机器型号
            nRet = Hardware.Get_MachineInfo(pszBiosInfo);
            string strBiosInfo = pszBiosInfo.ToString().ToUpper();
            // Set before Update_Win starts and before the argument command runs, because both
            // paths read Machine when they call SetMachineFunc.
            Machine = Select_Machine(strBiosInfo);
            LOG.LOG_INFO("Select_Machine:" + Machine);
            new Thread(Update_Win) { IsBackground = true }.Start();
            //解析OSD_Daemon.exe接收的命令函数
            string[] arrArg = e.Args;
            if (arrArg.Length > 0)
                Set_Function(arrArg[0]);

            SystemEvents.SessionSwitch += new SessionSwitchEventHandler(SystemEvents_SessionSwitch);
            log = new LOG();
        }
        /// <summary>
        /// Writes only while the pipe is connected. Otherwise the message is dropped without an
        /// error.
        /// </summary>
        public static void SendInfoToDriverPipe(String msg)
        {
            if (piPe.isConnect())
                piPe.write(msg);
        }
        /// <summary>
        /// 选择机器型号
        /// </summary>
        /// <param name="Bios_Msg">Bios信息</param>
        public String Select_Machine(String Bios_Msg)
        {
            XmlDocument xmldoc = new XmlDocument();
            var baseDirectory = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            xmldoc.Load(baseDirectory + "\\config\\MachineTypeList.xml");

            XmlElement root = null;

            root = xmldoc.DocumentElement; //得到根节点
            XmlNodeList nodelist_Check = null;
            XmlNodeList nodelist_Version = null;

            //获取对应的型号
            nodelist_Check = root.SelectNodes("/machineTypelist/machineType/signList");
            nodelist_Version = root.SelectNodes("/machineTypelist/machineType/type");

            // The n-th type is paired with the n-th signList. Each signList is split on ';' and
            // each entry is compared exactly and case-sensitively with the upper-cased BIOS
            // string. For signList "AB1;CD2" and BIOS "cd2", the upper-cased "CD2" matches and
            // that type is returned. Returns null when no entry matches.
            for (int i = 0; i < nodelist_Version.Count; i++)
            {
                String Version = nodelist_Version[i].InnerText;
                String CheckMsg;
                XmlNode nodeCheckMsg = nodelist_Check[i];
                CheckMsg = nodeCheckMsg.InnerText;

                string[] _checkMsg = CheckMsg.Split(';');
                foreach (string item in _checkMsg)
                {
                    if (item == Bios_Msg)
                    {
                        return Version;
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// 显示显示信息
        /// 管道通讯方式
        /// </summary>
        public void Update_Win()
        {
            int nRet = -1;
            int iStatus = -1;
            String command = null;
            while (true)
            {
                // Connects with a one-second timeout. On failure it waits three seconds and tries
                // again, so the loop runs for the life of the process.
                if (piPe.Init("OsdPipeSend"))        //如果对象存在
                {
                    //查询MIC状态
                    nRet = -1;
                    iStatus = -1;
                    // Reports the current microphone state once per connection as "{Function:<mic
                    // id>,Status:<state>}", but only when MicInit returns 1.
                    nRet = Hardware.MicInit(ref iStatus);
                    if (nRet == 1)
                    {
                        command = "{Function:" + (int)enum_HotkeyID.FUNC_KEY_MIC + ",Status:" + iStatus + "}";
                        SendInfoToDriverPipe(command);
                    }
                    while (true)
                    {
                        if (!piPe.Read())                         //当读取是失败的 退出并重新连接
                        {
                            break;
                        }
                        else
                        {
                            LOG.LOG_INFO("piPe.read(): " + piPe.Message);
                            //判断合法的Commond命令              
                            //匹配信息头 匹配版本信息
                            if (MAGIC == piPe.Get_Magic && VERSION == piPe.Get_Version)
                            {
                                LOG.LOG_INFO("piPe.read(): piPe.Get_Body:" + piPe.Get_Body);
                                //解析驱动发过来的命令
                                this.Dispatcher.BeginInvoke(new Action<string>(Set_Function), piPe.Get_Body);

                            }
                        }
                        // Cleared after every read. A later line that yields no parse, such as an
                        // end-of-stream null, then cannot pass the header check with values left
                        // from the previous line.
                        piPe.Message = null;
                        piPe.Get_Body = null;
                        piPe.Get_Magic = null;
                        piPe.Get_Version = null;
                    }
                }
                else
                {
                    Thread.Sleep(3000);
                }
            }
        }

        /// <summary>
        /// 管道模式 驱动传的命令处理函数
        /// </summary>
        /// <param name="HotkeyID"></param>
        public void Set_Function(string HotkeyID)
        {
            bool tryParseRet = false;
            if (HotkeyID == null)
            {
                LOG.LOG_INFO(String.Format("Set_Function: HotkeyID: ={0}", HotkeyID));
                LOG.LOG_INFO(String.Format("Set_Function: Machine: ={0}", Machine));
                return;
            }
            int Status;
            tryParseRet =  int.TryParse(HotkeyID, out Status);
            if(!tryParseRet)
            {
                LOG.LOG_INFO(String.Format("Set_Function: TryParse: Ret={0}", tryParseRet));
            }

            // Passes the parsed number and the current machine type. The result is only logged.
            tryParseRet = setFunction.SetMachineFunc(Status, Machine);
            LOG.LOG_INFO(String.Format("Set_Function: SetMachineFunc: Ret={0}", tryParseRet));
            LOG.LOG_INFO(String.Format("Set_Function: SetMachineFunc: result_ID={0}", Status));
        }
    }
}
