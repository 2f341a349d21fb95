/*
 * Main window of the platform. It lists the tools named in SoftList.xml and, when one is
 * activated, opens frmStart for it as a modal dialog. Each list item shows the tool's Chinese name
 * and carries in its Tag the six attributes read from the file, in the order frmStart takes them.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Ixmerix.SEO.Common;

namespace SEOPlatform
{
    /// <summary>
    /// 平台主窗口
    /// </summary>
    public class frmSEOPlarformMain : DevComponents.DotNetBar.Office2007Form
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 软件列表中每个软件的属性，依次为 frmStart 的参数
        /// </summary>
        private static readonly string[] softAttributes = { "processName", "processNameAndPath", "softName", "softChineseName", "filePath", "versionPathName" };

        /// <summary>
        /// 平台主窗口
        /// </summary>
        public frmSEOPlarformMain()
        {
            InitializeComponent();
            LoadSoftList();
        }

        #region 拖动无边框窗体
        /// <summary>
        /// 释放鼠标捕获
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// 向窗体发送消息
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        #endregion

        #region 加载软件列表
        /// <summary>
        /// 读取程序目录下 SoftList.xml 中的软件
        /// </summary>
        private void LoadSoftList()
        {
            string path = Application.StartupPath + "\\SoftList.xml";
            // Reads Soft[1], Soft[2] and so on, and stops at the first whose processName reads as
            // empty. A Soft with an empty processName therefore also hides every Soft after it.
            for (int i = 1; ; i++)
            {
                string[] soft = new string[softAttributes.Length];
                for (int j = 0; j < soft.Length; j++)
                {
                    soft[j] = XmlHelper.Read(path, "/SoftList/Soft[" + i + "]", softAttributes[j]);
                }
                if (soft[0] == "")
                {
                    break;
                }
                ListViewItem item = new ListViewItem(soft[3]);
                item.Tag = soft;
                listViewEx1.Items.Add(item);
            }
        }
        #endregion

        #region 启动软件
        private void listViewEx1_ItemActivate(object sender, EventArgs e)
        {
            // MultiSelect is false, so SelectedItems[0] is the activated tool.
            string[] soft = (string[])listViewEx1.SelectedItems[0].Tag;
            // ShowDialog keeps this window blocked until frmStart closes.
            new frmStart(soft[0], soft[1], soft[2], soft[3], soft[4], soft[5]).ShowDialog(this);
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
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.listViewEx1 = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.SuspendLayout();
            // labelX1
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(10, 10);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(233, 23);
            this.labelX1.TabIndex = 0;
            this.labelX1.Text = "双击软件即可启动：";
            // listViewEx1
            this.listViewEx1.Border.Class = "ListViewBorder";
            this.listViewEx1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listViewEx1.Location = new System.Drawing.Point(12, 36);
            this.listViewEx1.MultiSelect = false;
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Size = new System.Drawing.Size(385, 220);
            this.listViewEx1.TabIndex = 1;
            this.listViewEx1.UseCompatibleStateImageBehavior = false;
            this.listViewEx1.View = System.Windows.Forms.View.List;
            this.listViewEx1.ItemActivate += new System.EventHandler(this.listViewEx1_ItemActivate);
            // frmSEOPlarformMain
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 270);
            this.Controls.Add(this.listViewEx1);
            this.Controls.Add(this.labelX1);
            this.MaximizeBox = false;
            this.Name = "frmSEOPlarformMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "华夏SEO平台";
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.ListViewEx listViewEx1;
    }
}
