using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SEOPlatform;
using Xunit;

namespace Tests
{
    public class PlatformTests : IDisposable
    {
        /// <summary>The test's tool, whose folder in the program folder goes when the test ends.</summary>
        string toolName;

        public void Dispose()
        {
            if (toolName != null)
            {
                Directory.Delete(Path.Combine(Application.StartupPath, toolName), true);
            }
        }

        /// <summary>Builds the tool of that name: it marks, in its folder, that it was started.</summary>
        static string Tool(string name)
        {
            return Service.Tool("\"" + Path.Combine(Application.StartupPath, name, "started") + "\"");
        }

        /// <summary>Installs a tool of its own name in the program folder: its version file (none for null) and, if asked, the tool.</summary>
        string Install(string version, bool tool = true)
        {
            // A Guid-based name keeps the tests' folders apart. toolName is kept so that Dispose
            // removes this folder even when an assertion fails.
            string name = toolName = "tool" + Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(Path.Combine(Application.StartupPath, name));
            if (version != null)
            {
                File.WriteAllText(Path.Combine(Application.StartupPath, name, "version"), version);
            }
            if (tool)
            {
                File.Copy(Tool(name), Path.Combine(Application.StartupPath, name, "tool.exe"));
            }
            return name;
        }

        /// <summary>Runs frmStart for the tool as its timer does; answers frmConform with the button, and closes it if it stays. Returns whether it asked.</summary>
        static bool Launch(string name, string answer)
        {
            bool asked = false;
            var watcher = new System.Windows.Forms.Timer { Interval = 100 };
            // The timer ticks on the UI thread during the DoEvents loop below. The first
            // frmConform it sees gets the answer button. A dialog still open on a later tick, such
            // as one kept after a failed update, is closed so the test cannot stall.
            watcher.Tick += (s, e) =>
            {
                frmConform dialog = Application.OpenForms.OfType<frmConform>().FirstOrDefault();
                if (dialog != null)
                {
                    if (asked)
                    {
                        dialog.Close();
                    }
                    else
                    {
                        Service.Click(dialog, answer);
                    }
                    asked = true;
                }
            };
            watcher.Start();
            // Arguments follow frmStart's order: process name, path, exe, Chinese name, ZIP name
            // and version folder. The ZIP name matches get/<name>.zip on the service.
            var form = new frmStart(name, name + "\\tool.exe", "tool.exe", "工具", name + ".zip", name);
            form.Show();
            // Pumps messages every 20 ms until frmStart closes itself, giving up after 500 rounds,
            // about 10 s.
            for (int i = 0; i < 500 && !form.IsDisposed; i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            watcher.Dispose();
            return asked;
        }

        /// <summary>
        /// Waits up to waits × 50 ms, which is 5 s by default, for the tool's started file.
        /// </summary>
        static bool Started(string name, int waits = 100)
        {
            return Service.Exists(Path.Combine(Application.StartupPath, name, "started"), waits);
        }

        [Fact]
        public void MainWindowListsTheToolsOfSoftList()
        {
            File.WriteAllText(Path.Combine(Application.StartupPath, "SoftList.xml"), "<SoftList>"
                + "<Soft processName=\"a\" processNameAndPath=\"A\\a.exe\" softName=\"a.exe\" softChineseName=\"工具甲\" filePath=\"A.zip\" versionPathName=\"A\" />"
                + "<Soft processName=\"b\" processNameAndPath=\"B\\b.exe\" softName=\"b.exe\" softChineseName=\"工具乙\" filePath=\"B.zip\" versionPathName=\"B\" /></SoftList>");

            var list = (ListView)new frmSEOPlarformMain().Controls.Find("listViewEx1", true)[0];

            Assert.Equal(new[] { "工具甲", "工具乙" }, list.Items.Cast<ListViewItem>().Select(i => i.Text));
            Assert.Equal(new[] { "a", "A\\a.exe", "a.exe", "工具甲", "A.zip", "A" }, (string[])list.Items[0].Tag);
        }

        /// <summary>
        /// A missing local or server version, or two equal ones, must not ask; only 1.0 against 1.1
        /// asks. In every case the tool still starts and the local version file is left as it was.
        /// </summary>
        [Theory]
        [InlineData(null, "1.0", false)]
        [InlineData("", "1.0", false)]
        [InlineData("1.0", null, false)]
        [InlineData("1.0", "1.0", false)]
        [InlineData("1.0", "1.1", true)]
        public void StartAsksOnlyWhenTheVersionsDiffer(string local, string server, bool asks)
        {
            string name = Install(local);
            if (server != null)
            {
                // The server's version for a tool is served as get/<name>.txt.
                Service.Put("get/" + name + ".txt", server);
            }

            Assert.Equal(asks, Launch(name, "btnNo"));
            Assert.True(Started(name));
            Assert.Equal(local, local == null ? null : File.ReadAllText(Path.Combine(Application.StartupPath, name, "version")));
        }

        [Fact]
        public void UpdateUnpacksTheToolAndStartsIt()
        {
            // No tool.exe is installed, so the tool can only start if the update unpacks one.
            string name = Install("1.0", false);
            Service.Put("get/" + name + ".txt", "1.1");
            using (ZipArchive zip = ZipFile.Open(Path.Combine(Service.Folder, "get", name + ".zip"), ZipArchiveMode.Create))
            {
                // Entries sit under the tool's folder name because frmConform unpacks relative to
                // the program folder.
                zip.CreateEntryFromFile(Tool(name), name + "/tool.exe");
                using (StreamWriter writer = new StreamWriter(zip.CreateEntry(name + "/version").Open()))
                {
                    writer.Write("1.1");
                }
            }

            Assert.True(Launch(name, "btnYes"));
            Assert.True(Started(name));
            Assert.Equal("1.1", File.ReadAllText(Path.Combine(Application.StartupPath, name, "version")));
        }

        [Fact]
        public void FailedDownloadIsSaidAndStartsNothing()
        {
            string name = Install("1.0");
            // Nothing was put in get/ for this name, so the service answers 404 and the download
            // fails.
            var form = new frmConform("tool.exe", "工具", name + ".zip", "Updata", name, name + "\\tool.exe");
            form.Show();

            Service.Click(form, "btnYes");

            Assert.StartsWith("更新失败", Service.Text(form, "lbMessage"));
            Assert.False(form.IsDisposed);
            Assert.False(Started(name, 20));
            form.Dispose();
        }
    }
}
