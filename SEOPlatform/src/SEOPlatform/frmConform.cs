/*
 * Dialog that asks whether to update one tool before starting it. Yes downloads the tool's ZIP
 * from the update service, unpacks every entry into the program folder over existing files, then
 * starts the tool through frmStart.StartProcess and closes. No starts it at once. A failed
 * download or unpack leaves the dialog open with the error in its label and starts nothing.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Windows.Forms;

namespace SEOPlatform
{
    /// <summary>
    /// 软件更新确认
    /// </summary>
    public class frmConform : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components = null;
        private string _softName = "";//软件EXE名称
        private string _softChineseName = "";//软件中文名
        private string _filePath = "";//软件ZIP文件名
        private string _operation = "";//操作类型，"Updata"：更新
        private string _processName = "";//进程名称
        private string _processNameAndPath = "";//进程名称及路径

        /// <summary>
        /// 询问是否现在更新软件
        /// </summary>
        public frmConform(string softName, string softChineseName, string filePath, string operation, string processName, string processNameAndPath)
        {
            InitializeComponent();
            this._softName = softName;
            this._softChineseName = softChineseName;
            this._filePath = filePath;
            this._operation = operation;
            this._processName = processName;
            this._processNameAndPath = processNameAndPath;
            lbMessage.Text = "“" + softChineseName + "”有新版本，是否现在更新？";
        }

        #region 更新并启动
        /// <summary>
        /// 下载软件的ZIP文件，解压覆盖到程序目录，再启动软件
        /// </summary>
        private void btnYes_Click(object sender, EventArgs e)
        {
            try
            {
                byte[] zipData;
                using (WebClient webClient = new WebClient())
                {
                    zipData = webClient.DownloadData("http://service.example/get/" + _filePath);
                }
                using (ZipArchive zip = new ZipArchive(new MemoryStream(zipData)))
                {
                    foreach (ZipArchiveEntry entry in zip.Entries)
                    {
                        // Entry paths are relative to the program folder, so an entry A/a.exe
                        // lands in the A subfolder there.
                        string target = Path.Combine(Application.StartupPath, entry.FullName);
                        // The parent folder is created first so ExtractToFile has a path to write
                        // to. For a folder entry such as "A/", this alone creates the folder.
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        // Folder entries have an empty Name and hold no data to extract.
                        if (entry.Name != "")
                        {
                            // true overwrites a file that is already there.
                            entry.ExtractToFile(target, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Entries unpacked before the failure stay in place.
                lbMessage.Text = "更新失败：" + ex.Message;
                return;
            }
            frmStart.StartProcess(_processName, _processNameAndPath);
            this.Close();
        }
        #endregion

        #region 不更新直接启动
        private void btnNo_Click(object sender, EventArgs e)
        {
            frmStart.StartProcess(_processName, _processNameAndPath);
            this.Close();
        }
        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lbMessage = new DevComponents.DotNetBar.LabelX();
            this.btnYes = new DevComponents.DotNetBar.ButtonX();
            this.btnNo = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // lbMessage
            this.lbMessage.BackgroundStyle.Class = "";
            this.lbMessage.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lbMessage.Location = new System.Drawing.Point(12, 12);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(296, 48);
            this.lbMessage.TabIndex = 0;
            // btnYes
            this.btnYes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnYes.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.btnYes.Location = new System.Drawing.Point(140, 70);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(75, 23);
            this.btnYes.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.btnYes.TabIndex = 1;
            this.btnYes.Text = "是";
            this.btnYes.Click += new System.EventHandler(this.btnYes_Click);
            // btnNo
            this.btnNo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnNo.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.btnNo.Location = new System.Drawing.Point(228, 70);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 23);
            this.btnNo.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.btnNo.TabIndex = 2;
            this.btnNo.Text = "否";
            this.btnNo.Click += new System.EventHandler(this.btnNo_Click);
            // frmConform
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(320, 105);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.lbMessage);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmConform";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "软件更新";
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.LabelX lbMessage;
        private DevComponents.DotNetBar.ButtonX btnYes;
        private DevComponents.DotNetBar.ButtonX btnNo;
    }
}
