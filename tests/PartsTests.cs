/*
 * Tests each updater part on its own: the extractor, the file copier and folder cleaner, the
 * downloader, the version file, the icon reader, and the status form's failed check. They share
 * Temp for fresh folders and FolderServer for HTTP. Each test builds its input on disk, calls one
 * part and checks files, statuses or reported messages.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using Xunit;

namespace Updater.Tests
{
    public class PartsTests
    {
        [Fact]
        public void EtractorUnpacksSubFoldersOverExistingFiles()
        {
            string sSource = Temp.NewDir();
            Directory.CreateDirectory(Path.Combine(sSource, "Sub"));
            File.WriteAllText(Path.Combine(sSource, "Sub", "A.txt"), "new");
            string sZip = Path.Combine(Temp.NewDir(), "package.zip");
            // CreateFromDirectory stores entries relative to the source folder, so the zip holds
            // Sub/A.txt.
            ZipFile.CreateFromDirectory(sSource, sZip);
            string sDest = Temp.NewDir();
            Directory.CreateDirectory(Path.Combine(sDest, "Sub"));
            // An older file at the same path checks that extraction overwrites instead of failing.
            File.WriteAllText(Path.Combine(sDest, "Sub", "A.txt"), "old");

            List<string> lstMessages = new List<string>();
            FileEtractor oEtractor = new FileEtractor();
            oEtractor.onProgress += (sender, sMessage, nPercent) => lstMessages.Add(sMessage + " " + nPercent);
            oEtractor.Extract(sZip, sDest);

            Assert.Equal("new", File.ReadAllText(Path.Combine(sDest, "Sub", "A.txt")));
            // One progress report per entry, with the entry name in forward slashes, then a final
            // "Completed" at 100.
            Assert.Equal(new[] { "Sub/A.txt 100", "Completed 100" }, lstMessages);
        }

        [Fact]
        public void CopyKeepsTheTreeAndItsCaseAndCleanEmptiesAFolder()
        {
            // The update folder sits inside the target folder, the same layout DoAction's Copy
            // step copies from.
            string sApp = Path.Combine(Temp.NewDir(), "App");
            string sUpdate = Path.Combine(sApp, "update");
            Directory.CreateDirectory(Path.Combine(sUpdate, "Sub", "Deeper"));
            File.WriteAllText(Path.Combine(sUpdate, "Sub", "Deeper", "X.txt"), "x");
            File.WriteAllText(Path.Combine(sUpdate, "Top.txt"), "top");

            new FileCopy().CopyTo(sUpdate, sApp);
            Assert.Equal("x", File.ReadAllText(Path.Combine(sApp, "Sub", "Deeper", "X.txt")));
            Assert.Equal("top", File.ReadAllText(Path.Combine(sApp, "Top.txt")));

            FileCopy.CleanDerectory(sUpdate);
            // The folder is emptied but still exists, since GetFileSystemEntries on a missing
            // folder would throw.
            Assert.Empty(Directory.GetFileSystemEntries(sUpdate));
        }

        [Fact]
        public void DownloadWithoutALengthIsOkAndOfAMissingFileIsNot()
        {
            using (FolderServer oServer = new FolderServer())
            {
                // Chunked responses send no length, which tests downloads of unknown size.
                oServer.Chunked = true;
                File.WriteAllText(Path.Combine(oServer.Root, "sent.txt"), "sent");
                FileDownloader oDownloader = new FileDownloader();
                oDownloader.Download(oServer.Url + "sent.txt", Path.Combine(oServer.Root, "got.txt"));
                Assert.Equal(DownloadStatus.Ok, oDownloader.Status);
                Assert.Equal("sent", File.ReadAllText(Path.Combine(oServer.Root, "got.txt")));

                // No package.zip exists in this server's Root, so the server answers 404.
                oDownloader.Download(oServer.Url + "package.zip", Path.Combine(oServer.Root, "got.zip"));
                Assert.Equal(DownloadStatus.HttpError, oDownloader.Status);
            }
        }

        [Fact]
        public void VersionFileRoundTripsAndComparesByNumber()
        {
            string sFile = Path.Combine(Temp.NewDir(), "version.xml");
            ProductVersion oVersion = new ProductVersion();
            oVersion.Version = "10.0.0.0";
            oVersion.AppFileName = "App.exe";
            oVersion.SaveToFile(sFile);
            ProductVersion oRead = ProductVersion.FromFile(sFile);
            Assert.Equal("App.exe", oRead.AppFileName);
            Assert.Equal("10.0.0.0", oRead.Version);

            oVersion.Version = "9.9.9.9";
            Assert.True(oRead.IsLargerThan(oVersion));
            Assert.False(oVersion.IsLargerThan(oRead));
            // Equal versions are not larger, so the comparison is strict.
            Assert.False(oRead.IsLargerThan(oRead));

            File.WriteAllText(sFile, "not a version");
            // A file that is not a version file yields null instead of an exception.
            Assert.Null(ProductVersion.FromFile(sFile));
        }

        [Fact]
        public void IconsComeInTheirSizes()
        {
            // Large icons are 32 pixels wide and small ones 16.
            Assert.Equal(32, IconReader.GetFileIcon(Application.ExecutablePath, IconReader.IconSize.Large, false).Width);
            Assert.Equal(16, IconReader.GetFileIcon(Application.ExecutablePath, IconReader.IconSize.Small, false).Width);
            Assert.Equal(16, IconReader.GetFolderIcon(IconReader.IconSize.Small, IconReader.FolderType.Open).Height);
        }

        [Theory]
        [InlineData("en", "Could not check for a new version.")]
        [InlineData("zh_cn", "无法检查新版本。")]
        public void CheckSaysItCouldNotCheckInTheChosenLanguage(string sLan, string sMessage)
        {
            using (FrmStatus oForm = new FrmStatus(eActionCode.Check, sLan))
            {
                // Show raises Shown during message pumping, so DoEvents lets the check run before
                // the label is read.
                oForm.Show();
                Application.DoEvents();
                // The test expects the check to fail here, so the label holds the language's
                // failure text.
                Assert.Equal(sMessage, oForm.Controls["lblMessage"].Text);
            }
        }
    }
}
