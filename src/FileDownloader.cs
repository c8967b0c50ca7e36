/*
 * Streams a URL to a local file in 4 KB chunks and raises onProgress with a percentage worked out
 * from the content-length header. Status records how the last call ended, and the bool return
 * gives the same result in short.
 */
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
        /// <summary>
        /// Set at the end of each Download call: Ok on success, HttpError for a WebException, and
        /// OtherError for any other exception.
        /// </summary>
        public DownloadStatus Status;
        public FileDownloader()
        {
        }

        public event Progress onProgress;

        public bool Download(string sUrl, string sFileName)
        {
            WebClient wc = new WebClient();
            Stream sSource = null;
            Stream sDestination = null;
            try
            {
                sSource = wc.OpenRead(sUrl);
                sDestination = new FileStream(sFileName, FileMode.Create, FileAccess.Write);

                long nContentLength = 0;

                // If the header is missing or not a number, TryParse leaves 0, and the loop then
                // reports 0 percent until the final 100.
                long.TryParse(wc.ResponseHeaders["content-length"], out nContentLength);

                long nDownloaded = 0;
                byte[] buffer = new byte[4096];
                int nRead = sSource.Read(buffer, 0, buffer.Length);
                while (nRead > 0)
                {
                    nDownloaded += nRead;
                    // Multiplies before dividing to keep the integer result exact enough. For
                    // example, 8192 bytes of 16384 gives 50.
                    int nPercent = nContentLength > 0 ? (int)(nDownloaded * 100 / nContentLength) : 0;
                    ReportProgress("", nPercent);
                    sDestination.Write(buffer, 0, nRead);
                    nRead = sSource.Read(buffer, 0, buffer.Length);
                }
                ReportProgress(string.Empty, 100);

                sDestination.Close();
                sSource.Close();
                Status = DownloadStatus.Ok;
                return true;
            }
            catch (WebException)
            {
                Status = DownloadStatus.HttpError;
            }
            catch (Exception)
            {
                Status = DownloadStatus.OtherError;
            }
            finally
            {
                // Covers paths where an exception skipped the Close calls above. Closing a stream
                // that is already closed does no harm.
                sDestination?.Close();
                sSource?.Close();
                wc.Dispose();
            }
            // Reached only after one of the catch blocks has set Status.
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
