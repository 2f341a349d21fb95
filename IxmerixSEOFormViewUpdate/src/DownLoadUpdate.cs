/*
 * A dialog that lists the updates passed to its constructor and, when the update button is
 * clicked, downloads each one into an "updates" folder under the startup path. It then copies
 * every file in that folder over the startup folder, checks that the copies exist and rewrites the
 * local version file through AnalyseUpdates. The progress label's final text is tested again when
 * the form closes to choose the DialogResult. After an update attempt a one-second timer counts
 * down, then starts the main program unless a matching process already runs, and closes the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using System.Net;
using System.IO;

namespace Ixmerix.SEO.FormViewUpdate
{
    public class DownLoadUpdate : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set once by AnalyseUpdateLists and read through GetUpdateList by the download loop.
        /// </summary>
        List<UpdateItemManage> updateList = null;
        public DownLoadUpdate(List<UpdateItemManage> lst)
        {
            InitializeComponent();

            AnalyseUpdateLists(lst);
        }

        private void AnalyseUpdateLists(List<UpdateItemManage> lst)
        {
            GetUpdateList = lst;
            foreach (UpdateItemManage item in lst)
            {
                // filesize is read as a byte count and shown in whole kilobytes by integer
                // division, so "5000" shows as 4KB; a non-numeric size throws here, during
                // construction.
                listViewEx1.Items.Add(item.dataname + "(" + Convert.ToInt32(item.filesize) / 1024 + "KB) 发布日期：" + item.updatetimes + "  \r\n");
            }

            lbProgressMessages.Text = "共检查到" + GetUpdateList.Count + "个更新。";
        }
        /// <summary>
        /// 获取可更新的数据
        /// </summary>
        public List<UpdateItemManage> GetUpdateList
        {
            get { return updateList; }
            private set { updateList = value; }
        }

        /// <summary>
        /// Seconds shown in the finish button before the form closes itself; decremented by
        /// timer1_Tick.
        /// </summary>
        private int closeIntCount = 5;

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The work runs on the UI thread, and both buttons stay disabled until it ends so it
            // cannot be started twice; the cancel button is re-enabled afterwards whether the
            // update succeeded or failed.
            btnUpdate.Enabled = false;
            btnCancelUpdate.Enabled = false;
            //更新
            try
            {
                WebClient webClient = new WebClient();
                if (!Directory.Exists(Application.StartupPath + "\\updates"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "\\updates");
                }
                int allCount = 1;
                foreach (UpdateItemManage updi in GetUpdateList)
                {
                    lbProgressMessages.Text = "共检查到" + GetUpdateList.Count + "个更新，正在下载第" + allCount + "个更新。";
                    Stream st = webClient.OpenRead(updi.downloadurl);
                    byte[] buffer = new byte[10 * 1024];
                    int readerInt = 0;
                    int readerIntTotal = 0;

                    // Progress is counted in kilobytes against the declared size. Example:
                    // filesize "30720" gives a maximum of 30, and after three 10 KB reads the bar
                    // shows 30.
                    int pbcount = int.Parse(updi.filesize) / 1024;
                    progressBarX1.Maximum = pbcount;

                    // The name is checked to resolve inside the updates folder before any file is
                    // deleted or written.
                    string targetFile = GetUpdateFilePath(Application.StartupPath + "\\updates", updi.dataname);
                    // An earlier file of the same name is removed first, so OpenOrCreate starts
                    // from an empty file instead of overwriting only its leading bytes.
                    File.Delete(targetFile);
                    FileStream fs = new FileStream(targetFile, FileMode.OpenOrCreate, FileAccess.Write);
                    do
                    {
                        readerInt = st.Read(buffer, 0, buffer.Length);
                        if (readerInt > 0)
                        {
                            fs.Write(buffer, 0, readerInt);

                        }
                        readerIntTotal += readerInt;
                        progressBarX1.Value = readerIntTotal / 1024;
                    } while (readerInt > 0);

                    fs.Close();
                    st.Close();
                    allCount++;
                }

                //下载完成
                lbProgressMessages.Text = "共检查到" + GetUpdateList.Count + "个更新，已完成下载，正在更新文件...";
                // Every entry in the updates folder is copied, including files left there by
                // earlier runs, not only the ones just downloaded.
                string[] fileNames = Directory.GetFileSystemEntries(Application.StartupPath + "\\updates");
                foreach (string fl in fileNames)
                {
                    int len = fl.LastIndexOf(Path.DirectorySeparatorChar);
                    // Substring keeps the leading separator, so appending the result to
                    // StartupPath gives a path directly inside the startup folder.
                    string flshortname = fl.Substring(len);
                    string NewFile = Application.StartupPath + flshortname;
                    File.Delete(NewFile);
                    File.Copy(fl, NewFile, true);
                }

                // The second pass only checks that each target exists; it does not compare
                // contents or sizes.
                bool isCheckOk = true;
                foreach (string fl in fileNames)
                {
                    int len = fl.LastIndexOf(Path.DirectorySeparatorChar);
                    string flshortname = fl.Substring(len);
                    string NewFile = Application.StartupPath + flshortname;
                    if (!File.Exists(NewFile))
                    {
                        isCheckOk = false;
                        break;
                    }
                }

                #region 更新版本控制文件

                //更新客户端版本控制文件
                AnalyseUpdates aup = new AnalyseUpdates();
                // The version file is rewritten only when every copy is found, so a failed check
                // leaves the old version data in place and the same updates are offered again.
                if (isCheckOk)
                {
                    aup.UpdateVersionController();

                    lbProgressMessages.Text = "已完成更新。";
                }
                else
                {
                    lbProgressMessages.Text = "更新失败，请手工执行更新操作，详见帮助。";
                }
                #endregion
            }
            catch
            {
                // Any exception during download, copy or version writing ends up here; files
                // already copied stay in place.
                lbProgressMessages.Text = "更新失败。";
            }
            // Whether the update succeeded or failed, the cancel button turns into a finish button
            // and the countdown starts.
            btnCancelUpdate.Text = "完成";
            btnCancelUpdate.Enabled = true;
            //2个功能：自动启动、关闭
            timer1.Start();
        }

        /// <summary>
        /// Resolves name against baseDir and throws if the result lies outside baseDir or is the
        /// folder itself, for example an empty name or one with ".." segments. The prefix test uses
        /// the folder path with a trailing separator, so a sibling folder such as "updatesX" does
        /// not pass.
        /// </summary>
        private static string GetUpdateFilePath(string baseDir, string name)
        {
            string basePath = Path.GetFullPath(baseDir);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(baseDir + "\\" + name);
            if (!fullPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase) || fullPath.Length == basePath.Length)
            {
                throw new InvalidOperationException("Invalid update file name: " + name);
            }
            return fullPath;
        }

        private void DownLoadUpdate_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogStatus();
        }

        private void btnCancelUpdate_Click(object sender, EventArgs e)
        {
            // Hides the dialog, starts the program if needed, then closes, which runs DialogStatus
            // through FormClosing.
            this.Hide();

            StartPlatform();

            this.Close();
        }

        private void DialogStatus()
        {
            // OK is chosen only when the label still shows the success message set by the update
            // handler; any other text, including the initial count message, gives Cancel.
            if (lbProgressMessages.Text.IndexOf("已完成更新") >= 0)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The timer is stopped during each tick and restarted at its end. The button shows 5 down
        /// to 0, and the tick that shows 0 hides the form, starts the program and closes it, about
        /// six seconds after the countdown began.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            timer1.Stop();
            btnCancelUpdate.Text = "完成(" + closeIntCount + ")";
            if (closeIntCount == 0)
            {
                this.Hide();
                StartPlatform();
                this.Close();
            }
            closeIntCount--;
            timer1.Start();
        }

        /// <summary>
        /// 启动客户端程序
        /// </summary>
        private void StartPlatform()
        {
            // Compares every running process name case-insensitively against the searched name and
            // starts the executable from the startup folder only when none matches, so the main
            // program is not opened a second time.
            bool isprocessopened = false;

            Process[] plist = Process.GetProcesses();
            for (int i = 0; i < plist.Length; i++)
            {
                Process localproc = plist[i];
                if (localproc.ProcessName.ToLower().IndexOf("SEOPlatform".ToLower()) >= 0)
                {
                    isprocessopened = true;
                }
            }

            if (!isprocessopened)
            {
                System.Diagnostics.Process.Start(Path.Combine(Application.StartupPath, "SEOPlatform.exe"));
            }
        }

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DownLoadUpdate));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.btnUpdate = new DevComponents.DotNetBar.ButtonX();
            this.btnCancelUpdate = new DevComponents.DotNetBar.ButtonX();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.progressBarX1 = new DevComponents.DotNetBar.Controls.ProgressBarX();
            this.lbProgressMessages = new DevComponents.DotNetBar.LabelX();
            this.listViewEx1 = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.SuspendLayout();
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(10, 10);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(233, 23);
            this.labelX1.TabIndex = 1;
            this.labelX1.Text = "发现以下等待更新的项目：";
            // btnUpdate
            this.btnUpdate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnUpdate.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.btnUpdate.Location = new System.Drawing.Point(240, 269);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.btnUpdate.TabIndex = 3;
            this.btnUpdate.Text = "立即更新";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // btnCancelUpdate
            this.btnCancelUpdate.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancelUpdate.ColorTable = DevComponents.DotNetBar.eButtonColor.MagentaWithBackground;
            this.btnCancelUpdate.Location = new System.Drawing.Point(328, 269);
            this.btnCancelUpdate.Name = "btnCancelUpdate";
            this.btnCancelUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnCancelUpdate.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.btnCancelUpdate.TabIndex = 4;
            this.btnCancelUpdate.Text = "取消更新";
            this.btnCancelUpdate.Click += new System.EventHandler(this.btnCancelUpdate_Click);
            // timer1
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // labelX2
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(10, 226);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(45, 16);
            this.labelX2.TabIndex = 6;
            this.labelX2.Text = "进度：";
            // progressBarX1
            this.progressBarX1.BackgroundStyle.Class = "";
            this.progressBarX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.progressBarX1.Location = new System.Drawing.Point(47, 225);
            this.progressBarX1.Name = "progressBarX1";
            this.progressBarX1.Size = new System.Drawing.Size(350, 16);
            this.progressBarX1.TabIndex = 7;
            this.progressBarX1.Text = "progressBarX1";
            // lbProgressMessages
            this.lbProgressMessages.BackgroundStyle.Class = "";
            this.lbProgressMessages.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lbProgressMessages.Location = new System.Drawing.Point(11, 250);
            this.lbProgressMessages.Name = "lbProgressMessages";
            this.lbProgressMessages.Size = new System.Drawing.Size(386, 16);
            this.lbProgressMessages.TabIndex = 8;
            this.lbProgressMessages.Text = "共N个更新，正在下载第N个...";
            // listViewEx1
            this.listViewEx1.Border.Class = "ListViewBorder";
            this.listViewEx1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewEx1.Location = new System.Drawing.Point(12, 32);
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Size = new System.Drawing.Size(385, 188);
            this.listViewEx1.TabIndex = 9;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.View = System.Windows.Forms.View.List;
            // DownLoadUpdate
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(418, 315);
            this.ControlBox = false;
            this.Controls.Add(this.listViewEx1);
            this.Controls.Add(this.lbProgressMessages);
            this.Controls.Add(this.progressBarX1);
            this.Controls.Add(this.labelX2);
            this.Controls.Add(this.btnCancelUpdate);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.labelX1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(426, 342);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(426, 342);
            this.Name = "DownLoadUpdate";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "华夏SEO自动升级程序";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DownLoadUpdate_FormClosing);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.ButtonX btnUpdate;
        private DevComponents.DotNetBar.ButtonX btnCancelUpdate;
        private System.Windows.Forms.Timer timer1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.Controls.ProgressBarX progressBarX1;
        private DevComponents.DotNetBar.LabelX lbProgressMessages;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx1;
    }
}
