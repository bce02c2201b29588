/*
 * Handles messages of the form "command|argument" that drive the splash window. The first "log_01"
 * only starts a background STA thread. That thread waits for the launched program's window,
 * creates the loader with it as owner and runs the loader modally. Later "log_01" messages forward
 * their argument as text. A "killsu" message closes the loader, aborts that thread and unregisters
 * this handler, after which every message is refused.
 */
using ApplicationLauncher.App;
using ApplicationLauncher.Help;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ApplicationLauncher
{
    public class CmdH_AppRunPage : IStringHandler
    {
        Vision3DLoader loader;
        System.Threading.Thread startup;
        /// <summary>
        /// Guards BuildLoader so only one startup thread is ever created.
        /// </summary>
        bool runLoader;
        /// <summary>
        /// Once set by killsu, HandleString returns false for every message.
        /// </summary>
        bool runKillSu;
        public CmdH_AppRunPage()
        {

        }

        private void BuildLoader()
        {
            if (runLoader) return;
            runLoader = true;
            // The loader is created on this thread, so its window belongs here; other threads
            // reach it only through SetText and CloseDialog.
            startup = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                var owner = Program.GetTargetProcessWindow();
                loader = new Vision3DLoader(owner);
                System.Threading.Tasks.Task.Run(()=>
                {
                    // The welcome text is posted from a pool thread 20 ms after the loader is
                    // created.
                    System.Threading.Thread.Sleep(20);
                    loader.SetText("欢迎使用魅演3D,启动中...");
                });               
                loader.ShowDialog(owner);
            }));
            startup.SetApartmentState(ApartmentState.STA);
            startup.IsBackground = true;
            startup.Start();
        }

        public bool HandleString(string txt)
        {
            if (runKillSu) return false;
            if (string.IsNullOrEmpty(txt))
                return false;
            // E.g. "log_01|Loading" splits into two parts; text with no bar or with a second bar
            // gives another count and is declined.
            var parts = txt.Split('|');
            if (parts.Length == 2)
            {
                switch (parts[0])
                {
                    case "log_01":
                        // The argument of the first log_01 is not shown; BuildLoader starts the
                        // window with its fixed text instead.
                        return ShowLog(parts[1]);
                    case "killsu":
                        return KillPageAndThreads(parts[1]);
                }
            }
             return false;
        }

        private bool ShowLog(string v)
        {
            try
            {
                if (loader == null)
                {
                    BuildLoader();
                }
                else
                {
                    loader.SetText(v);
                }
                return true;
            }
            catch
            {
                // Returning false marks the message as not handled.
                return false;
            }
            
        }

        private bool KillPageAndThreads(string v)
        {
            runKillSu = true;
            if (loader != null)
            {
                loader.CloseDialog();
            }
            if (startup != null && startup.IsAlive)
                startup.Abort();
            NotifyServerUnreg();
            return true;
        }

        private void NotifyServerUnreg()
        {
            Help.Program.Unreg(this);
        }
    }
}
