using System.Text;

namespace CalraRio.Serialize
{
    /// <summary>
    /// 命令行参数
    /// </summary>
    public static class Arguments
    {
        /// <summary>
        /// Joins the arguments into one command line that Windows splits back into the same list.
        /// </summary>
        public static string PackArguments(string[] args)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var arg in args)
            {
                if (sb.Length > 0)
                    sb.Append(' ');
                if (arg.Length > 0 && arg.IndexOfAny(new char[] { ' ', '\t', '"' }) < 0)
                {
                    sb.Append(arg);
                    continue;
                }
                sb.Append('"');
                int slashes = 0;
                foreach (var c in arg)
                {
                    if (c == '\\')
                    {
                        slashes++;
                        continue;
                    }
                    // Backslashes before a quote are doubled and the quote is escaped; others stay.
                    sb.Append('\\', c == '"' ? slashes * 2 + 1 : slashes);
                    sb.Append(c);
                    slashes = 0;
                }
                // Backslashes before the closing quote are doubled too.
                sb.Append('\\', slashes * 2);
                sb.Append('"');
            }
            return sb.ToString();
        }
    }
}
