using System;
using System.Net.Sockets;
using GrandMA2TelnetLibrary;

namespace RALMEFEN.Core
{
    /// <summary>
    /// The player's one grandMA2 connection. The client and its Executors collection are kept
    /// across GrandMA2Init calls, so lists bound to them stay bound after a reconnect.
    /// </summary>
    public static class GrandMA2
    {
        public static GrandMA2Client client = new GrandMA2Client();

        static GrandMA2()
        {
            client.OnResponseReceived += (s, e) => Console.WriteLine(e.Error ?? ("grandMA2: " + e.Response));
        }

        /// <summary>
        /// Connects to GMA2IP:GMA2Port, logs in with GMA2Login/GMA2Password and reads the
        /// executors. An unreachable console is reported on Console.
        /// </summary>
        public static void GrandMA2Init()
        {
            try
            {
                client.Connect(Properties.Settings.Default.GMA2IP, Properties.Settings.Default.GMA2Port);
                if (client.Login(Properties.Settings.Default.GMA2Login, Properties.Settings.Default.GMA2Password))
                    client.ReadExecutors();
            }
            catch (Exception ex) when (ex is SocketException || ex is System.IO.IOException)
            {
                client.Disconnect();
                Console.WriteLine("grandMA2: " + ex.Message);
            }
        }

        public static void GOExecutor(string no)
        {
            client.SendCommand("Go Executor " + no);
        }
    }
}
