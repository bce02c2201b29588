namespace ApplicationLauncher.Help2
{
    /// <summary>
    /// The helper thread: opens the channels that the 3D program talks to.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Help.Program.C2S = new SZMQ_C2S();
            Help.Program.C2S.StartServer();
            Help.Program.S2C = new SZMQ_S2C();
            Help.Program.S2C.StartClient();
            // Blocks until the 3D program connects to the pipe.
            Help.Program.Server = new SNPS_Server("vision_3d_s2c");
            SNPS_Client client = new SNPS_Client("vision_3d_c2s");
            client.OnRevCmd = Help.Program.Server.HandleCmd;
            Help.Program.Server.StartServer();
            client.StartClient();
        }
    }
}
