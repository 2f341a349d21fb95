/*
 * Starts the updater: it reads the local version list from VersionController.xml in the program
 * folder, fetches the server's list through the SEO web service and keeps it in VersionContent,
 * then passes both to AnalyseUpdates.GetUpdateItem for the files to update. A failure in any of
 * these steps ends the program without a window. An empty list ends it too. Otherwise
 * ProcessManager.EndProcess runs before the download window opens.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Ixmerix.SEO.FormViewUpdate
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            List<UpdateItemManage> lst;
            try
            {
                string clientVersion = File.ReadAllText(Application.StartupPath + "\\VersionController.xml");
                VersionContent.serverVersionXml = new SEOServices.ServicesSEO().GetUpdateContent();
                lst = new AnalyseUpdates().GetUpdateItem(clientVersion, VersionContent.serverVersionXml);
            }
            catch (Exception e)
            {
                //无法连接更新服务，不打开窗口
                Debug.WriteLine(e.Message);
                return;
            }
            if (lst.Count > 0)
            {
                ProcessManager.EndProcess();
                Application.Run(new DownLoadUpdate(lst));
            }
        }
    }
}
