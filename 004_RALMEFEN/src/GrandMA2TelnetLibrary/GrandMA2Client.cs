using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using WPFSoundVisualizationLib;

namespace GrandMA2TelnetLibrary
{
    /// <summary>
    /// Telnet remote of a grandMA2 console. Each command is one line; the console answers with
    /// text lines and then its prompt ("[Channel]>"), which ends the response.
    /// </summary>
    public class GrandMA2Client
    {
        private TcpClient tcp;
        private StreamReader reader;
        private StreamWriter writer;

        public event EventHandler<ResponseReceivedEventArgs> OnResponseReceived;

        public ObservableCollection<ExecutorInfo> Executors { get; } = new ObservableCollection<ExecutorInfo>();

        public bool IsConnected => tcp != null && tcp.Connected;

        /// <summary>
        /// Connects and reads the console's welcome up to the first prompt.
        /// </summary>
        public void Connect(string host, int port)
        {
            Disconnect();
            tcp = new TcpClient();
            IAsyncResult connecting = tcp.BeginConnect(host, port, null, null);
            if (!connecting.AsyncWaitHandle.WaitOne(3000))
            {
                Disconnect();
                throw new SocketException((int)SocketError.TimedOut);
            }
            tcp.EndConnect(connecting);
            tcp.ReceiveTimeout = 3000;
            NetworkStream stream = tcp.GetStream();
            reader = new StreamReader(stream, Encoding.ASCII);
            writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
            ReadResponse();
        }

        public bool Login(string user, string password)
        {
            string response = SendCommand("Login \"" + user + "\" \"" + password + "\"");
            return response != null && !response.StartsWith("Error");
        }

        /// <summary>
        /// Refills Executors from "List Executor"; each line reads: Exec 1.1 Seq 1 "Name".
        /// </summary>
        public void ReadExecutors()
        {
            Executors.Clear();
            string response = SendCommand("List Executor");
            if (response == null) return;
            foreach (Match m in Regex.Matches(response, "^Exec (\\S+) Seq (\\S+) \"(.*)\"\\r?$", RegexOptions.Multiline))
            {
                Executors.Add(new ExecutorInfo
                {
                    No = m.Groups[1].Value,
                    Sequence = m.Groups[2].Value,
                    Name = m.Groups[3].Value,
                    Options = new System.Collections.Generic.List<select> { new select { TeamName = "Go", selectId = 0 } },
                    SelectedOption = 0
                });
            }
        }

        /// <summary>
        /// Sends one command line and returns the console's answer (null when not connected or
        /// when the connection fails).
        /// </summary>
        public string SendCommand(string command)
        {
            if (!IsConnected)
            {
                OnResponseReceived?.Invoke(this, new ResponseReceivedEventArgs(null, false, "grandMA2: not connected"));
                return null;
            }
            try
            {
                writer.WriteLine(command);
                return ReadResponse();
            }
            catch (IOException ex)
            {
                // A lost or silent console closes the connection; the error goes out as a response.
                // Executors stay: this may run off the thread that shows them.
                Close();
                OnResponseReceived?.Invoke(this, new ResponseReceivedEventArgs(null, false, "grandMA2: " + ex.Message));
                return null;
            }
        }

        private string ReadResponse()
        {
            StringBuilder sb = new StringBuilder();
            bool complete = false;
            int c;
            while ((c = reader.Read()) != -1)
            {
                sb.Append((char)c);
                if (c == '>' && sb.Length > 1 && sb[sb.Length - 2] == ']')
                {
                    complete = true;
                    break;
                }
            }
            string text = sb.ToString();
            // The prompt is the last line; what comes before it is the answer.
            if (complete)
                text = text.Substring(0, text.LastIndexOf('\n') + 1);
            text = text.Trim();
            string error = null;
            foreach (string line in text.Split('\n'))
                if (line.StartsWith("Error")) { error = line.Trim(); break; }
            if (!complete && error == null)
                error = "grandMA2: connection closed";
            OnResponseReceived?.Invoke(this, new ResponseReceivedEventArgs(text, complete, error));
            return text;
        }

        /// <summary>
        /// Closes the connection; the executors of a closed connection are no longer listed.
        /// </summary>
        public void Disconnect()
        {
            Executors.Clear();
            Close();
        }

        private void Close()
        {
            if (tcp == null) return;
            tcp.Close();
            tcp = null;
            reader = null;
            writer = null;
        }
    }
}
