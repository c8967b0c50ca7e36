/*
 * Describes a product release and is stored as XML with XmlSerializer. The constructor fills in
 * values for the installed copy: it reads the check URL from the "Url" app setting and the version
 * from the executable's file version. FromFile and SaveToFile read and write the same XML shape,
 * and IsLargerThan compares two instances by their Version strings.
 */
using System;
using System.Xml.Serialization;
using System.IO;

namespace Updater
{
    public class ProductVersion
    {
        public string ProdectKey = string.Empty;
        public string Version = string.Empty;
        public string Description = string.Empty;
        public string Url = string.Empty;
        public string PakFileName = string.Empty;
        public string AppFileName = string.Empty;
        public ProductVersion()
        {
            Url = "http://www.updates.example/soft/upgrade/version.xml";
            // The app setting, when present, overrides the default set just above.
            Url = System.Configuration.ConfigurationManager.AppSettings["Url"] ?? Url;
            try
            {
                System.Diagnostics.FileVersionInfo versionInfo =
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.StartupPath + "\\Pelsania Console.exe");
                Version = versionInfo.FileVersion;
            }
            catch
            {
                // Fallback used when the executable's version information can't be read.
                Version = "1.0.0.0";
            }
            Description = "本次升级.....";
            ProdectKey = "000000000000";
            PakFileName = "package.zip";
            AppFileName = "Pelsania Console.exe";
        }

        /// <summary>
        /// Returns null on any failure. XmlSerializer also runs the parameterless constructor, so
        /// fields missing from the XML keep the constructor's values.
        /// </summary>
        static public ProductVersion FromFile(string sFileName)
        {
            XmlSerializer xml = new XmlSerializer(typeof(ProductVersion));
            // OpenOrCreate makes an empty file if none exists. Deserializing that empty file
            // throws, which leads to null.
            Stream sr = new FileStream(sFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
            ProductVersion version = null;

            try
            {
                version = (ProductVersion)xml.Deserialize(sr);
            }
            catch
            {

            }
            finally
            {
                sr.Close();
            }
            return version;
        }

        public void SaveToFile(string sFileName)
        {
            XmlSerializer xml = new XmlSerializer(typeof(ProductVersion));
            Stream sw = new FileStream(sFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
            xml.Serialize(sw, this);
            sw.Close();
        }

        // Version has new features
        public bool IsLargerThan(ProductVersion oComp)
        {
            Version v1 = new Version(this.Version);
            Version v2 = new Version(oComp.Version);
            return v1 > v2;
        }
    }
}
