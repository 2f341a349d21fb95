/*
 * Tests the update flow from the version check through to the download. AnalyseUpdates compares a
 * local version list with the one that ServicesSEO returns. DownLoadUpdate takes the resulting
 * items, downloads them into the program folder and rewrites VersionController.xml. The static
 * VersionContent.serverVersionXml is state shared with the form, so each test sets it before
 * building the form. Service supplies the list text and the served files, and reaches the form's
 * controls by name.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixmerix.SEO.FormViewUpdate;
using Ixmerix.SEO.FormViewUpdate.SEOServices;
using Xunit;

namespace Tests
{
    public class UpdaterTests
    {
        [Fact]
        public void StartListsWhatTheServiceHasNewer()
        {
            // The served list has list version 2. Here a.dll matches the local version, c.txt is
            // absent locally and b.dll goes from 1 to 2.
            Service.Put("VersionController.xml", Service.List("2", "a.dll:1", "c.txt:1", "b.dll:2"));
            string local = Service.List("1", "a.dll:1", "b.dll:1");

            var lst = new AnalyseUpdates().GetUpdateItem(local, new ServicesSEO().GetUpdateContent());

            // Only changed entries come back, in served order: c.txt is flagged as a new addition
            // and b.dll as a newer version of a file already present. a.dll is left out because
            // its version is unchanged.
            Assert.Equal(new[] { "c.txt", "b.dll" }, lst.Select(u => u.dataname));
            Assert.Equal(new[] { true, false }, lst.Select(u => u.isNewAdd));
            // The download address is the service's files folder plus the entry name.
            Assert.Equal("http://service.example/files/b.dll", lst[1].downloadurl);
        }

        [Fact]
        public void SameListVersionListsNothing()
        {
            // Equal list versions end the comparison, so the differing a.dll entry versions are
            // never looked at.
            Assert.Empty(new AnalyseUpdates().GetUpdateItem(Service.List("1", "a.dll:1"), Service.List("1", "a.dll:2")));
        }

        [Fact]
        public void UpdateDownloadsFilesAndRewritesTheVersionList()
        {
            Service.Put("files/new.txt", "help");
            // This is set before the form is built because the served text is what the form writes
            // back as the local version list after a successful update.
            VersionContent.serverVersionXml = Service.List("2", "new.txt:1:4");
            var form = new DownLoadUpdate(new AnalyseUpdates().GetUpdateItem(Service.List("1"), VersionContent.serverVersionXml));
            // The progress label reports the item count as soon as the form is constructed.
            Assert.Equal("共检查到1个更新。", Service.Text(form, "lbProgressMessages"));

            form.Show();
            Service.Click(form, "btnUpdate");

            Assert.Equal("已完成更新。", Service.Text(form, "lbProgressMessages"));
            // Downloaded files land in the program folder under their list names.
            Assert.Equal("help", File.ReadAllText(Path.Combine(Application.StartupPath, "new.txt")));
            Assert.Equal(VersionContent.serverVersionXml, File.ReadAllText(Path.Combine(Application.StartupPath, "VersionController.xml")));
            form.Dispose();
        }

        [Fact]
        public void CancelStartsThePlatformFromTheProgramFolder()
        {
            string marker = Path.Combine(Application.StartupPath, "started");
            // The tool copied in as SEOPlatform.exe writes a file named started into its own base
            // directory. The marker therefore appears only if the platform is launched from the
            // program folder. Deleting the old marker first keeps a previous run from satisfying
            // the check.
            File.Delete(marker);
            File.Copy(Service.Tool("System.AppDomain.CurrentDomain.BaseDirectory + \"started\""), Path.Combine(Application.StartupPath, "SEOPlatform.exe"), true);
            var form = new DownLoadUpdate(new List<UpdateItemManage>());
            form.Show();

            Service.Click(form, "btnCancelUpdate");

            Assert.True(Service.Exists(marker));
            // Cancelling also closes and disposes the form.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void FailedDownloadLeavesTheVersionList()
        {
            string versionFile = Path.Combine(Application.StartupPath, "VersionController.xml");
            File.WriteAllText(versionFile, "old");
            // missing.txt is never put on the service, so its download fails.
            VersionContent.serverVersionXml = Service.List("2", "missing.txt:1");
            var form = new DownLoadUpdate(new AnalyseUpdates().GetUpdateItem(Service.List("1"), VersionContent.serverVersionXml));

            form.Show();
            Service.Click(form, "btnUpdate");

            Assert.Equal("更新失败。", Service.Text(form, "lbProgressMessages"));
            // A failed update leaves the local version list untouched, so the old list is kept for
            // the next check.
            Assert.Equal("old", File.ReadAllText(versionFile));
            form.Dispose();
        }
    }
}
