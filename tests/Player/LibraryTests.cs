using System;
using System.IO;
using System.Linq;
using RALMEFEN;
using RALMEFEN.Tabs;
using Sample_BASS;
using Xunit;

namespace Tests.Player
{
    [Collection("PlayerState")]
    public class LibraryTests
    {
        public LibraryTests()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Constants.HistoryFile));
        }

        [Fact]
        public void History_SavedAsMainWindowDoes_LoadsBack()
        {
            History history = History.Instance;
            history.HistoryData.Clear();
            history.AddToHistory(2, "Intro", "C# 4", "3", new DateTime(2024, 5, 1));
            Serializator.Serialize(Constants.HistoryFile, history.HistoryData);
            history.HistoryData.Clear();

            history.LoadHistory();

            History.HistoryObject h = Assert.Single(history.HistoryData);
            Assert.Equal(new object[] { "Intro", "C# 4", "3", 2, new DateTime(2024, 5, 1) }, new object[] { h.Name, h.Note, h.Channel, h.SelectedOption, h.DT });

            // The text form, four lines a cue, keeps the date and loads into the History tab.
            Directory.CreateDirectory("Scripts");
            Filesystem.WriteDataHistory("tests-history", history.HistoryData);
            history.HistoryData.Clear();
            Filesystem.LoadDataHistory("tests-history");
            h = Assert.Single(history.HistoryData);
            Assert.Equal(new object[] { "Intro", "C# 4", 2, new DateTime(2024, 5, 1) }, new object[] { h.Name, h.Note, h.SelectedOption, h.DT });
        }

        [Fact]
        public void Notes_GroupInEitherLanguage_SavedLoadedAndDeletedWithEntry()
        {
            NotesCollection notes = NotesCollection.Instance;
            notes.CollectionNoteData.Clear();
            notes.AddToNoteToCollection("4", "C#", "3", "C", "Opening", "Сцены");
            notes.AddToNoteToCollection("2", "D", "1", "C", "Hit", "FLASH");
            notes.AddToNoteToCollection("5", "E", "0", "C", "Lamp", "Включения");
            notes.AddToNoteToCollection("6", "F", "0", "C", "Fader", "FADERS");
            Assert.Equal(new[] { "Opening" }, notes.CollectionCueData.Select(n => n.NoteDescription));
            Assert.Equal(new[] { "Hit" }, notes.CollectionFlashData.Select(n => n.NoteDescription));
            Assert.Equal(new[] { "Lamp", "Fader" }, notes.CollectionEnableData.Select(n => n.NoteDescription));

            notes.SaveNotesCollection();
            notes.CollectionNoteData.Clear();
            Assert.Empty(notes.CollectionCueData);
            notes.NoteCollectionLoad();

            Assert.Equal(4, notes.CollectionNoteData.Count);
            NotesCollection.NotesCollectionObject cue = Assert.Single(notes.CollectionCueData);
            Assert.Equal(new object[] { "C#", "4", 3 }, new object[] { cue.Name, cue.Note, cue.Channel });
            Assert.Single(notes.CollectionFlashData);
            // A deletion in the Notes window (RemoveAt on the dictionary) leaves the group too.
            notes.CollectionNoteData.RemoveAt(0);
            Assert.Empty(notes.CollectionCueData);
            Assert.Single(notes.CollectionFlashData);
        }

        [Fact]
        public void OscPorts_SavedAsSettingsDoes_LoadedAndOfferedToHistory()
        {
            OSCcollection osc = OSCcollection.Instance;
            osc.initPort();
            History.Instance.HistoryData.Clear();
            History.Instance.AddToHistory(1, "Cue", "C 4", "0", DateTime.Today);
            osc.AddPort("Resolume", "127.0.0.1", 7000);
            Serializator.Serialize(Constants.oscports, osc.PortsOSC);
            osc.initPort();

            osc.LoadOSCPorts();
            History.UpdateHistoryOptions();

            OSCcollection.OscPort port = Assert.Single(osc.PortsOSC);
            Assert.Equal(new object[] { "Resolume", "127.0.0.1", 7000 }, new object[] { port.PortName, port.address, port.Port });
            Assert.Contains(History.Instance.HistoryData[0].Options, s => s.selectId == 5 && s.TeamName == "Resolume");
            osc.initPort();
        }

        [Fact]
        public void OscCommand_AddedToLibrary_IsSavedAndLoaded()
        {
            OSCcollection osc = OSCcollection.Instance;
            osc.initPort();
            osc.AddPort("Lights", "127.0.0.1", 9001);
            osc.OSCcollectionData.Clear();
            osc.AddToOSCToCollection("Strobe", System.Drawing.Color.Red, 1, 0, 0.75, 0.25, "/strobe", "flash", "Кью", "float", 1);
            osc.OSCcollectionData.Clear();

            osc.OSCCollectionLoad();

            OSCcollection.OSCcollectionDataObject o = Assert.Single(osc.OSCcollectionData);
            Assert.Equal(new object[] { "Strobe", "/strobe", 0.75, 0.25, "float", "flash" }, new object[] { o.Name, o.OSC, o.Data1, o.Data2, o.TypeData, o.NoteDescription });
            // The toggles send to Options[SelectedOption].TeamName.
            Assert.Equal("Lights", o.Options[o.SelectedOption].TeamName);
            osc.initPort();
        }
    }
}
