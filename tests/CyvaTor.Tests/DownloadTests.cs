/*
 * Drives UpdateForm against the update-service test server run by the StandIn fixture. The
 * constructor points services.ini at that server and resets swq.Version to 1.0 before each test.
 * The tests check three things: downloading unpacks the packs and raises the version, an
 * up-to-date version is reported as the latest, and closing an idle update window lets it open
 * again.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CyvaTor.Tests
{
    [Collection("stand-in")]
    public class DownloadTests
    {
        /// <summary>
        /// DownFiles is private, so it is reached by reflection. The second test calls it directly
        /// on the test thread instead of through the button.
        /// </summary>
        private static readonly MethodInfo DownFiles = typeof(UpdateForm).GetMethod("DownFiles", BindingFlags.Instance | BindingFlags.NonPublic);

        public DownloadTests(StandIn standIn)
        {
            StandIn.WriteServices(new System.Uri(standIn.Url).Authority);
            swq.Version = 1.0m;
        }

        [Fact]
        public void DownloadUnpacksEachPackAndSetsTheVersion()
        {
            using (Default main = new Default())
            {
                UpdateForm update = UpdateCheckTests.CheckUpdates(main);
                DataTable rows = (DataTable)update.Controls.OfType<DataGridView>().Single().DataSource;
                List<Thread> writers = new List<Thread>();
                // Records the thread of every table change, so the last assertion can check that
                // all grid updates ran on the UI thread.
                rows.ColumnChanged += delegate { writers.Add(Thread.CurrentThread); };
                var shown = StandIn.ClosingDialogs(() =>
                {
                    // 下载更新, which downloads on its own thread while this one runs the window.
                    update.Controls.OfType<Button>().Single().PerformClick();
                    Thread down = (Thread)typeof(UpdateForm).GetField("down", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(update);
                    // Pumping messages between short Joins keeps the window and the dialog-closing
                    // timer running on this thread while the download thread works.
                    while (!down.Join(50))
                        Application.DoEvents();
                });

                string packs = StandIn.Dir + "ServicePackFiles/1_0to1_3/";
                Assert.Equal("service pack 1.1\n", File.ReadAllText(packs + "doc/help.txt"));
                Assert.Equal("inner file\n", File.ReadAllText(packs + "sub/inner.txt"));
                Assert.Equal("hello from rar\n", File.ReadAllText(packs + "readme.txt"));
                // Only the first two rows report success, and both swq.Version and the version
                // label end at 1.2.
                Assert.Equal(new[] { "更新成功", "更新成功", "未提供" }, rows.Rows.Cast<DataRow>().Select(r => r["State"]));
                Assert.Equal(1.2m, swq.Version);
                Assert.Equal("当前版本：1.2", main.Controls["labVersion"].Text);
                Assert.Contains("成功完成更新。", shown);
                Assert.False(Directory.Exists(StandIn.Dir + "Temp"));
                Assert.All(writers, t => Assert.Same(Thread.CurrentThread, t));
            }
        }

        [Fact]
        public void NoNewerPackTellsTheUnregisteredUserItIsTheLatest()
        {
            swq.Version = 1.3m;
            using (Default main = new Default())
            {
                UpdateForm update = UpdateCheckTests.CheckUpdates(main);
                var shown = StandIn.ClosingDialogs(() => DownFiles.Invoke(update, null));

                Assert.Contains("您的版本已是最新版本。", shown);
                Assert.Equal("最新版本：1.3", main.Controls["labNewVersion"].Text);
            }
        }

        [Fact]
        public void ClosingTheIdleUpdateWindowLetsItOpenAgain()
        {
            using (Default main = new Default())
            {
                UpdateCheckTests.CheckUpdates(main).Close();
                Assert.False(main.UpdateWindow);
                Assert.NotNull(UpdateCheckTests.CheckUpdates(main));
            }
        }
    }
}
