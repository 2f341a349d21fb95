/*
 * Runs the application with visual styles on, using frmSEOPlarformMain as its main form until it
 * closes.
 */
using System;
using System.Windows.Forms;

namespace SEOPlatform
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
            Application.Run(new frmSEOPlarformMain());
        }
    }
}
