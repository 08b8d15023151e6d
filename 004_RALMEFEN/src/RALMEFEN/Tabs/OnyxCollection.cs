using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Sample_BASS;

namespace RALMEFEN.Tabs
{
    /// <summary>
    /// The Onyx console's cue lists by display mode (filled by OnyxClass) and the favourites,
    /// which are kept on disk.
    /// </summary>
    public class OnyxCollection
    {
        private static OnyxCollection instance;
        public static OnyxCollection Instance
        {
            get { if (instance == null) instance = new OnyxCollection(); return instance; }
        }

        public ObservableCollection<OnyxCUECollectionObject> OnyxCUECollectionData { get; } = new ObservableCollection<OnyxCUECollectionObject>();
        public ObservableCollection<OnyxCHASECollectionObject> OnyxCHASECollectionData { get; } = new ObservableCollection<OnyxCHASECollectionObject>();
        public ObservableCollection<OnyxCUECollectionObject> OnyxTIMECODECollectionData { get; } = new ObservableCollection<OnyxCUECollectionObject>();
        public ObservableCollection<OnyxCUECollectionObject> OnyxFavorCollectionData { get; } = new ObservableCollection<OnyxCUECollectionObject>();

        [Serializable]
        public class select
        {
            public string TeamName { get; set; }
            public int selectId { get; set; }
        }

        [Serializable]
        public class OnyxCUECollectionObject
        {
            public string Name { get; set; }
            public int CueListID { get; set; }
            public int VisCueListId { get; set; }
            public int DispMode { get; set; }
            public int PriorityLevel { get; set; }
            public bool Tracking { get; set; }
            public bool OverRideCueList { get; set; }
            public List<select> Options { get; set; }
            /// <summary>1 TOGGLE, 2 GO, 3 Pause, 4 Release, 5 Back.</summary>
            public int SelectedOption { get; set; }
        }

        /// <summary>A chase cue list: the same members as a cue list.</summary>
        [Serializable]
        public class OnyxCHASECollectionObject : OnyxCUECollectionObject
        {
        }

        public void SaveOnyFavorCollection()
        {
            Serializator.Serialize(Constants.OnyxFavorFile, OnyxFavorCollectionData);
        }

        public void OnyFavorCollectionLoad()
        {
            if (Filesystem.Length(Constants.OnyxFavorFile) == 0) return;
            ObservableCollection<OnyxCUECollectionObject> data = Serializator.Deserialize<ObservableCollection<OnyxCUECollectionObject>>(Constants.OnyxFavorFile);
            OnyxFavorCollectionData.Clear();
            foreach (OnyxCUECollectionObject o in data)
                OnyxFavorCollectionData.Add(o);
        }
    }
}
