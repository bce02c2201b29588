/*
 * Holds the NetMQ messaging pieces. SZMQ_C2S binds a response socket on local TCP port 5774. On a
 * pool thread it answers each received frame with the result of the first handler that accepts it,
 * or else echoes the frame with an "s2c-rev:" prefix. SZMQ_S2C connects a request socket to port
 * 5773 and sends queued strings one at a time, passing each reply to the caller's callback.
 * CmdMQ_AppRunPage drives the splash window by the same rules as the pipe handler.
 */
using ApplicationLauncher.App;
using NetMQ;
using NetMQ.Sockets;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ApplicationLauncher
{
    /// <summary>
    /// Same message rules as CmdH_AppRunPage; result stays empty, so an accepted message is
    /// answered with an empty frame.
    /// </summary>
    public class CmdMQ_AppRunPage : IStringHandlerMQ
    {
        Vision3DLoader loader;
        System.Threading.Thread startup;
        bool runLoader;
        bool runKillSu;
        public CmdMQ_AppRunPage()
        {

        }

        private void BuildLoader()
        {
            if (runLoader) return;
            runLoader = true;
            startup = new System.Threading.Thread(new System.Threading.ThreadStart(() =>
            {
                var owner = Program.GetTargetProcessWindow();
                loader = new Vision3DLoader(owner);
                System.Threading.Tasks.Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(20);
                    loader.SetText("欢迎使用魅演3D,启动中...");
                });
                loader.ShowDialog(owner);
            }));
            startup.SetApartmentState(ApartmentState.STA);
            startup.IsBackground = true;
            startup.Start();
        }

        public bool Handle(string msg, out string result)
        {
            result = string.Empty;
            // After killsu every message is declined here.
            if (runKillSu) return false;
            if (string.IsNullOrEmpty(msg))
                return false;
            var parts = msg.Split('|');
            if (parts.Length == 2)
            {
                switch (parts[0])
                {
                    case "log_01":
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

    public class CmdMQ_LogWriter
    {
        public CmdMQ_LogWriter()
        {

        }
    }

    /// <summary>
    /// zmq client to server
    /// </summary>
    public class SZMQ_C2S
    {
        ResponseSocket socket;

        List<IStringHandlerMQ> handlers; 

        public SZMQ_C2S()
        {
            // The @ prefix makes NetMQ bind the address, while the > in SZMQ_S2C connects.
            socket = new ResponseSocket("@tcp://localhost:5774");
            handlers = new List<IStringHandlerMQ>();
            handlers.Add(new CmdMQ_AppRunPage());
        }

        public void StartServer()
        {
            Task.Run(() =>
            {
                using (socket)
                {
                    while (true)
                    {
                        // Response sockets alternate strictly, so each received frame is answered
                        // before the next receive.
                        var message = socket.ReceiveFrameString();
                        socket.SendFrame(HandleMsg(message));                        
                    }
                }
            });
        }

        private string HandleMsg(string msg)
        {
            for (int i = 0; i < handlers.Count; i++)
            {
                string rev = string.Empty;
                // A true return ends the search and sends that handler's result.
                if (handlers[i].Handle(msg,out rev))
                {                    
                    return rev;
                }                   
            }
            // E.g. "ping" with no accepting handler is answered "s2c-rev:ping".
            return "s2c-rev:" + msg;
        }

        internal void Unreg(IStringHandlerMQ handle)
        {
            if (handlers.Contains(handle))
                handlers.Remove(handle);
        }
    }

    /// <summary>
    /// zmq server to client
    /// </summary>
    public class SZMQ_S2C
    {
        RequestSocket socket;
        /// <summary>
        /// A stack, so among several queued requests the newest is sent first.
        /// </summary>
        Stack<Request_s2c> request;

        public SZMQ_S2C()
        {
            socket = new RequestSocket(">tcp://localhost:5773");
            request = new Stack<Request_s2c>();
        }

        public void StartClient()
        {
            Task.Run(() =>
            {
                using (socket)
                {
                    while (true)
                    {
                        // Read without the lock; only this loop pops, so a nonzero count still
                        // holds when the lock is taken.
                        if (request.Count == 0)
                        {
                            System.Threading.Thread.Sleep(10);
                            continue;
                        }

                        Request_s2c req;
                        lock (request)
                            req = request.Pop();

                        socket.SendFrame(req.request);
                        // Blocks until the server replies, and no later request is sent before
                        // that.
                        req.resultHandle?.Invoke(socket.ReceiveFrameString());
                    }                   
                }
            });
        }

        public void SendString(string cmd, Action<string> handle = null)
        {
            // A no-op callback means every queued request carries one.
            if (handle == null)
                handle = new Action<string>(s => { });
            lock (request)
                request.Push(new Request_s2c() { request = cmd, resultHandle = handle });
        }
    }

    /// <summary>
    /// A request of SZMQ_S2C and the callback that gets its reply
    /// </summary>
    public class Request_s2c
    {
        public string request;
        public Action<string> resultHandle;
    }
}
