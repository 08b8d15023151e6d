// Stand-in for a grandMA2 console's telnet remote: listens on loopback, takes the login, lists a few executors and answers Go commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace GrandMA2Console
{
    public class ConsoleServer : IDisposable
    {
        public const string Prompt = "[Channel]>";

        private readonly TcpListener listener;
        private readonly string login;
        private readonly string password;
        private readonly List<TcpClient> clients = new List<TcpClient>();

        /// <summary>Executor number → (sequence, name).</summary>
        public Dictionary<string, string[]> Executors { get; } = new Dictionary<string, string[]>
        {
            { "1.1", new[] { "1", "Intro" } },
            { "1.2", new[] { "2", "Verse" } },
            { "1.3", new[] { "3", "Chorus" } }
        };

        /// <summary>Every command line received, in order.</summary>
        public ConcurrentQueue<string> Received { get; } = new ConcurrentQueue<string>();

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>Port 0 picks a free port.</summary>
        public ConsoleServer(int port, string login, string password)
        {
            this.login = login;
            this.password = password;
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        private void AcceptLoop()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (clients) clients.Add(client);
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                    writer.Write("Welcome to grandMA2 (stand-in)\r\n" + Prompt);
                    bool loggedIn = false;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        Received.Enqueue(line);
                        Console.WriteLine("< " + line);
                        writer.Write(Answer(line.Trim(), ref loggedIn) + "\r\n" + Prompt);
                    }
                }
            }
            catch (IOException) { }
            catch (ObjectDisposedException) { }
        }

        private string Answer(string cmd, ref bool loggedIn)
        {
            Match m = Regex.Match(cmd, "^Login \"(.*)\" \"(.*)\"$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                loggedIn = m.Groups[1].Value == login && m.Groups[2].Value == password;
                return loggedIn ? "Logged in as User '" + login + "'" : "Error: login failed";
            }
            if (!loggedIn)
                return "Error: please log in";
            if (Regex.IsMatch(cmd, "^List Exec(utor)?$", RegexOptions.IgnoreCase))
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string[]> e in Executors)
                    sb.Append("Exec " + e.Key + " Seq " + e.Value[0] + " \"" + e.Value[1] + "\"\r\n");
                return sb.ToString().TrimEnd();
            }
            m = Regex.Match(cmd, "^Go Exec(utor)? (\\S+)$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                string no = m.Groups[2].Value;
                if (!Executors.ContainsKey(no))
                    return "Error: no executor " + no;
                Console.WriteLine("Executor " + no + " \"" + Executors[no][1] + "\": Go");
                return "Executor " + no + " Go";
            }
            return "Error: unknown command";
        }

        public void Dispose()
        {
            listener.Stop();
            lock (clients)
                foreach (TcpClient c in clients) c.Close();
        }
    }
}
