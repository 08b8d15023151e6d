using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using GrandMA2Console;
using OnyWrapper;
using RALMEFEN.Core;
using RALMEFEN.Onyx;
using RALMEFEN.Properties;
using RALMEFEN.Tabs;
using Sample_BASS;
using Xunit;

namespace Tests.Player
{
    [Collection("PlayerState")]
    public class ConsoleTests
    {
        static void Point(int port, string login, string password)
        {
            Settings.Default.GMA2IP = "127.0.0.1";
            Settings.Default.GMA2Port = port;
            Settings.Default.GMA2Login = login;
            Settings.Default.GMA2Password = password;
        }

        [Fact]
        public void GrandMA2Init_ReadsExecutors_AndGOExecutorFiresOne()
        {
            using (ConsoleServer console = new ConsoleServer(0, "tech", "pw"))
            {
                Point(console.Port, "tech", "pw");
                GrandMA2.GrandMA2Init();
                Assert.Equal(new[] { "1.1 Intro 1", "1.2 Verse 2", "1.3 Chorus 3" },
                    GrandMA2.client.Executors.Select(e => e.No + " " + e.Name + " " + e.Sequence));
                Assert.Equal("Go", GrandMA2.client.Executors[0].Options[GrandMA2.client.Executors[0].SelectedOption].TeamName);

                GrandMA2.GOExecutor("1.2");
                Assert.Equal("Go Executor 1.2", console.Received.Last());
                GrandMA2.client.Disconnect();
            }
        }

        [Fact]
        public void GrandMA2Init_RefusedLoginOrNoConsole_LeavesNoExecutors()
        {
            using (ConsoleServer console = new ConsoleServer(0, "tech", "pw"))
            {
                Point(console.Port, "tech", "wrong");
                GrandMA2.GrandMA2Init();
                Assert.Empty(GrandMA2.client.Executors);
                Assert.DoesNotContain("List Executor", console.Received);
                GrandMA2.client.Disconnect();
            }
            // Nothing listens on the port any more: init reports it instead of throwing.
            string log = EngineTests.Capture(GrandMA2.GrandMA2Init);
            Assert.Contains("grandMA2:", log);
            Assert.Contains("not connected", EngineTests.Capture(() => GrandMA2.GOExecutor("1.1")));
        }

        [Fact]
        public void OnyxClass_SortsCueListsByDisplayMode()
        {
            // Each plugin toggle builds another OnyxClass.
            new OnyxClass(new MpcConnector(), null, new ShowPlayerSettings());
            new OnyxClass(new MpcConnector(), null, new ShowPlayerSettings());
            OnyxCollection c = OnyxCollection.Instance;
            Assert.Equal(new[] { "Opening", "Blackout" }, c.OnyxCUECollectionData.Select(o => o.Name));
            Assert.Equal(new[] { "Strobe chase" }, c.OnyxCHASECollectionData.Select(o => o.Name));
            Assert.Equal(new[] { "Song timecode" }, c.OnyxTIMECODECollectionData.Select(o => o.Name));
            Assert.Equal(3, c.OnyxCHASECollectionData[0].VisCueListId);
            Assert.Equal(2, c.OnyxCUECollectionData[1].CueListID);
        }

        [Fact]
        public void SendMSG_MapsEachActionToItsConnectorCall()
        {
            new OnyxClass(new MpcConnector(), null, new ShowPlayerSettings());
            string log = EngineTests.Capture(() => { for (int cmd = 1; cmd <= 6; cmd++) OnyxClass.SendMSG(7, cmd); });
            Assert.Equal(new[] { "Toggle", "Go", "Pause", "Release", "Back" },
                log.Split(new[] { Environment.NewLine }, StringSplitOptions.None)
                   .Where(l => l.StartsWith("Onyx: ")).Select(l => l.Replace("Onyx: ", "").Replace(" CueList 7", "")));
        }

        [Fact]
        public void Playback_FiresOnyxAndGrandMA2CuesItPasses()
        {
            // One second of 8 kHz 8-bit mono silence.
            string wav = Path.Combine(Path.GetTempPath(), "tests-cues.wav");
            using (BinaryWriter w = new BinaryWriter(File.Create(wav)))
            {
                w.Write(Encoding.ASCII.GetBytes("RIFF")); w.Write(36 + 8000); w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8);
                w.Write(Encoding.ASCII.GetBytes("data")); w.Write(8000); w.Write(new byte[8000]);
            }
            using (ConsoleServer console = new ConsoleServer(0, "", ""))
            {
                Point(console.Port, "", "");
                GrandMA2.GrandMA2Init();
                new OnyxClass(new MpcConnector(), null, new ShowPlayerSettings());
                BassEngine engine = BassEngine.Instance;
                engine.OpenFile(wav);
                BassEngine.pointData.Clear();
                // As MainWindow adds them: Onyx cue list 4 with action 2 (Go), then executor 1.3.
                engine.ChannelPosition = 0.1;
                engine.AddPoint("4", "Song timecode", 4, 2, "4", 2, 4, "Song timecode");
                engine.ChannelPosition = 0.2;
                engine.AddPoint("1.3", "Chorus", 0d, 0d, "5", 0, 5, "Chorus 3 COMMAND:Go");
                engine.ChannelPosition = 0;
                // Each cue fires on its own timer tick, so the Onyx line may come after the grandMA2 Go.
                StringWriter sw = new StringWriter();
                TextWriter captured = TextWriter.Synchronized(sw), old = Console.Out;
                Console.SetOut(captured);
                string log = "";
                try
                {
                    engine.Play();
                    for (int i = 0; i < 100 && !(console.Received.Contains("Go Executor 1.3") && log.Contains("Onyx: Go CueList 4")); i++)
                    {
                        Thread.Sleep(30);
                        lock (captured) log = sw.ToString();
                    }
                    engine.Stop();
                }
                finally { Console.SetOut(old); }
                BassEngine.pointData.Clear();
                GrandMA2.client.Disconnect();
                Assert.Contains("Onyx: Go CueList 4", log);
                Assert.Contains("Go Executor 1.3", console.Received);
            }
        }
    }
}
