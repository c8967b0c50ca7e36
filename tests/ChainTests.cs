/*
 * End-to-end tests run the built updater as separate processes against a local HTTP server.
 * FolderServer serves files from its own temporary Root on a free loopback port and answers 404
 * for missing ones. NewApp fills a fresh application folder with the updater, a config pointing at
 * the server's version.xml, and the application copy. It also publishes a version file and a
 * zipped package on the server. Each test then starts the updater with command-line arguments and
 * checks what it leaves behind. Temp gives every folder a unique name, so tests share no files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Updater.Tests
{
    // A folder served over HTTP on 127.0.0.1, as the update server stand-in serves stubs/server
    sealed class FolderServer : IDisposable
    {
        /// <summary>
        /// Closing this listener in Dispose makes GetContext throw, which ends the serving thread.
        /// </summary>
        private HttpListener m_oListener = new HttpListener();
        /// <summary>
        /// Tests drop files here, and a request for "/name" maps to Root/name.
        /// </summary>
        public string Root = Temp.NewDir();
        public string Url;
        /// <summary>
        /// When set, responses carry no Content-Length, so the downloader cannot know the size in
        /// advance.
        /// </summary>
        public bool Chunked;

        public FolderServer()
        {
            // Binding to port 0 lets the system choose a free port, which is read back and
            // released for the HttpListener prefix.
            TcpListener oFree = new TcpListener(IPAddress.Loopback, 0);
            oFree.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)oFree.LocalEndpoint).Port + "/";
            oFree.Stop();
            m_oListener.Prefixes.Add(Url);
            m_oListener.Start();
            // A background thread, so a blocked GetContext cannot keep the test process alive.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext oContext;
                // GetContext throws once the listener is closed, and the thread then returns.
                try { oContext = m_oListener.GetContext(); } catch (Exception) { return; }
                // The leading slash is trimmed, because Path.Combine would otherwise treat the
                // request path as rooted and ignore Root.
                string sFile = Path.Combine(Root, oContext.Request.Url.AbsolutePath.TrimStart('/'));
                if (File.Exists(sFile))
                {
                    byte[] data = File.ReadAllBytes(sFile);
                    if (Chunked)
                    {
                        oContext.Response.SendChunked = true;
                    }
                    else
                    {
                        oContext.Response.ContentLength64 = data.Length;
                    }
                    oContext.Response.OutputStream.Write(data, 0, data.Length);
                }
                else
                {
                    oContext.Response.StatusCode = 404;
                }
                // Requests are handled one at a time, and each response is closed before the next
                // request is accepted.
                oContext.Response.Close();
            }
        }

        public void Dispose()
        {
            m_oListener.Close();
        }
    }

    static class Temp
    {
        public static string NewDir()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "updater-test-" + Guid.NewGuid().ToString("N"))).FullName;
        }
    }

    // The update chain through the built Updater.exe, each stage a process of its own
    public class ChainTests
    {
        /// <summary>
        /// The test output folder, where the built Updater.exe is expected.
        /// </summary>
        static string Bin = AppDomain.CurrentDomain.BaseDirectory;

        // An application folder with the updater pointed at the server and the application stand-in;
        // the server offers sVersion of a package with a file in a sub-folder
        static string NewApp(FolderServer oServer, string sVersion)
        {
            string sApp = Temp.NewDir();
            File.Copy(Path.Combine(Bin, "Updater.exe"), Path.Combine(sApp, "Updater.exe"));
            File.WriteAllText(Path.Combine(sApp, "Updater.exe.config"), "<configuration><appSettings><add key=\"Url\" value=\"" + oServer.Url + "version.xml\" /></appSettings></configuration>");
            string sStubs = Bin;
            // Walks up from the output folder to the first ancestor that contains a stubs folder.
            while (!Directory.Exists(Path.Combine(sStubs, "stubs")))
            {
                // The trailing slash is trimmed first, because GetDirectoryName of "/a/bin/"
                // returns "/a/bin", while for "/a/bin" it returns "/a".
                sStubs = Path.GetDirectoryName(sStubs.TrimEnd('/'));
            }
            File.Copy(Path.Combine(sStubs, "stubs", "bin", "Pelsania Console.exe"), Path.Combine(sApp, "Pelsania Console.exe"));

            ProductVersion oVersion = new ProductVersion();
            oVersion.Version = sVersion;
            oVersion.Url = oServer.Url + "version.xml";
            // The version's own Url points at version.xml, so the package name resolves beside it,
            // as package.zip on the server.
            oVersion.SaveToFile(Path.Combine(oServer.Root, "version.xml"));
            string sPackage = Temp.NewDir();
            Directory.CreateDirectory(Path.Combine(sPackage, "Sub"));
            File.WriteAllText(Path.Combine(sPackage, "Sub", "New.txt"), sVersion);
            // The package holds Sub/New.txt containing the version string, so the test can tell
            // which version got installed.
            ZipFile.CreateFromDirectory(sPackage, Path.Combine(oServer.Root, "package.zip"));
            return sApp;
        }

        static Process Run(string sExe, string sArgs)
        {
            // Runs the executable through mono. The path is quoted so folders with spaces stay one
            // argument.
            return Process.Start(new ProcessStartInfo("mono", "\"" + sExe + "\" " + sArgs) { UseShellExecute = false });
        }

        [Fact]
        public void SilentUpdateInstallsTheNewerPackageAndStartsTheApplication()
        {
            using (FolderServer oServer = new FolderServer())
            {
                string sApp = NewApp(oServer, "2.0.0.0");
                // No process is awaited here, because the updater hands over to further processes;
                // the test waits for the application's log file instead.
                Run(Path.Combine(sApp, "Updater.exe"), "-n en");
                string sLog = Path.Combine(sApp, "started.log");
                // Polls every 500 ms, up to 120 times, which is 60 seconds.
                for (int i = 0; i < 120 && !File.Exists(sLog); i++)
                {
                    Thread.Sleep(500);
                }
                Assert.True(File.Exists(sLog), "the application was not started");
                Assert.Equal("2.0.0.0", File.ReadAllText(Path.Combine(sApp, "Sub", "New.txt")));
                // After the install, the update folder, the __temp folder and update.tmp are all
                // expected to be gone.
                Assert.False(Directory.Exists(Path.Combine(sApp, "update")));
                Assert.False(Directory.Exists(Path.Combine(sApp, "__temp")));
                Assert.False(File.Exists(Path.Combine(sApp, "update.tmp")));
            }
        }

        [Fact]
        public void SilentCheckOfTheSameVersionDownloadsNothing()
        {
            using (FolderServer oServer = new FolderServer())
            {
                // The same version as the file version that the copied application declares, so no
                // update should follow.
                string sApp = NewApp(oServer, "1.0.0.0");
                Process oUpdater = Run(Path.Combine(sApp, "Updater.exe"), "-n");
                Assert.True(oUpdater.WaitForExit(60000), "the updater did not close itself");
                // Gives any process the updater might have started time to create files before the
                // checks.
                Thread.Sleep(2000);
                Assert.False(Directory.Exists(Path.Combine(sApp, "__temp")));
                Assert.False(File.Exists(Path.Combine(sApp, "update.tmp")));
                Assert.False(File.Exists(Path.Combine(sApp, "started.log")));
            }
        }

        [Fact]
        public void InstallReplacesTheParentsUpdater()
        {
            string sApp = Temp.NewDir();
            // A placeholder parent updater whose bytes differ from the built one.
            File.WriteAllText(Path.Combine(sApp, "Updater.exe"), "old");
            string sUpdate = Directory.CreateDirectory(Path.Combine(sApp, "update")).FullName;
            File.Copy(Path.Combine(Bin, "Updater.exe"), Path.Combine(sUpdate, "Updater.exe"));
            Process oUpdater = Run(Path.Combine(sUpdate, "Updater.exe"), "-i");
            Assert.True(oUpdater.WaitForExit(60000), "the updater did not close itself");
            // Byte equality shows that the copy in the update folder overwrote the parent's
            // updater.
            Assert.Equal(File.ReadAllBytes(Path.Combine(Bin, "Updater.exe")), File.ReadAllBytes(Path.Combine(sApp, "Updater.exe")));
        }
    }
}
