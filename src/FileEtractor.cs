/*
 * Unpacks a zip archive into a directory, overwriting existing files. It raises onProgress once
 * per entry and then a final "Completed" at 100.
 */
using System.IO;
using System.IO.Compression;

namespace Updater
{
    class FileEtractor
    {
        public event Progress onProgress;

        public FileEtractor()
        {
        }

        // Unpack every entry of the zip file into sDestDir, overwriting what is there
        public void Extract(string sZipFile, string sDestDir)
        {
            using (ZipArchive oZip = ZipFile.OpenRead(sZipFile))
            {
                for (int i = 0; i < oZip.Entries.Count; i++)
                {
                    ZipArchiveEntry oEntry = oZip.Entries[i];
                    string sDestFile = Path.Combine(sDestDir, oEntry.FullName);
                    // Per-entry percentage: with 5 entries it reports 20, 40, 60, 80 and 100.
                    ReportProgress(oEntry.FullName, ((i + 1) * 100) / oZip.Entries.Count);
                    // Creates the parent folder for every entry, so folder entries and files in
                    // new subfolders both get their directories.
                    Directory.CreateDirectory(Path.GetDirectoryName(sDestFile));
                    // An empty Name marks a folder entry, which has no content to extract beyond
                    // the folder created above.
                    if (oEntry.Name != string.Empty)
                    {
                        oEntry.ExtractToFile(sDestFile, true);
                    }
                }
            }
            ReportProgress("Completed", 100);
        }

        void ReportProgress(string sMessage, int nPercent)
        {
            if (onProgress != null)
            {
                onProgress(this, sMessage, nPercent);
            }
        }
    }
}
