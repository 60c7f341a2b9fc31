/*
 * Looks up one localized string by id in an XML resource embedded in the executing assembly. The
 * file is chosen by the current thread culture, and the method also reports whether that culture
 * writes right to left. When no culture-specific resource exists, it falls back to the root file.
 */
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using System.IO;
using System.Xml;

namespace OSDwpf
{
    public class Language
    {
        public string GetXmlResource(string idsString, ref bool isRtl)
        {
            isRtl = false;
            string cultureName = Thread.CurrentThread.CurrentCulture.Name;

            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo(cultureName);
            if (culture.TextInfo.IsRightToLeft)
            {
                isRtl = true;
            }
            // For culture "ar-SA" this asks for "ObroTra.Language.ar-SA.xml", so the culture name
            // must match the embedded resource name exactly.
            string resName = "ObroTra.Language." + cultureName + ".xml";
            Assembly execAssembly = Assembly.GetExecutingAssembly();
            Stream stm = execAssembly.GetManifestResourceStream(resName);
            if (stm == null)
            {
                stm = execAssembly.GetManifestResourceStream("ObroTra.Language.root.xml");
            }
            XmlDocument xmldoc = new XmlDocument();
            XmlTextReader reader = new XmlTextReader(stm);
            reader.XmlResolver = null;
            xmldoc.Load(reader);

            XmlElement rootElement = null;
            rootElement = xmldoc.DocumentElement;
            XmlNodeList childNode = null;
            childNode = rootElement.SelectNodes("/language/resources/resource");

            // Linear scan: the first resource whose name attribute equals idsString wins, and null
            // is returned when none match.
            foreach (XmlNode node in childNode)
            {
                string res = node.Attributes["name"].Value;

                if (res == idsString)
                {
                    return node.InnerText;
                }
            }
            return null;
        }
    }
}
