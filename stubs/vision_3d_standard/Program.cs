// Stand-in for the 3D program vision_3d_standard, which is not part of this project. It prints the
// arguments it was started with, sends each line of its input to the launcher as a request on
// port 5774 and on the pipe vision_3d_c2s, prints what comes back and exits at the end of its input.
using NetMQ;
using NetMQ.Sockets;
using System;
using System.IO;
using System.IO.Pipes;
using System.Threading.Tasks;

namespace vision_3d_standard
{
    public static class Program
    {
        static void Main(string[] args)
        {
            foreach (var arg in args)
                Console.WriteLine("arg: [" + arg + "]");
            using (var socket = new RequestSocket(">tcp://localhost:5774"))
            using (var s2c = new NamedPipeClientStream(".", "vision_3d_s2c", PipeDirection.In))
            using (var c2s = new NamedPipeServerStream("vision_3d_c2s", PipeDirection.Out))
            {
                s2c.Connect();
                c2s.WaitForConnection();
                StreamWriter writer = new StreamWriter(c2s);
                writer.AutoFlush = true;
                Task.Run(() =>
                {
                    StreamReader reader = new StreamReader(s2c);
                    string got;
                    while ((got = reader.ReadLine()) != null)
                        Console.WriteLine("pipe: " + got);
                });
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    socket.SendFrame(line);
                    Console.WriteLine("[" + line + "] -> [" + socket.ReceiveFrameString() + "]");
                    writer.WriteLine(line);
                }
            }
        }
    }
}
