/*
 * Checks Language.GetXmlResource against the keys the daemon's own sources request. KeysInCode
 * collects those keys, and the first test asserts each one yields text, that three format strings
 * take an argument and that an unknown key gives null. The second test switches to a right-to-left
 * culture and restores the previous culture afterward.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using OSDwpf;
using Xunit;

namespace OSDwpf.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// The keys that the daemon's own code passes to GetXmlResource, read from its sources.
        /// </summary>
        private static string[] KeysInCode()
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Climbs from the test output folder, so the daemon's sources must sit under some
            // ancestor of it.
            while (!Directory.Exists(Path.Combine(dir.FullName, "002_OSDwpf")))
            {
                dir = dir.Parent;
            }
            // Only literal word-character keys passed straight into the call are captured; keys
            // held in variables are missed.
            return Directory.GetFiles(Path.Combine(dir.FullName, "002_OSDwpf", "src"), "*.cs", SearchOption.AllDirectories)
                .SelectMany(file => Regex.Matches(File.ReadAllText(file), "GetXmlResource\\(\"(\\w+)\"").Select(m => m.Groups[1].Value))
                .Distinct()
                .ToArray();
        }

        [Fact]
        public void GetXmlResource_GivesTextForEveryKeyThatTheCodeAsksFor()
        {
            Language language = new Language();
            bool isRtl = false;
            string[] keys = KeysInCode();

            Assert.NotEmpty(keys);
            foreach (string key in keys)
            {
                Assert.False(string.IsNullOrEmpty(language.GetXmlResource(key, ref isRtl)), key);
            }
            // TCR, PerfSetting and ReFreshRateSetting fill these with string.Format.
            foreach (string key in new[] { "IDS_OSD_FREQUENCY_CHANGE", "IDS_OSD_TURBO_DESCRIPTION_FAIL", "IDS_OSD_REFRESH_VALUES" })
            {
                // Formatting with 90 shows the text holds a {0} placeholder; text without one
                // would format to itself and lack "90".
                Assert.Contains("90", string.Format(language.GetXmlResource(key, ref isRtl), 90));
            }
            Assert.Null(language.GetXmlResource("IDS_OSD_NO_SUCH_KEY", ref isRtl));
        }

        [Fact]
        public void GetXmlResource_UnderARightToLeftCultureSetsIsRtlAndUsesTheRootText()
        {
            Language language = new Language();
            bool isRtl = false;
            string rootText = language.GetXmlResource("IDS_OSD_KNOW", ref isRtl);
            Assert.False(isRtl);

            CultureInfo before = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
                // The same text as before means the root text serves this culture too.
                Assert.Equal(rootText, language.GetXmlResource("IDS_OSD_KNOW", ref isRtl));
                Assert.True(isRtl);
            }
            finally
            {
                // Restoring in finally keeps the culture change from leaking into later tests on
                // this thread.
                CultureInfo.CurrentCulture = before;
            }
        }
    }
}
