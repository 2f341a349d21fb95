/*
 * Splash form that either launches another program directly or offers an update first. The
 * constructor stores the launch and version details and starts a one-second timer, whose first
 * tick stops it and runs the check. The check reads a local version file and fetches version text
 * from the server. It starts the program when they match or when either is missing or empty, and
 * otherwise opens frmConform modally. The splash closes whichever way the check ends, and an
 * exception also shows a message naming the program.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using DevComponents.DotNetBar;
using SEO = Ixmerix.SEO;
namespace SEOPlatform
{
    /// <summary>
    /// 加载程序
    /// </summary>
    public class frmStart : DevComponents.DotNetBar.Office2007Form
    {
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private System.Windows.Forms.Timer timer2;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Matched as a substring of running process names; _processNameAndPath is resolved under
        /// Application.StartupPath.
        /// </summary>
        private string _processName = "";
        private string _processNameAndPath = "";
        private string _softName = "";//软件EXE名称
        private string _softChineseName = "";//软件中文名
        private string _filePath = "";//软件ZIP文件名
        private string _versionPathName = "";//版本路径名



        Ixmerix.SEO.FormViewUpdate.SEOServices.ServicesSEO servicesSEO = new Ixmerix.SEO.FormViewUpdate.SEOServices.ServicesSEO();


        /// <summary>
        /// 加载程序
        /// </summary>
        public frmStart(string processName, string processNameAndPath, string softName, string softChineseName, string filePath, string versionPathName)
        {
            // Fields are set before the timer starts, so the first tick sees them.
            InitializeComponent();
            this._processName = processName;//进程名称
            this._processNameAndPath = processNameAndPath;//进程名称及路径
            this._softName = softName;//软件EXE名称
            this._softChineseName = softChineseName;
            this._filePath = filePath;//软件ZIP文件名
            this._versionPathName = versionPathName;//版本路径名
            timer2.Start();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体的鼠标事件
        //拖动窗体的鼠标事件
        private void panelEx2_MouseDown(object sender, MouseEventArgs e)
        {
            // Both calls are static members of frmSEOPlarformMain, so dragging this borderless
            // form depends on that class.
            frmSEOPlarformMain.ReleaseCapture();
            frmSEOPlarformMain.SendMessage(base.Handle, 274, 61458, 0);
        }
        #endregion

        #region 加载及检查文件
        /// <summary>
        /// 加载及检查文件
        /// </summary>
        private void loadAndCheck()
        {
            //获取本地程序软件版本数据
            string localPathName = Application.StartupPath + "\\" + _versionPathName + "\\version";
            // The version file sits in a folder named by _versionPathName under the startup
            // folder, and the same name picks the server text file.
            try
            {
                if (File.Exists(localPathName))
                {
                    //本地版本
                    StreamReader sr = new StreamReader(localPathName);
                    string localVerstr = sr.ReadToEnd();
                    sr.Close();
                    // The whole file content, line endings included, is compared below, so the
                    // server text must match it exactly.
                    if (localVerstr != "")
                    {
                        //获取网络版本文件信息
                        string getVersionTxt = SEO.Common.GetRequest.GetPageContent("http://service.example/get/" + _versionPathName + ".txt");
                        // An empty reply is handled like an unreachable server: the program starts
                        // without an update check.
                        if (getVersionTxt != "")
                        {
                            //本地版本和服务器相同直接加载程序
                            if (localVerstr.Equals(getVersionTxt))
                            {
                                StartProcess(_processName, _processNameAndPath);
                                this.Close();
                            }
                            else
                            {
                                if (!localVerstr.Equals(getVersionTxt))
                                {
                                    //本地版本和服务器不相同跳转提示更新窗口
                                    frmConform fc = new frmConform(_softName, _softChineseName, _filePath, "Updata", _processName, _processNameAndPath);
                                    // frmConform gets the launch details; this form starts nothing
                                    // on this branch and closes once the dialog returns.
                                    fc.ShowDialog();
                                    this.Close();
                                }
                            }
                        }
                        else
                        {
                            StartProcess(_processName, _processNameAndPath);
                            this.Close();
                        }
                    }
                    else
                    {
                        //本地版本获取失败
                        StartProcess(_processName, _processNameAndPath);
                        this.Close();//检查后关闭窗口
                    }
                }
                else
                {
                    StartProcess(_processName, _processNameAndPath);
                    this.Close();
                }

            }
            catch (Exception e)
            {
                //程序运行出错关闭加载程序
                this.Close();
                // Any exception, such as from the request or from Process.Start, ends here: the
                // splash closes and the user is told why the program did not start.
                MessageBox.Show("“" + _softChineseName + "”启动失败：" + e.Message);
                Debug.WriteLine(e.Message);
            }
        }
        #endregion


        #region 启动程序
        /// <summary>
        /// 启动程序
        /// </summary>
        /// <param name="processName"></param>
        /// <param name="processNameAndPath"></param>
        internal static void StartProcess(string processName,string processNameAndPath)
        {
            //是否已经启动它
            bool isprocessopened = false;

            #region  检查当前进程是否是后台已经执行的进程
            // Every running process is scanned, and any lowercased name containing processName
            // counts: "seo" matches "seoclient". Only process names are lowercased, so a
            // processName with capitals never matches, and "" matches every process.
            Process[] plist = Process.GetProcesses();
            for (int i = 0; i < plist.Length; i++)
            {
                Process process = plist[i];
                if (process.ProcessName.ToLower().IndexOf(processName) >= 0)
                {
                    isprocessopened = true;
                }
            }
            #endregion

            #region 检查完毕开启新进程
            // When a match was found nothing is started, so an already running copy is not
            // launched again.
            if (!isprocessopened)
            {
                //启动程序
                Process.Start(Application.StartupPath + "\\" + processNameAndPath);
            }
            #endregion
        }
        #endregion

        private void frmStart_Load(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStart));
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.panelEx2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx2
            // 
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx2.Controls.Add(this.labelX1);
            this.panelEx2.Controls.Add(this.pictureBox1);
            this.panelEx2.Location = new System.Drawing.Point(1, 1);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(294, 59);
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(144)))), ((int)(((byte)(208)))), ((int)(((byte)(244)))));
            this.panelEx2.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(239)))), ((int)(((byte)(246)))), ((int)(((byte)(253)))));
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarItemText;
            this.panelEx2.Style.GradientAngle = 90;
            this.panelEx2.TabIndex = 2;
            this.panelEx2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelEx2_MouseDown);
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(20, 33);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(167, 18);
            this.labelX1.TabIndex = 1;
            this.labelX1.Text = "正在准备启动软件,请稍后...";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(20, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(252, 10);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // frmStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(294, 63);
            this.Controls.Add(this.panelEx2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmStart";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "正在启动软件...";
            this.Load += new System.EventHandler(this.frmStart_Load);
            this.panelEx2.ResumeLayout(false);
            this.panelEx2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Stopped first so the check runs once; ShowDialog inside it keeps pumping messages,
            // and a running timer would tick again and start a second check.
            timer2.Stop();
            loadAndCheck();
        }
    }
}
