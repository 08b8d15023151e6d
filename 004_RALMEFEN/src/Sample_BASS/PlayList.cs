using System;
using System.Collections.Generic;
using Sample_BASS;

/// <summary>
/// The legacy playlist: the file list, its entries and the MTC sub-frame counter. It shares the
/// list, counter and file name rule of ShowFilesystem.
/// </summary>
public static class PlayList
{
    public static List<string> files = ShowFilesystem.files;

    public static List<PlayListObject> PlayListData = new List<PlayListObject>();

    [Serializable]
    public class PlayListObject : ShowFilesystem.ShowListObject
    {
    }

    public static int counter
    {
        get { return ShowFilesystem.counter; }
        set { ShowFilesystem.counter = value; }
    }

    public static string GetFileName(string file)
    {
        return ShowFilesystem.GetFileName(file);
    }

    /// <summary>
    /// Saves the entries to playlist.dat in the working directory, beside playlist.txt.
    /// </summary>
    public static void SavePlayList()
    {
        Serializator.Serialize("playlist.dat", PlayListData);
    }
}
