/*
 * Builds a machine signature from WMI: a disk drive model and the MAC address of an IP-enabled
 * network adapter, each reduced to letters and digits and joined with "|". GetListensCode instead
 * returns a signature stored in a file under the startup folder, so a caller can compare the two.
 * GetChar is the filter shared by both WMI lookups.
 */
using System;
using System.Text;
using System.Management;
using System.Text.RegularExpressions;
using System.IO;



namespace Ixmerix.SEO.FormViewUpdate
{
    public class Common
    {
        /// <summary>
        /// 获取本机信息特征码
        /// 获取硬盘型号,获取MAC地址.
        /// </summary>
        /// <returns>特征码的数据库保存形式</returns>
        public static string GetListens()
        {
            // Example: a model "ABC 123-X" and a MAC "00:1A:2B:3C:4D:5E" give
            // "ABC123X|001A2B3C4D5E"; either side may be empty, leaving a string such as
            // "|001A2B3C4D5E".
            return GetHDIndex() + "|" + GetMacAddress();
        }

        /// <summary>
        /// 获取本机特征码的登陆版本，用于和数据库版本特征码进行对比
        /// </summary>
        public static string GetListensCode()
        {
            string currentRegInfo = "";
            // ISO-8859-1 maps each byte to one char, so the returned string keeps the file's bytes
            // one-to-one; a missing file throws.
            using (StreamReader sr = new StreamReader(System.Windows.Forms.Application.StartupPath + "\\System\\data.acc", Encoding.GetEncoding("iso-8859-1")))
            {
                currentRegInfo = sr.ReadToEnd();
                sr.Close();
            }

            return currentRegInfo;
        }

        /// <summary>
        /// 获取硬盘型号
        /// </summary>
        /// <returns>硬盘型号</returns>
        public static string GetHDIndex()
        {
            string HDModel = "";
            ManagementClass mc = new ManagementClass("Win32_DiskDrive");
            ManagementObjectCollection mci = mc.GetInstances();
            // Every drive overwrites HDModel, so the result is the model of the last instance
            // enumerated; with no drives it stays empty and GetChar is skipped.
            foreach (ManagementObject mo in mci)
            {
                HDModel = (string)mo.Properties["Model"].Value;
            }
            if (!HDModel.Equals(""))
            {
                HDModel = GetChar(HDModel);
            }
            return HDModel;
        }

        /// <summary>
        /// 获取MAC地址
        /// </summary>
        /// <returns>MAC地址</returns>
        public static string GetMacAddress()
        {
            string mac = "";
            ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection moc = mc.GetInstances();
            // Takes the first adapter whose IPEnabled is true and stops; if none qualifies, the
            // empty string is returned.
            foreach (ManagementObject mo in moc)
            {
                if ((bool)mo["IPEnabled"] == true)
                {
                    mac = mo["MacAddress"].ToString();
                    break;
                }
                mo.Dispose();
            }
            if (!mac.Equals(""))
            {
                mac = GetChar(mac);
            }
            return mac;
        }

        /// <summary>
        /// 剔除非法字符串并格式化
        /// </summary>
        /// <param name="str">要剔除的字符串</param>
        private static string GetChar(string str)
        {
            // Keeps only letters a to z in either case and digits, in their original order,
            // dropping colons, spaces, dashes and other separators.
            Regex reg = new Regex("[a-z]|\\d", RegexOptions.IgnoreCase);
            MatchCollection collection = reg.Matches(str);
            string returnStr = "";
            foreach (Match match in collection)
            {
                if (!string.IsNullOrEmpty(match.Value))
                {
                    returnStr += match.Value;
                }
            }
            return returnStr;
        }
    }
}
