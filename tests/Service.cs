using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Microsoft.CSharp;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The update service's stand-in, started once in this process on a folder of its own, with
    /// every web request of the tests sent to it as to a proxy.
    /// </summary>
    static class Service
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "seo-service-" + Guid.NewGuid().ToString("N"));

        static Service()
        {
            Directory.CreateDirectory(Path.Combine(Folder, "files"));
            Directory.CreateDirectory(Path.Combine(Folder, "get"));
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            new Thread(() => UpdateService.Program.Main(new[] { Folder, port.ToString() })) { IsBackground = true }.Start();
            Thread.Sleep(500);
            WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        public static void Put(string path, string text)
        {
            File.WriteAllText(Path.Combine(Folder, path), text);
        }

        /// <summary>A version list: name:version for each file, under the list's own version.</summary>
        public static string List(string listVersion, params string[] files)
        {
            return "<VersionController value=\"" + listVersion + "\">" + string.Concat(files.Select(f => f.Split(':')).Select(f =>
                "<file value=\"" + f[0] + "\"><version value=\"" + f[1] + "\" /><downloadurl value=\"http://service.example/files/" + f[0]
                + "\" /><filesize value=\"" + (f.Length > 2 ? f[2] : "1") + "\" /><updatetime value=\"2026-12-01\" /></file>")) + "</VersionController>";
        }

        /// <summary>Builds a program that writes an empty file at the path that the C# expression gives.</summary>
        public static string Tool(string markerExpression)
        {
            string path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".exe");
            new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = path },
                "class Tool { static void Main() { System.IO.File.WriteAllText(" + markerExpression + ", \"\"); } }");
            return path;
        }

        /// <summary>Waits, 50 ms a time, for a file that another process writes.</summary>
        public static bool Exists(string path, int waits = 100)
        {
            for (int i = 0; i < waits && !File.Exists(path); i++)
            {
                Thread.Sleep(50);
            }
            return File.Exists(path);
        }

        public static void Click(Form form, string button)
        {
            ((Button)form.Controls.Find(button, true)[0]).PerformClick();
        }

        public static string Text(Form form, string control)
        {
            return form.Controls.Find(control, true)[0].Text;
        }
    }
}
