using NetMQ;
using NetMQ.Sockets;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ApplicationLauncher.Tests
{
    // No test sends log_01 to a handler: in a test process its splash thread would end the process.
    public class ChannelTests
    {
        [Fact]
        public void PageHandlerRefusesMalformedMessagesAndAllAfterKillsu()
        {
            CmdMQ_AppRunPage page = new CmdMQ_AppRunPage();
            string result;
            Assert.False(page.Handle("hello", out result));
            Assert.False(page.Handle("", out result));
            Assert.False(page.Handle("killsu|a|b", out result));
            Assert.True(page.Handle("killsu|x", out result));
            Assert.Equal("", result);
            Assert.False(page.Handle("killsu|x", out result));
        }

        [Fact]
        public async Task PipeServerLogsEveryLineBeforeThePageHandlerAndSendsLines()
        {
            File.Delete("test_s2c.log");
            using (NamedPipeClientStream peer = new NamedPipeClientStream(".", "test_s2c", PipeDirection.In))
            {
                Task connect = Task.Run(() => peer.Connect(10000));
                SNPS_Server server = new SNPS_Server("test_s2c");
                await connect;
                Help.Program.Server = server;

                server.HandleCmd("killsu|x");
                server.HandleCmd(null);
                server.Unreg(new CmdH_LogWriter("other.log"));
                server.HandleCmd("hello");
                Assert.Equal(new[] { "killsu|x", "hello" }, File.ReadAllLines("test_s2c.log"));

                server.StartServer();
                server.SendString("ping");
                Assert.Equal("ping", new StreamReader(peer).ReadLine());
            }
        }

        [Fact]
        public void S2CHandsThePeersReplyToTheCallback()
        {
            using (ResponseSocket peer = new ResponseSocket("@tcp://localhost:5773"))
            {
                SZMQ_S2C s2c = new SZMQ_S2C();
                s2c.StartClient();
                string reply = null;
                ManualResetEventSlim replied = new ManualResetEventSlim();
                s2c.SendString("ping", s =>
                {
                    reply = s;
                    replied.Set();
                });
                string request;
                Assert.True(peer.TryReceiveFrameString(TimeSpan.FromSeconds(10), out request));
                Assert.Equal("ping", request);
                peer.SendFrame("pong");
                Assert.True(replied.Wait(10000));
                Assert.Equal("pong", reply);
            }
        }
    }
}
