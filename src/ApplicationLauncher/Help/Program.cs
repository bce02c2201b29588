namespace ApplicationLauncher.Help
{
    /// <summary>
    /// Holds the helper thread's running servers, so that a handler can unregister itself.
    /// </summary>
    public static partial class Program
    {
        internal static SZMQ_C2S C2S;
        internal static SZMQ_S2C S2C;
        internal static SNPS_Server Server;

        internal static void Unreg(IStringHandler handle)
        {
            Server?.Unreg(handle);
        }

        internal static void Unreg(IStringHandlerMQ handle)
        {
            C2S?.Unreg(handle);
        }
    }
}
