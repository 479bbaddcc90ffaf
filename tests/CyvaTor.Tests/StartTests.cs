using System.Diagnostics;
using System.Windows.Forms;
using Xunit;

namespace CyvaTor.Tests
{
    public class StartTests
    {
        private static Process Start()
        {
            // CyvaTor beside CyvaTor.exe is the mono runtime under the program's own name.
            return Process.Start(new ProcessStartInfo(StandIn.Dir + "CyvaTor", "CyvaTor.exe") { WorkingDirectory = StandIn.Dir, UseShellExecute = false });
        }

        [Fact]
        public void SecondStartExitsWhileTheFirstRuns()
        {
            using (Process first = Start())
            {
                try
                {
                    first.WaitForExit(4000);
                    using (Process second = Start())
                    {
                        Assert.True(second.WaitForExit(20000));
                        Assert.Equal(0, second.ExitCode);
                    }
                    Assert.False(first.HasExited);
                }
                finally
                {
                    first.Kill();
                }
            }
        }

        [Fact]
        public void MinWindowStartsMinimisedWithTheCurrentVersion()
        {
            swq.MinWindow = true;
            try
            {
                using (Default main = new Default())
                {
                    // Mono keeps the state asked for until the window is shown, then reads X11's,
                    // which is Normal under Xvfb with no window manager.
                    Assert.Equal(FormWindowState.Minimized, main.WindowState);
                    main.Show();
                    Assert.Equal("当前版本：" + swq.Version, main.Controls["labVersion"].Text);
                }
            }
            finally
            {
                swq.MinWindow = false;
            }
        }
    }
}
