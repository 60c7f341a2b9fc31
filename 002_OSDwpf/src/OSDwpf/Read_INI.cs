/*
 * Reads localized strings and settings from INI files in the application's config folder through
 * the Win32 profile-string functions, and maps a BIOS string to a machine type from
 * MachineTypeList.xml. String lookups use the current thread's culture name as the section, some
 * falling back to a root section; a miss returns null and an exception returns text starting with
 * ERROR:. Every read goes through one shared buffer, so calls on one instance must not overlap.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;
using System.Globalization;
using System.Xml;

namespace OSDwpf
{
    public class Read_INI
    {
        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);

        [DllImport("kernel32", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        public string path;
        private const int MAX_TEMP_LENGTH = 255;
        /// <summary>
        /// GetPrivateProfileString writes at most nSize - 1 characters plus a terminating null, so
        /// longer values come back cut to 254 characters.
        /// </summary>
        StringBuilder temp = new StringBuilder(MAX_TEMP_LENGTH);//设置temp字符串长度，这个方法不能返回空，做临时转换变量
        XmlDocument doc = new XmlDocument();
        public Read_INI()
        {
        }

        /// <summary>
        /// 根据语言切换键值
        /// </summary>
        /// <param name="Key_name">键值英文名称</param>
        /// <returns>返回键值内容</returns>
        public string Read_ini(string Key_name)
        {
            var exePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            path = exePath + @"\config\language.ini";

            string Language = Thread.CurrentThread.CurrentCulture.Name;
            if (path == null)
            {
                return "Path is null";
            }

            try
            {
                // The return value is ignored here; only the FALSE default marks a miss, so a key
                // whose stored value is literally FALSE also reads as missing.
                GetPrivateProfileString(Language, Key_name, "FALSE", temp, MAX_TEMP_LENGTH, path);//调用导入函数 通过键值的英文名称 读取ini文件里对应的内容 获得键值
                if ("FALSE" == temp.ToString())
                {
                    return null;
                }
                return temp.ToString();
            }
            catch (Exception ex)
            {
                return "ERROR:" + ex;
            }
        }

        public string ReadIniFile(string fileName, string name)
        {
            string Culture = Thread.CurrentThread.CurrentCulture.Name;
            // For culture en-US and name TITLE the key becomes ENUS_TITLE in section en-US; on a
            // miss, the plain name TITLE is looked up in section root.
            string checkName = Culture.Replace("-", "");
            checkName = checkName.ToUpper() + "_" + name;
            var exePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            string Path = exePath + @"\config\" + fileName;
            if (Path == null)
            {
                return "Path is null";
            }

            try
            {
                int sizeValue = GetPrivateProfileString(Culture, checkName, "FALSE", temp, MAX_TEMP_LENGTH, Path);//调用导入函数 通过键值的英文名称 读取ini文件里对应的内容 获得键值
                // sizeValue is the number of characters copied, so an empty stored value also
                // counts as a miss.
                if ("FALSE" == temp.ToString() || sizeValue <= 0)
                {
                    sizeValue = GetPrivateProfileString("root", name, "FALSE", temp, MAX_TEMP_LENGTH, Path);
                    if ("FALSE" != temp.ToString() && sizeValue > 0)
                    {
                        return temp.ToString();
                    }
                    return null;
                }
                return temp.ToString();
            }
            catch (Exception ex)
            {
                return "ERROR:" + ex;
            }
        }

        public string ReadCameraState(string fileName, string name)
        {
            string checkName = name;
            var exePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;

            string Path = exePath + @"\config\" + fileName;
            if (Path == null)
            {
                return "Path is null";
            }

            try
            {
                // Camera keys live in a fixed camera section and ignore the culture.
                int sizeValue = GetPrivateProfileString("camera", checkName, "FALSE", temp, MAX_TEMP_LENGTH, Path);//调用导入函数 通过键值的英文名称 读取ini文件里对应的内容 获得键值
                if ("FALSE" == temp.ToString() || sizeValue <= 0)
                {
                    return null;
                }
                return temp.ToString();
            }
            catch (Exception ex)
            {
                return "ERROR:" + ex;
            }
        }

        public bool WriteCameraState(string fileName, int state)
        {
            string temp = null;
            // State 2 writes DISABLE and 1 writes ENABLE; any other state leaves the local string
            // null, and a null value makes WritePrivateProfileString delete the CAMERA_STATE key.
            switch (state)
            {
                case 2:
                    temp = "DISABLE";
                    break;
                case 1:
                    temp = "ENABLE";
                    break;
                default:
                    break;
            }

            var exePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            string Path = exePath + @"\config\" + fileName;

            if (Path == null)
            {
                return false;
            }

            try
            {
                // True only when the API reports success; an exception also yields false.
                bool sizeValue = WritePrivateProfileString("camera", "CAMERA_STATE", temp, Path);//调用导入函数 写入ini文件里对应的键值
                if (sizeValue)
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public string Read_ini(string Key_name, ref bool is_rtl)
        {
            string resultStr = null;
            var exePath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
            path = exePath + @"\config\language.ini";

            string Language = Thread.CurrentThread.CurrentCulture.Name;
            if (path == null)
            {
                return "Path is null";
            }

            try
            {
                GetPrivateProfileString(Language, Key_name, "FALSE", temp, MAX_TEMP_LENGTH, path);//调用导入函数 通过键值的英文名称 读取ini文件里对应的内容 获得键值
                // On a miss is_rtl is forced false before the root fallback; if both sections
                // miss, resultStr stays null.
                if ("FALSE" == temp.ToString())
                {
                    is_rtl = false;
                    GetPrivateProfileString("root", Key_name, "FALSE", temp, MAX_TEMP_LENGTH, path);
                    if ("FALSE" != temp.ToString())
                    {
                        resultStr = temp.ToString();
                    }
                }
                else
                {
                    CultureInfo cultureInfo = new CultureInfo(Language);
                    // A left-to-right culture leaves is_rtl as the caller passed it; a culture
                    // name that CultureInfo rejects throws and yields the ERROR: text.
                    if (cultureInfo.TextInfo.IsRightToLeft)
                    {
                        is_rtl = true;
                    }
                    resultStr = temp.ToString();
                }
                return resultStr;
            }
            catch (Exception ex)
            {
                return "ERROR:" + ex;
            }
        }

        public string Select_Machine(string Bios_Msg)
        {
            doc.XmlResolver = null;
            // The whole file is reloaded on every call, and load or parse errors are not caught
            // here; a null XmlResolver stops external resources from being fetched.
            doc.Load(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "\\config\\MachineTypeList.xml");

            XmlElement xe = null;

            xe = doc.DocumentElement;
            XmlNodeList xnlSignList = null;
            XmlNodeList xnlmachine = null;

            xnlSignList = xe.SelectNodes("/machineTypelist/machineType/signList");
            xnlmachine = xe.SelectNodes("/machineTypelist/machineType/type");

            // The i-th type is paired with the i-th signList, so each machineType needs one of
            // each in the same order. For signList A1;B2 and Bios_Msg B2 that type is returned;
            // matching is exact and case-sensitive, and the first match wins.
            for (int i = 0; i < xnlmachine.Count; i++)
            {
                string type = xnlmachine[i].InnerText;
                XmlNode xn = xnlSignList[i];
                string sign = xn.InnerText;
                string[] Msg = sign.Split(';');
                foreach (var temp in Msg)
                {
                    if (temp == Bios_Msg)
                    {
                        return type;
                    }
                }
            }
            return null;
        }
    }
}
