/*
 * Exercises the launcher's channel classes directly: the page handler's parsing, the pipe server's
 * logging, handler order and queued sends, the pipe client's stop when its peer closes, and the
 * request socket's reply callbacks. Each test plays the far end itself with a real pipe or socket,
 * opening it before the class under test needs it.
 */
using NetMQ;
using NetMQ.Sockets;
using System;
using System.Collections.Concurrent;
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
        // Runs send on two threads that start together.
        static void FromTwoThreads(Action send)
        {
            // Both runs block at the barrier until the other arrives, so their sends interleave;
            // Parallel.Invoke returns once both have finished.
            Barrier start = new Barrier(2);
            Action run = () => { start.SignalAndWait(); send(); };
            Parallel.Invoke(run, run);
        }

        [Fact]
        public void PageHandlerRefusesMalformedMessagesAndAllAfterKillsu()
        {
            CmdMQ_AppRunPage page = new CmdMQ_AppRunPage();
            string result;
            Assert.False(page.Handle("hello", out result));
            Assert.False(page.Handle("", out result));
            // A killsu with more than one field after the name is refused like any unknown text.
            Assert.False(page.Handle("killsu|a|b", out result));
            Assert.True(page.Handle("killsu|x", out result));
            Assert.Equal("", result);
            // Once a killsu has been accepted, the same message is refused.
            Assert.False(page.Handle("killsu|x", out result));
        }

        [Fact]
        public async Task PipeServerLogsEveryLineBeforeThePageHandlerAndSendsLines()
        {
            // Removing the old log means ReadAllLines below sees only this test's lines.
            File.Delete("test_s2c.log");
            using (NamedPipeClientStream peer = new NamedPipeClientStream(".", "test_s2c", PipeDirection.In))
            {
                // The server's constructor waits for a client, so the connect must already be
                // running on another task or the test would hang.
                Task connect = Task.Run(() => peer.Connect(10000));
                SNPS_Server server = new SNPS_Server("test_s2c");
                await connect;
                // Program.Unreg goes through Program.Server, so a handler that unregisters itself
                // reaches this server.
                Help.Program.Server = server;

                server.HandleCmd("killsu|x");
                server.HandleCmd(null);
                server.Unreg(new CmdH_LogWriter("other.log"));
                server.HandleCmd("hello");
                // Both lines are logged even though killsu is accepted, so the log writer runs
                // ahead of the page handler. The null produced no line, and unregistering a writer
                // that was never added changed nothing.
                Assert.Equal(new[] { "killsu|x", "hello" }, File.ReadAllLines("test_s2c.log"));

                server.SendString("ping");
                // Lines queued from several threads at once all go out, the newest first.
                FromTwoThreads(() => { for (int i = 0; i < 100000; i++) server.SendString("x"); });
                // Everything queued before StartServer is held and written once it starts: 2 ×
                // 100000 x lines, then ping.
                server.StartServer();
                StreamReader reader = new StreamReader(peer);
                for (int i = 0; i < 200000; i++)
                    Assert.Equal("x", reader.ReadLine());
                Assert.Equal("ping", reader.ReadLine());
            }
        }

        [Fact]
        public async Task PipeClientStopsWhenThePipeCloses()
        {
            ConcurrentQueue<string> received = new ConcurrentQueue<string>();
            using (NamedPipeServerStream peer = new NamedPipeServerStream("test_c2s", PipeDirection.Out))
            {
                // The client's constructor waits for the pipe connection, so it runs on a task
                // while the peer accepts it.
                Task<SNPS_Client> connect = Task.Run(() => new SNPS_Client("test_c2s"));
                peer.WaitForConnection();
                SNPS_Client client = await connect;
                client.OnRevCmd = received.Enqueue;
                client.StartClient();
                StreamWriter writer = new StreamWriter(peer);
                writer.WriteLine("a");
                // Flush pushes the buffered line out before disposing the peer closes the pipe.
                writer.Flush();
            }
            Thread.Sleep(200);
            // Exactly one entry means closing the pipe ended the client without calling the
            // callback again.
            Assert.Equal(new[] { "a" }, received);
        }

        [Fact]
        public void S2CHandsThePeersReplyToTheCallback()
        {
            using (ResponseSocket peer = new ResponseSocket("@tcp://localhost:5773"))
            {
                SZMQ_S2C s2c = new SZMQ_S2C();
                // Requests queued from several threads at once are all sent and answered.
                int answered = 0;
                // 2 × 4000 = 8000 requests are queued before StartClient.
                FromTwoThreads(() => { for (int i = 0; i < 4000; i++) s2c.SendString("x", s => Interlocked.Increment(ref answered)); });
                s2c.StartClient();
                string request;
                // The peer echoes each request, stopping after 8000 or after two seconds of
                // silence.
                for (int i = 0; i < 8000 && peer.TryReceiveFrameString(TimeSpan.FromSeconds(2), out request); i++)
                    peer.SendFrame(request);
                string reply = null;
                ManualResetEventSlim replied = new ManualResetEventSlim();
                s2c.SendString("ping", s =>
                {
                    reply = s;
                    replied.Set();
                });
                Assert.True(peer.TryReceiveFrameString(TimeSpan.FromSeconds(10), out request));
                Assert.Equal("ping", request);
                peer.SendFrame("pong");
                Assert.True(replied.Wait(10000));
                Assert.Equal("pong", reply);
                // A request socket sends a request only after the previous reply has come back, so
                // once ping is answered every earlier reply has arrived.
                Assert.Equal(8000, answered);
            }
        }
    }
}
