/*
 * Contracts pairing a string-sending server with a client whose received commands go to a
 * callback.
 */
using System;

namespace ApplicationLauncher
{
    public interface IServiceServer
    {
        void HandleCmd(string cmd);
        void SendString(string info);
        void StartServer();
    }

    public interface IServiceClient
    {
        Action<string> OnRevCmd { set; }
        void StartClient();
    }
}
