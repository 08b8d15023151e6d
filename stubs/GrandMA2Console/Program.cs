// Stand-in for a grandMA2 console host: runs ConsoleServer until Enter. Args: [port] [login] [password].
using System;

namespace GrandMA2Console
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 30000;
            using (ConsoleServer server = new ConsoleServer(port, args.Length > 1 ? args[1] : "", args.Length > 2 ? args[2] : ""))
            {
                Console.WriteLine("grandMA2 stand-in on 127.0.0.1:" + server.Port + ", Enter ends.");
                Console.ReadLine();
            }
        }
    }
}
