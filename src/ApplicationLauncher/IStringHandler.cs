namespace ApplicationLauncher
{
    /// <summary>
    /// A handler of the lines that the pipe server receives; true stops the handlers after it.
    /// </summary>
    public interface IStringHandler
    {
        bool HandleString(string txt);
    }

    /// <summary>
    /// A handler of the message-queue requests; true sends result as the reply.
    /// </summary>
    public interface IStringHandlerMQ
    {
        bool Handle(string msg, out string result);
    }
}
