/*
 * Launcher entry point. It exits at once if a process with the target name is already running, and
 * asks for confirmation unless the "netpass" argument is given. It then appends fixed display
 * options and starts the target executable with the packed arguments. The helper's Main is started
 * first on a background STA thread, and Main then polls until the target exits. The static
 * v3d_main is shared with GetTargetProcessWindow, which other threads call to wait for the
 * target's main window.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace ApplicationLauncher
{
    public static class Program
    {
        /// <summary>
        /// Set by Main once the target starts; GetTargetProcessWindow polls it from another thread.
        /// </summary>
        private static Process v3d_main;
        private static Thread dotnet_Helper;

        /// <summary>
        /// Gets the foreground window
        /// </summary>
        /// <returns></returns>
        [DllImport("user32")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Captures whichever window is in the foreground at construction, used as the owner of
        /// message boxes.
        /// </summary>
        private class foregWindow : IWin32Window
        {
            public IntPtr Handle { get; private set; }
            public foregWindow()
            {
                Handle = Program.GetForegroundWindow();
            }
        }

        /// <summary>
        /// Wraps a raw handle so it can be passed where an IWin32Window owner is expected.
        /// </summary>
        private class handleWindow : IWin32Window
        {
            public IntPtr Handle { get; private set; }
            public handleWindow(IntPtr handle)
            {
                Handle = handle;
            }
        }

        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Process names are compared without extension, so any running process with the target
            // name stops this launch after a message.
            if (CheckApplicationRunning())
                return;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            args = PreHandleArgument(args);
            ProcessStartInfo info = new ProcessStartInfo();
            List<string> li = new List<string>(args);
            // The -bf flag stays in args, since li is a copy, and is still passed on to the
            // target.
            if (li.Contains("-bf"))
            {
                System.IO.Directory.SetCurrentDirectory("E:/newbuild");
            }
            info.FileName = "vision_3d_standard";

            // Packs the arguments after PreHandleArgument has removed netpass and added the two
            // display options.
            info.Arguments = CalraRio.Serialize.Arguments.PackArguments(args);
            // The helper starts while v3d_main is still null; GetTargetProcessWindow waits for it
            // to be set.
            dotnet_Helper = StartDotNetHelper();
            v3d_main = Process.Start(info);
            WaitExitLogic();
        }

        /// <summary>
        /// 检测程序是否已经启动了
        /// </summary>
        /// <returns></returns>
        private static bool CheckApplicationRunning()
        {
            Process[] pArray = Process.GetProcesses();
            List<string> processNames = new List<string>();
            foreach (var item in pArray)
            {
                processNames.Add(item.ProcessName);
            }
            processNames.Sort();
            if (processNames.Contains("vision_3d_standard"))
            {
                System.Windows.Forms.MessageBox.Show(new foregWindow(),"程序已经启动了");
                return true;
            }
            return false;
        }

        internal static IWin32Window GetTargetProcessWindow()
        {
            // A budget of 6000 ms in 20 ms steps allows about 300 polls for v3d_main before giving
            // up.
            int fail_timer_ms = 6000;
            while (v3d_main == null)
            {
                Thread.Sleep(20);
                fail_timer_ms -= 20;
                if (fail_timer_ms <= 0)
                {
                    System.Windows.Forms.MessageBox.Show(new foregWindow(), "启动异常:无法启动魅演3D");
                    // Quit shows a second message box and then kills this process.
                    Quit();
                    return null;
                }
            }
            Thread.Sleep(20);
            while (v3d_main.MainWindowHandle == IntPtr.Zero)
            {
                Thread.Sleep(20);
            }

            fail_timer_ms -= 20;
            if (fail_timer_ms <= 0)
            {
                System.Windows.Forms.MessageBox.Show(new foregWindow(), "启动异常:无法启动魅演3D");
                Quit();
                return null;
            }
            return new handleWindow(v3d_main.MainWindowHandle);
        }

        internal static void Quit()
        {
            System.Windows.Forms.MessageBox.Show(new foregWindow(), "启动异常:未知");
            Process.GetCurrentProcess().Kill();
        }

        private static void WaitExitLogic()
        {
            v3d_main.Exited += V3d_main_Exited;
            // Polls every 50 ms; when the target exits Main returns, and the background threads
            // end with the process.
            while (!v3d_main.HasExited)
            {
                Thread.Sleep(50);
            }
        }

        private static void V3d_main_Exited(object sender, EventArgs e)
        {
            Process.GetCurrentProcess().Kill();
        }

        /// <summary>
        /// 打开.Help线程
        /// </summary>
        /// <returns></returns>
        private static Thread StartDotNetHelper()
        {
            Thread thrd = new Thread(Help.Program.Main);
            thrd.SetApartmentState(ApartmentState.STA);
            // Background, so this thread does not keep the process alive after Main returns.
            thrd.IsBackground = true;
            thrd.Start();
            return thrd;
        }

        /// <summary>
        /// 预处理参数
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        private static string[] PreHandleArgument(string[] args)
        {
            // Works on a copy, so the caller's array is left unchanged.
            List<string> reqs = new List<string>(args);

            if (!reqs.Contains("netpass"))
            {
                // Any answer but OK kills the launcher at once.
                if (MessageBox.Show("未测试运行环境或者测试不通过，继续运行可能有部分功能无法使用，是否继续", "警告", MessageBoxButtons.OKCancel) != DialogResult.OK)
                {
                    Process.GetCurrentProcess().Kill();
                }
            }
            else
            {
                // Removes one occurrence so netpass is not forwarded to the target.
                reqs.Remove("netpass");
            }

            // E.g. ["netpass", "x"] becomes ["x", "mode=high", "showfps=false"].
            reqs.Add("mode=high");
            reqs.Add("showfps=false");

            return reqs.ToArray();
        }
    }
}
