using System;
using System.IO;
using OSDwpf;
using Xunit;

namespace OSDwpf.Tests
{
    public class ReadIniTests
    {
        [Fact]
        public void Select_Machine_AfterARead_iniFindsTheTypeOfAListedBiosSign()
        {
            string baseDirectory = AppContext.BaseDirectory;
            // On Windows the daemon's "\config\..." path names the shipped config file; elsewhere
            // a backslash belongs to the file name, so the file is put under that name too.
            if (!OperatingSystem.IsWindows())
            {
                File.Copy(Path.Combine(baseDirectory, "config", "MachineTypeList.xml"), baseDirectory + "\\config\\MachineTypeList.xml", true);
            }
            Read_INI readIni = new Read_INI();
            bool isRtl = false;

            // The read fails here (no kernel32), but it sets the language file's path first.
            readIni.Read_ini("IDS_OSD_KNOW", ref isRtl);

            Assert.Equal("Pascal", readIni.Select_Machine("PASCAL"));
            Assert.Null(readIni.Select_Machine("NO_SUCH_SIGN"));
        }
    }
}
