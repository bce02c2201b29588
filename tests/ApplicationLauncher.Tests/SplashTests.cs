/*
 * Checks the splash's assets and its log window. The loader bitmap must be 32bpp ARGB for
 * per-pixel alpha, the form's icon must load, and the log window must show text and close when
 * asked from another thread.
 */
using ApplicationLauncher.App;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using Xunit;

namespace ApplicationLauncher.Tests
{
    public class SplashTests
    {
        [Fact]
        public void ResourcesLoadAsSetBitmapNeedsThem()
        {
            Assert.Equal(PixelFormat.Format32bppArgb, Properties.Resources.loader.PixelFormat);
            Assert.IsType<Icon>(new ComponentResourceManager(typeof(Vision3DLoader)).GetObject("$this.Icon"));
        }

        [Fact]
        public void LogWindowShowsTextAndClosesFromAnotherThread()
        {
            Vision3DLoaderLoger log = null;
            ManualResetEventSlim shown = new ManualResetEventSlim();
            Thread ui = new Thread(() =>
            {
                log = new Vision3DLoaderLoger();
                log.Shown += (s, e) =>
                {
                    log.SetText("启动中");
                    shown.Set();
                };
                log.ShowDialog();
            });
            // Windows Forms needs a single-threaded apartment on the thread that shows the form.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            Assert.True(shown.Wait(10000));
            Assert.Equal("启动中", log.Controls["loger"].Text);
            // This runs on the test thread, so the close goes through Invoke, and Join succeeds
            // only once ShowDialog has returned.
            log.CloseLogger();
            Assert.True(ui.Join(10000));
        }
    }
}
