using System.Collections.Generic;
using WPFSoundVisualizationLib;

namespace GrandMA2TelnetLibrary
{
    /// <summary>
    /// One executor of the console, as "List Executor" lists it. No is the page.executor number
    /// ("1.1") that the Go command takes; SelectedOption indexes Options.
    /// </summary>
    public class ExecutorInfo
    {
        public string No { get; set; }
        public string Name { get; set; }
        public string Sequence { get; set; }
        public int SelectedOption { get; set; }
        public List<select> Options { get; set; }
    }
}
