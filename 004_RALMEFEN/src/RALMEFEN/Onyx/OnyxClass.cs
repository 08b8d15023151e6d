/*
 * Loads cue lists from an OnyConnector's data table into three shared OnyxCollection lists, sorted
 * by display mode, and forwards playback commands to that connector. The constructor and InitOnyx
 * both clear the lists before a new connector is made and its rows are read again. InitOnyx also
 * disposes the previous connector when it implements IDisposable. The connector field is static,
 * so every instance and the static command methods share whichever connector was made last, and a
 * command sent before any connector exists throws NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net.Sockets;
using RALMEFEN.Scheduler;
using RALMEFEN.Tabs;
using RALMEFEN.CmdClient;
using OnyWrapper;
using System.Runtime.Remoting;
using AutoUpdaterDotNET;

namespace RALMEFEN.Onyx
{
    public class OnyxClass
    {
        //Onyx Variables
        public MpcConnector mpcInstance;
        public static OnyConnector onyCon;
        public ShowPlayerSettings settings;

        bool onystart = false;
        public OnyxClass(MpcConnector mpcConnector, OnyConnector mpc, ShowPlayerSettings playerSettings)
        {
            mpcInstance = new MpcConnector();

            onyCon = new OnyConnector();
            onystart = true;
            ResetCollection();
            CollectionData();
        }
        public void InitOnyx()
        {
            ResetCollection();
            if (onyCon != null)
            {
                // Casting through object lets the as-check compile whether or not OnyConnector
                // declares IDisposable; a connector without it gives null here and is not
                // disposed.
                IDisposable disposable = (object)onyCon as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
                onyCon = null;
            }

            onyCon = new OnyConnector();
            onystart = true;
            CollectionData();

        }

        /// <summary>
        /// Clearing before CollectionData keeps rows from an earlier load from being added a second
        /// time.
        /// </summary>
        public void ResetCollection()
        {
            OnyxCollection.Instance.OnyxCUECollectionData.Clear();
            OnyxCollection.Instance.OnyxCHASECollectionData.Clear();
            OnyxCollection.Instance.OnyxTIMECODECollectionData.Clear();
        }

        public void CollectionData()
        {

            // Each row builds both a cue object and a chase object with the same values, but at
            // most one of them is added to a list.
            foreach(DataRow dr in onyCon.dataTable_0.Rows)
            {
                OnyxCollection.OnyxCUECollectionObject cue = new OnyxCollection.OnyxCUECollectionObject();
                cue.Name = dr["CueListName"].ToString();
                cue.CueListID = Convert.ToInt32(dr["CueListId"]);
                // Integer division truncates, so a stored 30000 becomes 3 and 35000 also becomes
                // 3.
                cue.VisCueListId = Convert.ToInt32(dr["VisCueListId"]) / 10000;
                cue.DispMode = Convert.ToInt32(dr["DisplayMode"]);
                cue.PriorityLevel = Convert.ToInt32(dr["PriorityLevel"]);
                cue.Tracking = Convert.ToBoolean(dr["Tracking"]);
                cue.OverRideCueList = Convert.ToBoolean(dr["OverRideCueList"]);
                // The selectId values match the cmd codes SendMSG takes, so a chosen option can be
                // passed straight through; "Release" (4) maps to StopCue.
                cue.Options = new List<OnyxCollection.select>
                {
                    new OnyxCollection.select { TeamName = "TOGGLE", selectId = 1 },
                    new OnyxCollection.select { TeamName = "GO", selectId = 2 },
                    new OnyxCollection.select{ TeamName = "Pause", selectId = 3 },
                    new OnyxCollection.select{ TeamName = "Release", selectId = 4 },
                    new OnyxCollection.select{ TeamName = "Back", selectId = 5 }
                };
                // Starting at 1 selects the TOGGLE entry.
                cue.SelectedOption = 1;

                OnyxCollection.OnyxCHASECollectionObject chase = new OnyxCollection.OnyxCHASECollectionObject();
                chase.Name = dr["CueListName"].ToString();
                chase.CueListID = Convert.ToInt32(dr["CueListId"]);
                chase.VisCueListId = Convert.ToInt32(dr["VisCueListId"]) / 10000;
                chase.DispMode = Convert.ToInt32(dr["DisplayMode"]);
                chase.PriorityLevel = Convert.ToInt32(dr["PriorityLevel"]);
                chase.Tracking = Convert.ToBoolean(dr["Tracking"]);
                chase.OverRideCueList = Convert.ToBoolean(dr["OverRideCueList"]);
                chase.Options = new List<OnyxCollection.select>
                {
                    new OnyxCollection.select { TeamName = "TOGGLE", selectId = 1 },
                    new OnyxCollection.select { TeamName = "GO", selectId = 2 },
                    new OnyxCollection.select{ TeamName = "Pause", selectId = 3 },
                    new OnyxCollection.select{ TeamName = "Release", selectId = 4 },
                    new OnyxCollection.select{ TeamName = "Back", selectId = 5 }
                };
                chase.SelectedOption = 1;


                // Mode 1 goes to the cue list, 2 to the chase list and 4 to the timecode list,
                // which takes the cue object; rows with any other mode are dropped.
                if (cue.DispMode == 1)
                    OnyxCollection.Instance.OnyxCUECollectionData.Add(cue);
                else if (cue.DispMode == 2)
                    OnyxCollection.Instance.OnyxCHASECollectionData.Add(chase);
                else if (cue.DispMode == 4)
                    OnyxCollection.Instance.OnyxTIMECODECollectionData.Add(cue);
            }

        }

        public static void GoCue(int cue)
        {
            onyCon.PlayCueListID(cue);
        }

        public static void StopCue(int cue)
        {
            onyCon.StopCueListID(cue);
        }

        public static void PauseCue(int cue)
        {
            onyCon.PauseCueListID(cue);
        }

        public static void BackCue(int cue)
        {
            onyCon.BackCueListID(cue);
        }

        public static void ToggleCueList(int cue)
        {
            onyCon.ToggCueListID(cue);
        }

        /// <summary>
        /// Codes 1 to 5 follow the Options list order; any other value sends nothing.
        /// </summary>
        public static void SendMSG(int cue, int cmd)
        {
            if (cmd == 1)
                ToggleCueList(cue);
            else if (cmd == 2)
                GoCue(cue);
            else if (cmd == 3)
                PauseCue(cue);
            else if (cmd == 4)
                StopCue(cue);
            else if (cmd == 5)
                BackCue(cue);
        }
    }
}
