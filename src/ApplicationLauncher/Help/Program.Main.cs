namespace ApplicationLauncher.Help
{
    /// <summary>
    /// The helper thread: opens the channels that the 3D program talks to.
    /// </summary>
    public static partial class Program
    {
        public static void Main()
        {
            C2S = new SZMQ_C2S();
            C2S.StartServer();
            S2C = new SZMQ_S2C();
            S2C.StartClient();
            // Blocks until the 3D program connects to the pipe.
            Server = new SNPS_Server("vision_3d_s2c");
            SNPS_Client client = new SNPS_Client("vision_3d_c2s");
            client.OnRevCmd = Server.HandleCmd;
            Server.StartServer();
            client.StartClient();
        }
    }
}
