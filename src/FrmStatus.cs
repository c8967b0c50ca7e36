/*
 * A dialog that runs one step of the update, chosen by an action code. The steps are checking for
 * a newer version, downloading and unpacking the package, copying the unpacked files into the
 * parent folder, and copying the running executable into the parent folder. The constructor stores
 * the action and the language, and the Shown event starts that action. When buttons are shown,
 * Update starts the download using the version that Check stored in m_oNewVersion. The downloader
 * and the extractor report to OnProgress, which updates the label and the bar. After unpacking,
 * the updater inside the update folder is started and this form closes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Updater
{
    public partial class FrmStatus : Form
    {
        /// <summary>
        /// Action run once, when the form is first shown.
        /// </summary>
        private eActionCode m_eActionCode;
        /// <summary>
        /// Language code: exactly "en" selects English texts, and any other value, such as "zh_cn",
        /// selects Chinese.
        /// </summary>
        private string m_sLan;
        /// <summary>
        /// Written only by Check and read by DownLoad for the package URL, file name and
        /// description.
        /// </summary>
        private ProductVersion m_oNewVersion;

        /// <summary>
        /// Defaults to checking, in the language held by Program.sLan.
        /// </summary>
        public FrmStatus() : this(eActionCode.Check, Program.sLan)
        {
        }

        public FrmStatus(eActionCode eAction, string sLan)
        {
            InitializeComponent();
            m_eActionCode = eAction;
            m_sLan = sLan;
            Text = T("Updater", "升级程序");
            Icon = IconReader.GetFileIcon(Application.ExecutablePath, IconReader.IconSize.Large, false);
            btnUpdate.Text = T("Update", "升级");
            btnClose.Text = T("Close", "关闭");
            // With the buttons hidden nobody can click Update, so Check continues to the download
            // or closes the form by itself.
            btnUpdate.Visible = btnClose.Visible = Program.ShowButton;
        }

        // The message in the language of m_sLan
        string T(string sEn, string sZh)
        {
            // The comparison is exact and case-sensitive, so "EN" also yields the Chinese text.
            return m_sLan == "en" ? sEn : sZh;
        }

        private void FrmStatus_Shown(object sender, EventArgs e)
        {
            // Running on Shown rather than in the constructor lets the form appear before the
            // blocking work starts.
            DoAction(m_eActionCode);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Disabled first because OnProgress pumps messages during the download, and a second
            // click would otherwise start a second download.
            btnUpdate.Enabled = false;
            DoAction(eActionCode.DownLoad);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        void DoAction(eActionCode eAction)
        {
            try
            {
                switch (eAction)
                {
                    case eActionCode.Check:
                        Check();
                        break;
                    case eActionCode.DownLoad:
                        DownLoad();
                        break;
                    case eActionCode.Copy:
                        // Copies the tree from the startup folder, which is the update folder when
                        // this copy runs, into its parent, then closes.
                        new FileCopy().CopyTo(Application.StartupPath, Directory.GetParent(Application.StartupPath).FullName);
                        Close();
                        break;
                    case eActionCode.CopyExe:
                        // Overwrites any existing executable of the same name in the parent
                        // folder.
                        File.Copy(Application.ExecutablePath, Path.Combine(Directory.GetParent(Application.StartupPath).FullName, Path.GetFileName(Application.ExecutablePath)), true);
                        Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception from any step ends up here and skips that step's Close, so the form
                // stays open showing the error.
                lblMessage.Text = ex.Message;
            }
        }

        void Check()
        {
            lblMessage.Text = T("Checking for a new version...", "正在检查新版本...");
            // Lets the label repaint before the check blocks the UI thread.
            Application.DoEvents();
            ProductVersion oOldVersion;
            bool bNew = new VersionChecker().CheckNewVersion(out oOldVersion, out m_oNewVersion);
            // Three outcomes. No newer version and no server version means the check failed. No
            // newer version but a server version means the current one is newest. Otherwise a
            // newer version exists, and its description is shown.
            if (!bNew && m_oNewVersion == null)
            {
                lblMessage.Text = T("Could not check for a new version.", "无法检查新版本。");
            }
            else if (!bNew)
            {
                lblMessage.Text = string.Format(T("The current version {0} is the newest.", "当前版本 {0} 已是最新版本。"), oOldVersion.Version);
            }
            else
            {
                lblMessage.Text = string.Format(T("New version {0} (current version {1}):", "新版本 {0}（当前版本 {1}）："), m_oNewVersion.Version, oOldVersion.Version) + Environment.NewLine + m_oNewVersion.Description;
            }
            btnUpdate.Enabled = bNew;
            // In silent mode a newer version is downloaded at once, and otherwise the form closes.
            if (!Program.ShowButton)
            {
                if (bNew)
                {
                    DownLoad();
                }
                else
                {
                    Close();
                }
            }
        }

        void DownLoad()
        {
            string sTemp = Path.Combine(Application.StartupPath, "__temp");
            string sUpdate = Path.Combine(Application.StartupPath, "update");
            // Leftovers from an earlier run are emptied before downloading. Only __temp is created
            // here, and the extractor is given the update folder.
            foreach (string sDir in new string[] { sTemp, sUpdate })
            {
                if (Directory.Exists(sDir))
                {
                    FileCopy.CleanDerectory(sDir);
                }
            }
            Directory.CreateDirectory(sTemp);

            lblMessage.Text = string.Format(T("Downloading {0}...", "正在下载 {0}..."), m_oNewVersion.PakFileName);
            string sPakFile = Path.Combine(sTemp, m_oNewVersion.PakFileName);
            FileDownloader oDownloader = new FileDownloader();
            oDownloader.onProgress += OnProgress;
            oDownloader.Download(new Uri(new Uri(m_oNewVersion.Url), m_oNewVersion.PakFileName).AbsoluteUri, sPakFile);
            if (oDownloader.Status != DownloadStatus.Ok)
            {
                lblMessage.Text = T("The download failed.", "下载失败。");
                // On failure the form stays open with the message and nothing is extracted or
                // started.
                return;
            }

            FileEtractor oEtractor = new FileEtractor();
            oEtractor.onProgress += OnProgress;
            oEtractor.Extract(sPakFile, sUpdate);

            string sExe = Path.Combine(sUpdate, Path.GetFileName(Application.ExecutablePath));
            // If the package holds no updater, the running one is copied in, so there is always an
            // executable to start in the update folder.
            if (!File.Exists(sExe))
            {
                File.Copy(Application.ExecutablePath, sExe);
            }
            // The copy in the update folder gets "-c" plus the language code.
            Process.Start(new ProcessStartInfo()
            {
                FileName = sExe,
                Arguments = "-c " + m_sLan,
                UseShellExecute = true
            });
            Close();
        }

        void OnProgress(object sender, string sMessage, int nPercent)
        {
            // An empty message keeps the previous label text, and only the bar moves.
            if (sMessage != string.Empty)
            {
                lblMessage.Text = sMessage;
            }
            // The ProgressBar throws for values outside its range, which is 0 to 100 by default,
            // so nPercent must stay within it.
            progressBar.Value = nPercent;
            Application.DoEvents();
        }
    }
}
