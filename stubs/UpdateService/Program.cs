// Stand-in of the update web service at service.example, which can't be had here. The programs
// reach it through http_proxy: it serves the folder named on its command line on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace UpdateService
{
    /// <summary>
    /// 更新服务替身：UpdateService.exe 文件夹 端口
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string folder = Path.GetFullPath(args[0]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + args[1] + "/");
            listener.Start();
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string action = context.Request.Headers["SOAPAction"] ?? "";
                string path = Path.GetFullPath(Path.Combine(folder, Uri.UnescapeDataString(context.Request.Url.AbsolutePath).TrimStart('/')));
                byte[] body = new byte[0];
                if (context.Request.HttpMethod == "POST" && action.Contains("GetUpdateContent"))
                {
                    //SOAP 1.1：返回版本列表
                    XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
                    XNamespace tempuri = "http://tempuri.org/";
                    XElement result = new XElement(tempuri + "GetUpdateContentResult", File.ReadAllText(Path.Combine(folder, "VersionController.xml")));
                    body = Encoding.UTF8.GetBytes(new XElement(soap + "Envelope", new XElement(soap + "Body", new XElement(tempuri + "GetUpdateContentResponse", result))).ToString());
                    context.Response.ContentType = "text/xml; charset=utf-8";
                }
                else if (context.Request.HttpMethod == "GET" && path.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(path))
                {
                    body = File.ReadAllBytes(path);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
