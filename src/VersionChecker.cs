/*
 * Finds out whether a newer release exists. It downloads the version file named by the local
 * ProductVersion's Url to update.tmp beside the executable, then compares versions. It returns
 * true and leaves the file in place only when the remote version is newer.
 */
using System;
using System.IO;
using System.Net;

namespace Updater
{
    public class VersionChecker
    {
        public ProductVersion LocalVersion;
        public bool CheckNewVersion(out ProductVersion oldVersion, out ProductVersion newVersion)
        {
            oldVersion = new ProductVersion();
            newVersion = null;
            Uri uri;
            // A Url that isn't an absolute URI, for example from a bad app setting, ends the check
            // before anything is downloaded.
            if(!Uri.TryCreate(oldVersion.Url, UriKind.Absolute, out uri))
            {
                return false;
            }
            string sFile = System.Windows.Forms.Application.StartupPath + "\\update.tmp";
            WebClient client = new WebClient();
            try
            {
                client.DownloadFile(uri.AbsoluteUri, sFile);
            }
            catch
            {
                // Any download failure counts as "no update"; the finally block still disposes the
                // client.
                return false;
            }
            finally
            {
                client.Dispose();
            }
            
            newVersion = ProductVersion.FromFile(sFile);
            if(newVersion == null)
            {
                // An unparseable file is left on disk; only the not-newer case below deletes it.
                return false;
            }
            if (newVersion.IsLargerThan(oldVersion))
            {
                return true;
            }
            File.Delete(sFile);
            return false;
        }
    }
}
