using System;
using System.Net;
using System.IO;


namespace Updater
{
    public enum DownloadStatus
    {
        Ok = 0,
        Http404 = 1,
        HttpError = 2,
        OtherError = 3,
    }

    public class FileDownloader
    {
        public DownloadStatus Status;
        public FileDownloader()
        {
        }

        public event Progress onProgress;

        public bool Download(string sUrl, string sFileName)
        {
            WebClient wc = new WebClient();
            try
            {
                Stream sSource = wc.OpenRead(sUrl);
                Stream sDestination = new FileStream(sFileName, FileMode.Create, FileAccess.Write);

                long nContentLength = 0;

                nContentLength = long.Parse(wc.ResponseHeaders["content-length"]);

                long nDownloaded = 0;
                byte[] buffer = new byte[4096];
                int nRead = sSource.Read(buffer, 0, 4096);
                while (nRead > 0)
                {
                    nDownloaded += nRead;
                    int nPercent = (int)(nDownloaded * 100 / nContentLength);
                    ReportProgress("", nPercent);
                    sDestination.Write(buffer, 0, nRead);
                    nRead = sSource.Read(buffer, 0, 4096);
                }
                ReportProgress(string.Empty, 100);

                sDestination.Close();
                sSource.Close();
            }
            catch (WebException)
            {
                Status = DownloadStatus.HttpError;
            }
            catch (Exception)
            {
                Status = DownloadStatus.OtherError;
            }
            return false;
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
