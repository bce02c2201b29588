/*
 * Appends each received message as a line to the given file, then returns false so the server
 * still offers the message to the next handler.
 */
namespace ApplicationLauncher
{
    public class CmdH_LogWriter : IStringHandler
    {
        string fileName;
        public CmdH_LogWriter(string fileName)
        {
            this.fileName = fileName;
        }

        public bool HandleString(string txt)
        {
            System.IO.File.AppendAllLines(fileName, new string[] { txt });
            return false;
        }
    }
}
