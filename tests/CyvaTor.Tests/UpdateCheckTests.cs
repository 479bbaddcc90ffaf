/*
 * Xunit tests that press the main window's only button to check for updates against the StandIn
 * service, then read the update window's grid and labels and any dialogs left open. Each test gets
 * a fresh instance, so the constructor points services.ini back at the live StandIn host and
 * resets the version to 1.0 before the test runs. Tests that change state outliving the instance,
 * such as DefaultUrl, web.config or the registry, put it back in finally blocks.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CyvaTor.Tests
{
    /// <summary>
    /// Sharing one xUnit collection runs these tests one after another on the same StandIn fixture,
    /// so their edits to services.ini, web.config and static fields never overlap.
    /// </summary>
    [Collection("stand-in")]
    public class UpdateCheckTests
    {
        private readonly StandIn standIn;

        public UpdateCheckTests(StandIn standIn)
        {
            this.standIn = standIn;
            // This undoes any earlier test that wrote only a dead host into services.ini.
            StandIn.WriteServices(new Uri(standIn.Url).Authority);
            // The expected packs 1.1 to 1.3 and the label "当前版本：1.0" both follow from this
            // starting version.
            swq.Version = 1.0m;
        }

        /// <summary>
        /// 检查更新 on the main window, as a user clicks it; returns the update window it opened.
        /// </summary>
        public static UpdateForm CheckUpdates(Default main)
        {
            main.Show();
            // Single() throws unless the main window has exactly one button, so a second button
            // breaks every test that clicks it.
            main.Controls.OfType<Button>().Single().PerformClick();
            // Pending window messages are processed before OwnedForms is read.
            Application.DoEvents();
            return main.OwnedForms.OfType<UpdateForm>().Single();
        }

        [Fact]
        public void CheckListsThisProductsNewerPacks()
        {
            using (Default main = new Default())
            {
                UpdateForm update = CheckUpdates(main);
                DataTable packs = (DataTable)update.Controls.OfType<DataGridView>().Single().DataSource;

                // Only versions newer than 1.0 are expected, in ascending order.
                Assert.Equal(new[] { "1.1", "1.2", "1.3" }, packs.Rows.Cast<DataRow>().Select(r => r["Version"].ToString()));
                Assert.All(packs.Rows.Cast<DataRow>(), r => Assert.Equal("准备", r["State"]));
                Assert.Equal("当前版本：1.0", update.Controls["labCurrentVersion"].Text);
                Assert.Equal("最新版本：1.3", update.Controls["labNewVersion"].Text);
                Assert.Equal("最新版本：1.3", main.Controls["labNewVersion"].Text);
                Assert.True(main.UpdateWindow);
                // A visible Msg here would mean the wait message stayed open after a successful
                // check.
                Assert.DoesNotContain(Application.OpenForms.OfType<Msg>(), f => f.Visible);
            }
        }

        [Fact]
        public void NoHostAnsweringShowsTheConnectionError()
        {
            string defaultUrl = swq.DefaultUrl;
            string dead = "localhost:" + StandIn.FreePort();
            // Both services.ini and DefaultUrl name the same dead host, so no other host can
            // answer.
            StandIn.WriteServices(dead);
            swq.DefaultUrl = "http://" + dead + "/UpdateService2012.asmx";
            try
            {
                using (Default main = new Default())
                {
                    main.Show();
                    var shown = StandIn.ClosingDialogs(() => main.Controls.OfType<Button>().Single().PerformClick());

                    Assert.Contains("连接官方网站失败，请检查网络连接或稍候再试。", shown);
                    Assert.Empty(main.OwnedForms);
                    Assert.False(main.UpdateWindow);
                }
            }
            finally
            {
                // DefaultUrl is static, so it is put back for the tests that follow.
                swq.DefaultUrl = defaultUrl;
            }
        }

        [Fact]
        public void AFailingServiceCallClosesTheWaitMessage()
        {
            string config = StandIn.Dir + "web.config";
            string saved = File.ReadAllText(config);
            // Renaming the key makes the service's app setting lookup fail, which drives the error
            // path.
            File.WriteAllText(config, saved.Replace("VersionTypeID", "Other"));
            try
            {
                using (Default main = new Default())
                {
                    main.Show();
                    StandIn.ClosingDialogs(() => main.Controls.OfType<Button>().Single().PerformClick());

                    Assert.Empty(main.OwnedForms);
                    // This waits at most 50 × 100 ms = 5 s for the wait message to close. ToList
                    // takes a snapshot because OpenForms can change while it is being enumerated.
                    for (int i = 0; i < 50 && Application.OpenForms.OfType<Msg>().ToList().Any(f => f.Visible); i++)
                        Thread.Sleep(100);
                    Assert.DoesNotContain(Application.OpenForms.OfType<Msg>().ToList(), f => f.Visible);
                }
            }
            finally
            {
                File.WriteAllText(config, saved);
            }
        }

        [Fact]
        public void AMacOverrideIsKeptAndMarksTheAdapterVirtual()
        {
            // {0} is Class or Network and {1} is the subkey. The doubled braces produce literal
            // braces around the GUID.
            const string Adapters = @"SYSTEM\CurrentControlSet\Control\{0}\{{4D36E972-E325-11CE-BFC1-08002BE10318}}\{1}";
            AdapterInfo.Adapter local = new AdapterInfo().LocalAdapter;
            // A fresh GUID links the Class entry to its Network connection entry.
            string id = "{" + Guid.NewGuid() + "}";
            using (RegistryKey c = Registry.LocalMachine.CreateSubKey(string.Format(Adapters, "Class", "0001")))
            {
                c.SetValue("NetCfgInstanceId", id);
                c.SetValue("networkaddress", "021122334455");
            }
            using (RegistryKey n = Registry.LocalMachine.CreateSubKey(string.Format(Adapters, "Network", id + @"\Connection")))
            {
                // The real local adapter's name and PnP id are copied so that AdapterInfo matches
                // it to these entries.
                n.SetValue("Name", local.NetConnectionID);
                n.SetValue("PnpInstanceID", local.PNPDeviceID);
            }
            try
            {
                // A new AdapterInfo is needed to read the registry after the entries were written.
                Assert.False(new AdapterInfo().LocalAdapter.Physical);
                using (RegistryKey c = Registry.LocalMachine.OpenSubKey(string.Format(Adapters, "Class", "0001")))
                    Assert.Equal("021122334455", c.GetValue("networkaddress"));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"SYSTEM\CurrentControlSet");
            }
        }

        [Fact]
        public void SelectServerTakesTheHostThatAnswers()
        {
            string ini = StandIn.Dir + "services.ini";
            string live = new Uri(standIn.Url).Authority;
            string dead = "localhost:" + StandIn.FreePort();

            StandIn.WriteServices(dead, live);
            // Names under .invalid never resolve, so only a host listed in the ini can be chosen.
            SelectServer s = new SelectServer("http://example.invalid:8090/UpdateService2012.asmx", ini);
            Assert.True(s.Found);
            // The answering authority is rebuilt into a URL equal to standIn.Url.
            Assert.Equal(standIn.Url, s.FastHostUrl);

            StandIn.WriteServices(dead);
            // Even though this default URL is live, a list with only a dead host gives Found
            // false, so the default is not a fallback.
            Assert.False(new SelectServer(standIn.Url, ini).Found);
            // A missing ini gives Found false instead of an exception.
            Assert.False(new SelectServer(standIn.Url, StandIn.Dir + "missing.ini").Found);
        }

        [Fact]
        public void WebConfigReadsAppSettings()
        {
            WebConfig w = new WebConfig(StandIn.Dir + "web.config");
            Assert.Equal("1", w.GetAppSettings("VersionTypeID"));
            // An absent key returns null, not an empty string.
            Assert.Null(w.GetAppSettings("Missing"));
        }
    }
}
