/*
 * Owns the writing end of a named pipe and an ordered list of message handlers. Strings queued
 * through SendString are written to the client by a polling loop on a pool thread. Because they
 * sit on a stack, the newest queued string is sent first. HandleCmd offers a command to the log
 * writer and then to the page handler, stopping at the first that returns true.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading.Tasks;

namespace ApplicationLauncher
{
    public class SNPS_Server : IServiceServer
    {

        List<IStringHandler> handlers;
        NamedPipeServerStream server;
        Stack<string> cmdStack;

        //服务端
        public SNPS_Server(string pipeName)
        {
            cmdStack = new Stack<string>();
            server = new NamedPipeServerStream(pipeName, PipeDirection.Out);
            // The constructor blocks until a client connects.
            server.WaitForConnection();//等待客户端的连接
            handlers = new List<IStringHandler>();
            // The log file is named after the pipe, e.g. pipe "abc" logs to "abc.log".
            handlers.Add(new CmdH_LogWriter(pipeName + ".log"));
            handlers.Add(new CmdH_AppRunPage());
        }

        /// <summary>
        /// A null command is ignored; an exception from a handler is not caught here.
        /// </summary>
        public void HandleCmd(string cmd)
        {
            if (cmd == null)
                return;
            for (int i = 0; i < handlers.Count; i++)
            {
                // The log writer always returns false, so every command is logged before the page
                // handler sees it.
                if (handlers[i].HandleString(cmd))
                    break;
            }
        }

        public void SendString(string info)
        {
            // Push and Pop share the stack's lock because SendString may run on any thread.
            lock (cmdStack)
                cmdStack.Push(info);
        }

        public void StartServer()
        {
            Task.Run(() =>
            {
                using (StreamWriter sw = new StreamWriter(server))
                {
                    // AutoFlush sends each line as soon as it is written.
                    sw.AutoFlush = true;
                    while (true)
                    {
                        if (cmdStack.Count>0)
                        {
                            // Only this loop pops, so the stack is still not empty here.
                            string info;
                            lock (cmdStack)
                                info = cmdStack.Pop();
                            sw.WriteLine(info);//向Client 端发送消息
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(20);
                        }                        
                    }
                }
            });
        }

        /// <summary>
        /// Lets a handler remove itself, e.g. after killsu.
        /// </summary>
        internal void Unreg(IStringHandler handle)
        {
            if (handlers.Contains(handle))
                handlers.Remove(handle);
        }
    }
}
