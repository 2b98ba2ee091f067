using System;

namespace Adviser.NetStd.Library.Core
{
    /// <summary>
    /// Write the library's messages to the console
    /// </summary>
    public static class Logger
    {
        public static void Log(string message)
        {
            Console.WriteLine(message);
        }

        public static void Log(Exception exception)
        {
            Console.WriteLine(exception?.ToString());
        }
    }
}
