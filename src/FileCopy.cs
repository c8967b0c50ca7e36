/*
 * Mirrors a directory tree into another directory. CopyTo gathers every file under the source into
 * an instance list through recursive CollectFiles, then copies each file to the same relative path
 * under the destination. It raises onProgress before each copy and a final "Completed" at 100.
 * Because the list is shared instance state cleared at the start of each CopyTo, one instance
 * should not run two copies at the same time. The static helper empties a directory but keeps the
 * directory itself.
 */
using System;
using System.IO;
using System.Collections;
namespace Updater
{
    class FileCopy
    {
        public event Progress onProgress;

        private ArrayList m_lstFiles = new ArrayList();
        public FileCopy()
        {
            m_lstFiles.Clear();
        }

        public bool CopyTo(string sSourceDir, string sDestDir)
        {
            // Drops files left over from a previous call, since CollectFiles only appends.
            m_lstFiles.Clear();
            DirectoryInfo oSrcDir = new DirectoryInfo(sSourceDir);
            if (!oSrcDir.Exists)
            {
                throw new DirectoryNotFoundException();
            }
            DirectoryInfo oDestDir = new DirectoryInfo(sDestDir);
            if (!oDestDir.Exists)
            {
                oDestDir.Create();
            }

            CollectFiles(oSrcDir);
            for (int i = 0; i < m_lstFiles.Count; i++)
            {
                // The percentage is taken before the copy, so with 4 files it reports 25, 50, 75
                // and 100, and 100 appears before the last file is written.
                ReportProgress((m_lstFiles[i] as FileInfo).FullName, ((i + 1) * 100) / m_lstFiles.Count);
                CopyFile(m_lstFiles[i] as FileInfo, oSrcDir, oDestDir);
            }

            ReportProgress("Completed", 100);
            return true;
        }

        void CopyFile(FileInfo oFile, DirectoryInfo oSrcDir, DirectoryInfo oDestDir)
        {
            // Maps the path by swapping the source root for the destination root. For example,
            // C:\a\b\x.txt with source C:\a and destination D:\c becomes D:\c\b\x.txt.
            string sDestFile = oFile.FullName.Replace(oSrcDir.FullName, oDestDir.FullName);
            FileInfo oDestFile = new FileInfo(sDestFile);
            if (!oDestFile.Directory.Exists)
            {
                // Subfolders of the source are not created up front, so each file creates its own
                // parent before FileInfo.CopyTo, which would fail on a missing folder.
                oDestFile.Directory.Create();
            }
            oFile.CopyTo(sDestFile, true);
        }

        /// <summary>
        /// Depth first: a directory's own files are listed before those of its subdirectories.
        /// </summary>
        void CollectFiles(DirectoryInfo oDirectory)
        {

            foreach (FileInfo oFile in oDirectory.GetFiles())
            {
                m_lstFiles.Add(oFile);
            }
            foreach(DirectoryInfo OChild in oDirectory.GetDirectories())
            {
                CollectFiles(OChild);
            }
        }
        void ReportProgress(string sMessage, int nPercent)
        {
            if (onProgress != null)
            {
                onProgress(this, sMessage, nPercent);
            }
        }

        public static void CleanDerectory(string sDir)
        {
            DirectoryInfo dir = new DirectoryInfo(sDir);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException();
            }
            // Delete all child directories
            foreach(DirectoryInfo d in dir.GetDirectories())
            {
                // Deletes recursively, and this loop has no catch, so a failure here ends the
                // method before any file is deleted.
                d.Delete(true);
            }
            foreach(FileInfo f in dir.GetFiles())
            {
                try
                {
                    // Reset the read-only attribute for the file
                    f.IsReadOnly = false;
                    f.Delete();
                }
                catch (UnauthorizedAccessException ex)
                {
                    // Files that still can't be deleted are logged and skipped, so the rest of the
                    // loop continues.
                    Console.WriteLine($"Error deleting file {f.Name}: {ex.Message}");
                }
            }
        }
    }
}
