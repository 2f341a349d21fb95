/*
 * Fetches a page over HTTP GET as UTF-8 text. Any exception, from a bad address to an error
 * status, gives an empty string, so a failure looks like an empty page.
 */
using System;
using System.Net;
using System.Text;

namespace Ixmerix.SEO.Common
{
    /// <summary>
    /// 网页请求公共类
    /// </summary>
    public class GetRequest
    {
        /// <summary>
        /// 以 HTTP GET 获取网页内容，请求失败时返回 ""
        /// </summary>
        public static string GetPageContent(string url)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    return client.DownloadString(url);
                }
            }
            catch
            {
                return "";
            }
        }
    }
}
