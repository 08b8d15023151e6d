using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Sample_BASS;

namespace RALMEFEN.Tabs
{
    /// <summary>
    /// The MIDI note dictionary of the Notes window (all entries) and its groups shown in the main
    /// window: Cue, Flash and Enable (the "Faders" tab).
    /// </summary>
    public class NotesCollection
    {
        private static NotesCollection instance;
        public static NotesCollection Instance
        {
            get { if (instance == null) instance = new NotesCollection(); return instance; }
        }

        public ObservableCollection<NotesCollectionObject> CollectionNoteData { get; } = new ObservableCollection<NotesCollectionObject>();
        public ObservableCollection<NotesCollectionObject> CollectionCueData { get; } = new ObservableCollection<NotesCollectionObject>();
        public ObservableCollection<NotesCollectionObject> CollectionFlashData { get; } = new ObservableCollection<NotesCollectionObject>();
        public ObservableCollection<NotesCollectionObject> CollectionEnableData { get; } = new ObservableCollection<NotesCollectionObject>();

        [Serializable]
        public class NotesCollectionObject
        {
            /// <summary>Note letter, "C#".</summary>
            public string Name { get; set; }
            /// <summary>Octave, "4".</summary>
            public string Note { get; set; }
            public int Channel { get; set; }
            public string NoteDescription { get; set; }
        }

        public NotesCollection()
        {
            // An entry deleted from the dictionary leaves its group too.
            CollectionNoteData.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Reset)
                {
                    CollectionCueData.Clear();
                    CollectionFlashData.Clear();
                    CollectionEnableData.Clear();
                }
                else if (e.OldItems != null)
                {
                    foreach (NotesCollectionObject o in e.OldItems)
                    {
                        CollectionCueData.Remove(o);
                        CollectionFlashData.Remove(o);
                        CollectionEnableData.Remove(o);
                    }
                }
            };
        }

        /// <summary>
        /// Group names as the Notes window offers them, Russian or English.
        /// </summary>
        private ObservableCollection<NotesCollectionObject> GroupList(string group)
        {
            switch (group)
            {
                case "Сцены":
                case "CUE":
                    return CollectionCueData;
                case "Отбивки":
                case "FLASH":
                    return CollectionFlashData;
                case "Фейдера":
                case "FADERS":
                case "Включения":
                case "Enables":
                    return CollectionEnableData;
            }
            return null;
        }

        public void AddToNoteToCollection(string octave, string noteName, string channel, string noteName2, string label, string group)
        {
            NotesCollectionObject obj = new NotesCollectionObject { Name = noteName, Note = octave, Channel = Convert.ToInt32(channel), NoteDescription = label };
            CollectionNoteData.Add(obj);
            GroupList(group)?.Add(obj);
        }

        public void SaveNotesCollection()
        {
            // One graph, so the group lists keep pointing at the dictionary's entries after loading.
            Serializator.Serialize(Constants.NotesFile, new[] { CollectionNoteData, CollectionCueData, CollectionFlashData, CollectionEnableData });
        }

        public void NoteCollectionLoad()
        {
            if (Filesystem.Length(Constants.NotesFile) == 0) return;
            ObservableCollection<NotesCollectionObject>[] lists = Serializator.Deserialize<ObservableCollection<NotesCollectionObject>[]>(Constants.NotesFile);
            CollectionNoteData.Clear();
            ObservableCollection<NotesCollectionObject>[] own = { CollectionNoteData, CollectionCueData, CollectionFlashData, CollectionEnableData };
            for (int i = 0; i < own.Length; i++)
                foreach (NotesCollectionObject o in lists[i])
                    own[i].Add(o);
        }
    }
}
