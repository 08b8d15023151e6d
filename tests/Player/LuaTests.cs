using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using radio42.Multimedia.Midi;
using RALMEFEN.LuaEngine;
using RALMEFEN.Properties;
using WindowsFormsApplication1.cs;
using Xunit;

namespace Tests.Player
{
    [Collection("PlayerState")]
    public class LuaTests : IDisposable
    {
        private readonly UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private int Port => ((IPEndPoint)listener.Client.LocalEndPoint).Port;

        public LuaTests()
        {
            listener.Client.ReceiveTimeout = 5000;
            Settings.Default.OSCAddress = "127.0.0.1";
            Settings.Default.ResolumeAddress = "127.0.0.1";
            Settings.Default.ResolumePort = Port;
        }

        public void Dispose() => listener.Close();

        /// <summary>
        /// Next OSC message as "address value".
        /// </summary>
        private string Receive()
        {
            IPEndPoint from = null;
            byte[] data = listener.Receive(ref from);
            int pos = 0;
            string address = ReadString(data, ref pos);
            string tags = ReadString(data, ref pos);
            byte[] arg = data.Skip(pos).Take(4).Reverse().ToArray();
            return address + " " + (tags == ",i" ? BitConverter.ToInt32(arg, 0).ToString() : BitConverter.ToSingle(arg, 0).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private static string ReadString(byte[] data, ref int pos)
        {
            int end = Array.IndexOf(data, (byte)0, pos);
            string s = Encoding.UTF8.GetString(data, pos, end - pos);
            pos = (end / 4 + 1) * 4;
            return s;
        }

        [Fact]
        public async Task MidiNoteOnOff_ReachMidiOutWithNoteNumber()
        {
            BassMidiPlayer._outDevice = new MidiOutputDevice(0);
            BassMidiPlayer._outDevice.Open();
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            TextWriter captured = TextWriter.Synchronized(output);
            Console.SetOut(captured);
            try
            {
                await new LUAEngine().LuaCmd("MidiSendNoteOn(1, \"C# 4\") MidiSendNoteOff(1, \"C# 4\")");
                // The Note Off goes out on a thread of its own.
                for (int i = 0; i < 50; i++)
                {
                    lock (captured) if (output.ToString().Contains("NoteOff channel")) break;
                    await Task.Delay(100);
                }
            }
            finally
            {
                Console.SetOut(console);
                BassMidiPlayer._outDevice.Close();
            }
            Assert.Contains("NoteOn channel=1 data1=49 data2=65", output.ToString());
            Assert.Contains("NoteOff channel=1 data1=49", output.ToString());
        }

        [Fact]
        public async Task OscMessage_ReachesOscAddressWithIntArgument_CyrillicIntact()
        {
            await new LUAEngine().LuaCmd($"OSCMessage(\"test\", 42, {Port}) OSCMessage(\"/сцена/1\", 1, {Port})");
            Assert.Equal("/test 42", Receive());
            Assert.Equal("/сцена/1 1", Receive());
        }

        [Fact]
        public async Task ExecFile_RunsScriptFromScriptsFolder()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ShowTimePlayer", "Lua", "Scripts");
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "tests-exec.lua"), $"OSCMessage(\"/file\", 7, {Port})");
            await new LUAEngine().LuaCmd("ExecFile(\"tests-exec.lua\")");
            Assert.Equal("/file 7", Receive());

            // An error in the file is raised in the script that runs it.
            File.WriteAllText(Path.Combine(dir, "tests-bad.lua"), "error(\"bad\")");
            await new LUAEngine().LuaCmd($"local ok = pcall(ExecFile, \"tests-bad.lua\") OSCMessage(\"/ok\", ok and 1 or 0, {Port})");
            Assert.Equal("/ok 0", Receive());

            // A missing file is reported as ExecLuaFile reports it, and the report is not run as Lua.
            string output = EngineTests.Capture(() => new LUAEngine().LuaCmd("ExecFile(\"missing.lua\")").ContinueWith(t => { }).Wait());
            Assert.Contains("Error: File not found: ", output);
            Assert.DoesNotContain("[string", output);
        }

        [Fact]
        public async Task WrongArguments_RaiseLuaError()
        {
            await new LUAEngine().LuaCmd($"local ok = pcall(MidiSendNoteOn, 1) OSCMessage(\"/ok\", ok and 1 or 0, {Port})");
            Assert.Equal("/ok 0", Receive());

            // An error that the script does not catch is reported as a Lua error.
            string output = EngineTests.Capture(() => new LUAEngine().LuaCmd("MidiSendNoteOn(1)").ContinueWith(t => { }).Wait());
            Assert.Contains("LUA Error: Ожидается", output);
        }

        [Fact]
        public async Task Resolume_SetLayerOpacity_SendsAddressAndFloat()
        {
            await new LUAEngine().LuaCmd("SetLayerOpacity(2, 0.5)");
            Assert.Equal("/composition/layers/2/video/opacity 0.5", Receive());
        }

        [Fact]
        public async Task Resolume_RunMasterOpacity_SendsSteppedValuesFromStartToEnd()
        {
            await new LUAEngine().LuaCmd("SetAnimationSteps(4) RunMasterOpacity(\"Linear\", \"Once\", 0.0, 1.0, 0.2, 1)");
            Assert.Equal(new[] { "0", "0.25", "0.5", "0.75", "1" }, Enumerable.Range(0, 5).Select(i => Receive().Split(' ')[1]));
        }
    }
}
