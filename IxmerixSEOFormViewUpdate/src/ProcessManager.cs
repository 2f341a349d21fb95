/*
 * Kills every running process whose name contains the searched name, case-insensitively, and
 * records their names in a shared static list. StartProcess later restarts one program from the
 * startup folder based on that list, so EndProcess must run first or nothing is restarted.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Ixmerix.SEO.FormViewUpdate
{
    public class ProcessManager
    {
        /// <summary>
        /// 存储被关闭的进程
        /// </summary>
        public static List<string> ProcessList = new List<string>();

        /// <summary>
        /// 关闭华夏SEO的相应进程，有更新发布时
        /// </summary>
        public static void EndProcess()
        {
            // Cleared first so names left from an earlier call cannot be restarted.
            ProcessList.Clear();
            Process[] plist = Process.GetProcesses();
            for (int i = 0; i < plist.Length; i++)
            {
                Process localproc = plist[i];
                if (localproc.ProcessName.ToLower().IndexOf("SEOPlatform".ToLower()) >= 0)
                {
                    localproc.Kill();
                    ProcessList.Add(localproc.ProcessName);
                }
            }

        }

        /// <summary>
        /// 打开被关闭的程序
        /// </summary>
        public static void StartProcess()
        {
            foreach (string str in ProcessList)
            {
                // Because of the break below, only the first recorded name is used. Example:
                // "App.vshost" becomes "App.exe", and "App" gets ".exe" appended.
                string strf = str.Replace("vshost", "exe");
                if (!strf.ToLower().EndsWith(".exe"))
                {
                    strf += ".exe";
                }

                System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + "\\" + strf);
                break;
            }

            ProcessList.Clear();
        }
    }
}
