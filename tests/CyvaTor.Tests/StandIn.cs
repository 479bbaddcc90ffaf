using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyvaTor.Tests
{
    /// <summary>
    /// Runs the update-service stand-in on a free loopback port with a services.ini naming it, and
    /// makes this test process look, to Application.StartupPath, like CyvaTor.exe started from the
    /// test output folder (the test host is started from the SDK's folder).
    /// </summary>
    public class StandIn : IDisposable
    {
        [DllImport("__Internal")]
        private static extern void mono_runtime_set_main_args(int argc, string[] argv);

        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/";
        private readonly Process server;
        public readonly string Url;

        public StandIn()
        {
            mono_runtime_set_main_args(1, new[] { Dir + "CyvaTor.exe" });
            // Mono's registry for HKEY_LOCAL_MACHINE, kept in the test output folder.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Dir + "registry");
            int port = FreePort();
            Url = "http://localhost:" + port + "/UpdateService2012.asmx";
            server = Process.Start(new ProcessStartInfo("mono", "UpdateServer.exe " + port) { WorkingDirectory = Dir, UseShellExecute = false });
            for (int i = 0; i < 100 && !Answers(Url); i++)
                Thread.Sleep(100);
            WriteServices("localhost:" + port);
        }

        public static void WriteServices(params string[] hosts)
        {
            List<string> lines = new List<string> { "[Services]" };
            for (int i = 0; i < hosts.Length; i++)
                lines.Add("Host" + (i + 1) + "=" + hosts[i]);
            File.WriteAllLines(Dir + "services.ini", lines);
        }

        public static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private static bool Answers(string url)
        {
            try
            {
                WebRequest.Create(url).GetResponse().Close();
                return true;
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs action while a timer closes every modal dialog it opens; returns the string fields
        /// of the dialogs closed, where a message box keeps its text.
        /// </summary>
        public static List<string> ClosingDialogs(Action action)
        {
            List<string> texts = new List<string>();
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += delegate
                {
                    foreach (Form f in new List<Form>(Application.OpenForms.Cast<Form>()))
                    {
                        if (!f.Modal)
                            continue;
                        foreach (FieldInfo field in f.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                            if (field.FieldType == typeof(string))
                                texts.Add((string)field.GetValue(f));
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return texts;
        }

        public void Dispose()
        {
            server.Kill();
        }
    }

    [CollectionDefinition("stand-in")]
    public class StandInCollection : ICollectionFixture<StandIn>
    {
    }
}
