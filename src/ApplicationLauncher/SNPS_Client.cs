/*
 * Connects as a read-only client to a named pipe on the local machine. After StartClient, it reads
 * the pipe line by line on a pool thread and hands each line to the callback set through OnRevCmd.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace ApplicationLauncher
{
    /// <summary>
    /// Name pipes client
    /// </summary>
    public class SNPS_Client:IServiceClient
    {
        Action<string> OnRevClient;
        /// <summary>
        /// Write-only; it can be set before or after StartClient, and lines read while it is null
        /// are dropped.
        /// </summary>
        public Action<string> OnRevCmd { set => OnRevClient=value; }

        public NamedPipeClientStream client;

        //客户端
        public SNPS_Client(string pipeName)
        {
            client = new NamedPipeClientStream(".", pipeName, PipeDirection.In);
            // Connect blocks the constructor until a server with this pipe name accepts.
            client.Connect();//连接到管道服务器
        }

        /// <summary>
        /// 监听Server推送消息
        /// </summary>
        public void StartClient()
        {
            Task.Run(() =>
            {
                // Disposing the reader also disposes the pipe stream, so the client cannot read
                // again once the loop ends.
                using (StreamReader reader = new StreamReader(client))
                {
                    while (true)
                    {
                        // ReadLine returns null once the pipe closes, which ends the loop.
                        var msg = reader.ReadLine();
                        if (msg == null)
                            break;
                        OnRevClient?.Invoke(msg);
                    }
                }
            });
        }
    }
}
