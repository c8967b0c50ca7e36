/*
 * Entry point that sets the UI language and then picks a mode from the first argument. With no
 * arguments or "-n" it shows the status form, and "-n" hides its button. "-i" and "-c" first kill
 * processes running from the parent folder, then run the form in CopyExe or Copy mode. After Copy
 * finishes, "-c" starts the executable with the same file name in the parent folder with "-d".
 * That run kills processes from its subfolders, deletes the update and __temp folders and
 * update.tmp, then starts the application.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.IO;
using System.Globalization;

namespace Updater
{
    internal static class Program
    {
        internal static string sLan = "zh_cn";
        public static bool ShowButton = true;

        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The language comes from the second argument. Without "en" there, English is still
            // chosen unless the current culture is zh-CN.
            if (args.Length > 1 && args[1].ToLower() == "en")
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                sLan = "en";
            }
            else
            {
                if (Thread.CurrentThread.CurrentCulture.Name.ToLower() != "zh-cn")
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                    sLan = "en";
                }
            }
            // Formatting culture is English whatever UI language was chosen.
            Application.CurrentCulture = new CultureInfo("en");

            if (args.Length == 0)
            {
                    Application.Run(new FrmStatus());
                    return;
            }

            // An unrecognized first argument matches no case, and the program exits without
            // showing anything.
            switch (args[0].ToLower())
            {
                case "-i":
                    CopyExe();
                    break;
                case "-c":
                    ProcessInstall();
                    break;
                case "-d":
                    ProcessDelete();
                    break;
                case "-n":
                    ShowButton = false;
                    Application.Run(new FrmStatus());
                    break;
            }
            return;
        }

        private static void CopyExe()
        {
            DirectoryInfo dirMe = new DirectoryInfo(Application.StartupPath);
            // Kills every process whose executable sits directly in the parent of this program's
            // folder. Processes whose MainModule can't be read throw and are skipped.
            foreach(Process p in Process.GetProcesses())
            {
                try
                {
                    FileInfo exe = new FileInfo(p.MainModule.FileName);
                    if (exe.Directory.FullName == dirMe.Parent.FullName)
                    {
                        p.Kill();
                    }
                }
                catch(Exception)
                {

                }
            }
            // Short pause so the killed processes can exit before the form starts working on
            // files.
            Thread.Sleep(500);
            Application.Run(new FrmStatus(eActionCode.CopyExe, sLan));
        }
        static private void ProcessInstall()
        {
            DirectoryInfo dirMe = new DirectoryInfo(Application.StartupPath);
            foreach(Process p in Process.GetProcesses())
            {
                try
                {
                    FileInfo exe = new FileInfo(p.MainModule.FileName);
                    if (exe.Directory.FullName == dirMe.Parent.FullName)
                    {
                        p.Kill();
                    }
                }
                catch(Exception)
                {

                }

            }
            
            Thread.Sleep(1000);
            // Application.Run blocks until the form closes, so the relaunch below happens only
            // after Copy mode finishes.
            Application.Run(new FrmStatus(eActionCode.Copy, sLan));
            FileInfo file = new FileInfo(Application.ExecutablePath);
            // Targets the file with this executable's name in the parent folder.
            string exename = Path.Combine(dirMe.Parent.FullName, file.Name);
            
            Process.Start(new ProcessStartInfo()
            {
                FileName = exename,
                Arguments = "-d",
                UseShellExecute = true
            });
            Application.Exit();
        }
        static private void ProcessDelete()
        {
            DirectoryInfo dirMe = new DirectoryInfo(Application.StartupPath);

            foreach(Process p in Process.GetProcesses())
            {
                try
                {
                    FileInfo exe = new FileInfo(p.MainModule.FileName);
                    // The opposite of the check in the other modes: it kills processes whose
                    // executable sits in a direct subfolder of this program's folder.
                    if (exe.Directory.Parent.FullName == dirMe.FullName)
                    {
                        p.Kill();
                    }
                }
                catch(Exception)
                {

                }
            }
            Thread.Sleep(500);

            DirectoryInfo dir = new DirectoryInfo(dirMe.FullName + "\\update");
            DirectoryInfo dirTemp = new DirectoryInfo(dirMe.FullName + "\\__temp");
            if (dir.Exists)
            {
                dir.Delete(true);
            }
            if (dirTemp.Exists)
            {
                dirTemp.Delete(true);
            }

            FileInfo tmpFile = new FileInfo(Application.StartupPath + "\\update.tmp");
            string sExe = string.Empty;
            if (tmpFile.Exists)
            {
                ProductVersion tmpVersion = ProductVersion.FromFile(tmpFile.FullName);
                // Uses the application name from update.tmp when it parses, and the built-in
                // default otherwise.
                sExe = tmpVersion != null ? tmpVersion.AppFileName : "Pelsania Console.exe";
                tmpFile.Delete();
            }
            else
            {
                sExe = "Pelsania Console.exe";
            }

            string exename = Path.Combine(dirMe.FullName, sExe);
            Process.Start(new ProcessStartInfo()
            {
                FileName = exename,
                Arguments = "",
                UseShellExecute = true
            });
            Application.Exit();

        }
    }
}
