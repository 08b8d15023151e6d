/*
 * A WinForms user control that searches a fixture library folder under the common application data
 * path for fixtures whose DMX-512 channel layout matches a per-channel function filter. The
 * channel count sizes the grid, and each row's combo cell names the channel ID wanted at that
 * offset, or ANY_OPTION. The Search button starts a BackgroundWorker that turns the grid into a
 * query list and walks manufacturer folders, then fixture folders. Each fixture's XML, optionally
 * transformed per personality mode through XSLT, is tested, and matches go into the shared results
 * list. When the worker completes, the results are shown, and selecting one reloads that fixture
 * and mode to list its channels.
 */
using JaldeTia.Controls;
using JaldeTia.Controls.Buttons;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;

public partial class FormFixtureFinder : UserControl
{
    #region Fields
    /// <summary>
    /// Sentinel shown in empty channel cells and placed in the query; SingleFixtureResult treats a
    /// query entry equal to it as matching any channel ID at that offset.
    /// </summary>
    private const string ANY_OPTION = "--ANY--";
    /// <summary>
    /// Replaced at the start of every search on the worker thread and read on the UI thread in
    /// RunWorkerCompleted; each entry holds the manufacturer folder, the fixture folder name and
    /// the personality mode name, or null when the fixture has no Personalities.xml.
    /// </summary>
    List<FixtureInfo> results;
    #endregion
    #region CstrsAndDstrs
    public FormFixtureFinder()
    {
        InitializeComponent();

        // With this NullValue, a cell the user never set still formats as ANY_OPTION, which is the
        // text DoWork reads into the query.
        this.dataGridView1.Columns[1].DefaultCellStyle.NullValue = ANY_OPTION;
        this.optionButton1.Text = "Search";
        // Both flags are required: without them ReportProgress and CancelAsync throw
        // InvalidOperationException.
        this.backgroundWorker1.WorkerReportsProgress = true;
        this.backgroundWorker1.WorkerSupportsCancellation = true;
    }
    #endregion
    #region EventHandlers
    private void numberUpDown1_ValueChanged(object sender, EventArgs e)
    {
        if(this.numberUpDown1.Value < 0)
        {
            this.numberUpDown1.Value = 0;
        }
        // Changing RowCount adds or removes rows at the end; added rows raise RowsAdded, which
        // numbers them, so going from 3 to 5 adds rows numbered 4 and 5.
        this.dataGridView1.RowCount = this.numberUpDown1.Value;
    }

    private void dataGridView1_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
    {
        // Every row is renumbered as index + 1, not only the new ones; an existing channel choice
        // is kept by the null-coalescing assignment.
        foreach (DataGridViewRow row in this.dataGridView1.Rows)
        {
            row.Cells[0].Value = row.Index + 1;
            // Mono formats a null combo cell as "", not as NullValue, so new rows start at ANY_OPTION.
            row.Cells[1].Value = row.Cells[1].Value ?? ANY_OPTION;
        }
    }
    #endregion
    #region Other Methods
    /// <summary>
    /// Starts a fresh results list and resolves the library root; a missing root returns false,
    /// which DoWork reports as a cancelled run.
    /// </summary>
    private bool RecurseDirectory(BackgroundWorker worker, List<string> query)
    {
        results = new List<FixtureInfo>();
        string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        rootPath = Path.Combine(rootPath, "Martin Professional\\FixtureLibrary\\");

        if (Directory.Exists(rootPath) == false)
        {
            System.Windows.Forms.MessageBox.Show("Fixtures library folder not found", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return false;
        }

        return RecurseDirectory(worker, rootPath, query);
    }
    /// <summary>
    /// Treats each direct subfolder as a manufacturer and each folder inside it as one fixture
    /// handed to ReadSingleFixture; returns false only when cancellation is requested.
    /// </summary>
    private bool RecurseDirectory(BackgroundWorker worker, string rootPath, List<string> query)
    {
        var directories = Directory.GetDirectories(rootPath);
        for (int i = 0; i < directories.Length; i++)
        {
            string directory = directories[i];
            // Cancellation is checked once per manufacturer, so a cancel takes effect after the
            // current manufacturer's fixtures finish.
            if (worker.CancellationPending)
            {
                return false;
            }
            var folderName = Path.GetFileName(directory);
            // Progress is by manufacturer index: with 4 folders it reports 0, 25, 50 and 75, and
            // completion sets the bar to 100; the folder name becomes the UserState shown in the
            // label.
            worker.ReportProgress(i * 100 / (directories.Length), folderName);
            // A folder or file that cannot be read is printed and skipped, and the walk goes on.
            try
            {
                var childDirs = Directory.GetDirectories(directory);
                foreach (var child in childDirs)
                {
                    try
                    {
                        this.ReadSingleFixture(child, query, folderName);
                    }
                    catch (Exception excpt)
                    {
                        Console.WriteLine(excpt.Message);
                    }
                }
            }
            catch (Exception excpt)
            {
                Console.WriteLine(excpt.Message);
            }
        }
        return true;
    }

    /// <summary>
    /// With Personalities.xml, every descendant of a Category element is a mode and is tested
    /// separately, adding one result per matching mode; without it the base &lt;folder&gt;.xml is
    /// tested once with a null variation. Load, parse or transform failures skip only the affected
    /// mode or fixture.
    /// </summary>
    private void ReadSingleFixture(string rootFolder, List<string> query, string manufacturer)
    {
        string personalitiesPath = Path.Combine(rootFolder, "Personalities.xml");
        bool hasPersonalities = File.Exists(personalitiesPath);

        string folderName = Path.GetFileName(rootFolder);

        if (hasPersonalities)
        {
            XDocument personalities = XDocument.Load(personalitiesPath);
            foreach (var element in personalities.Descendants())
            {
                string name = element.Name.LocalName;
                if (name.Equals("Category"))
                {
                    // Descendants covers nested elements too; an element without a name attribute
                    // throws on its Value, and the empty catch skips it.
                    foreach (var p in element.Descendants())
                    {
                        try
                        {
                            // Reloaded per mode so each transform starts from the untransformed
                            // base document rather than the previous mode's output.
                            XDocument xDocument = XDocument.Load(Path.Combine(rootFolder, $"{folderName}.xml"));
                            string xslt = p.Value;
                            string modeName = p.Attribute("name").Value;
                            // Empty element text means the mode uses the base document unchanged;
                            // otherwise the text is a stylesheet path relative to the fixture
                            // folder.
                            if (!string.IsNullOrEmpty(xslt))
                            {
                                XDocument transform = new XDocument();
                                using (XmlWriter writer = transform.CreateWriter())
                                using (XmlReader stylesheet = XmlReader.Create(Path.Combine(rootFolder, xslt)))
                                {
                                    XslCompiledTransform trans = new XslCompiledTransform();
                                    trans.Load(stylesheet);
                                    // The using blocks close the writer before the transformed
                                    // document replaces xDocument, so the match test sees the
                                    // transformed content.
                                    trans.Transform(xDocument.CreateReader(), writer);
                                }

                                xDocument = transform;
                            }

                            if (this.SingleFixtureResult(xDocument, query))
                            {
                                results.Add(new FixtureInfo { folder = manufacturer, fileName = folderName, variation = modeName });
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }
        else
        {
            try
            {
                var xDocument = XDocument.Load(Path.Combine(rootFolder, $"{folderName}.xml"));
                if (this.SingleFixtureResult(xDocument, query))
                {
                    results.Add(new FixtureInfo { folder = manufacturer, fileName = folderName, variation = null });
                }
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Scans Channel elements under Protocol elements named DMX-512, ignoring channels lacking
    /// offset or ID, and uses the zero-based offset to index the query. Any offset at or beyond
    /// query.Count, or any non-ANY entry differing from the ID, fails at once. Finally the highest
    /// offset + 1 must equal query.Count: query [Pan, ANY, Tilt] matches channels at 0 Pan, 1
    /// anything and 2 Tilt, but offsets 0 and 1 alone give 2 and fail. An empty query matches only
    /// fixtures with no such channels.
    /// </summary>
    private bool SingleFixtureResult(XDocument xDocument, List<string> query)
    {
        int channelsNum = 0;
        foreach (var element in xDocument.Descendants("Protocol"))
        {
            if (element.Name.LocalName.Equals("Protocol"))
            {
                if (element.Attribute("name") != null && element.Attribute("name").Value.Equals("DMX-512"))
                {
                    foreach (var channel in element.Descendants())
                    {
                        if (channel.Name.LocalName.Equals("Channel"))
                        {
                            if (channel.Attribute("offset") != null && channel.Attribute("ID") != null)
                            {
                                // A non-numeric offset throws here and a negative one throws at
                                // the query indexer; either way the caller's catch skips that
                                // fixture or mode.
                                int offset = Int32.Parse(channel.Attribute("offset").Value);
                                string ID = channel.Attribute("ID").Value;

                                if ((offset + 1) > channelsNum)
                                {
                                    channelsNum = offset + 1;
                                }

                                if ((offset + 1) > query.Count)
                                {
                                    // Found a channel that is above the number of desired channels
                                    return false;
                                }
                                else if (!query[offset].Equals(ANY_OPTION))
                                {
                                    if (!query[offset].Equals(ID))
                                    {
                                        // Found a channel that doesn't match the desired channel characteristics
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        if (channelsNum == query.Count)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Collects "offset+1. ID" strings keyed by offset, so offset 0 with ID Pan shows as "1. Pan",
    /// and appends them to the channel list in offset order. A duplicate offset makes
    /// SortedList.Add throw before anything is added to the list.
    /// </summary>
    private void ReadVariationChannelTypes(XDocument xDocument)
    {
        SortedList<int, string> sortedResult = new SortedList<int, string>();
        foreach (var element in xDocument.Descendants("Protocol"))
        {
            if (element.Name.LocalName.Equals("Protocol"))
            {
                if (element.Attribute("name") != null && element.Attribute("name").Value.Equals("DMX-512"))
                {
                    foreach (var channel in element.Descendants())
                    {
                        if (channel.Name.LocalName.Equals("Channel"))
                        {
                            if (channel.Attribute("offset") != null && channel.Attribute("ID") != null)
                            {
                                int offset = Int32.Parse(channel.Attribute("offset").Value);
                                string ID = channel.Attribute("ID").Value;
                                sortedResult.Add(offset, (offset + 1).ToString() + ". " + ID);
                            }
                        }
                    }
                }
            }
        }
        foreach (var kvp in sortedResult.OrderBy(x => x.Key))
        {
            this.listBox2.Items.Add(kvp.Value);
        }
    }
    #endregion

    /// <summary>
    /// Toggles between starting and cancelling; EndEdit commits the cell being edited so DoWork
    /// reads the value the user just picked.
    /// </summary>
    private void optionButton1_Click(object sender, EventArgs e)
    {
        try
        {
            if (!this.backgroundWorker1.IsBusy)
            {
                this.dataGridView1.EndEdit();
                this.dataGridView1.Update();
                this.dataGridView1.Refresh();
                this.listBox1.Items.Clear();
                this.listBox2.Items.Clear();
                this.numberUpDown1.Enabled = false;
                this.dataGridView1.Enabled = false;
                // The button label becomes Cancel while running and is restored in
                // RunWorkerCompleted.
                this.optionButton1.Text = "Cancel";
                this.backgroundWorker1.RunWorkerAsync();
            }
            else
            {
                this.backgroundWorker1.CancelAsync();
            }
        }
        catch
        {
            return;
        }
    }

    private void optionButton1_Load(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Runs on the worker thread: builds one query entry per grid row in row order from each
    /// channel cell's formatted text, using ANY_OPTION when reading a cell throws.
    /// </summary>
    private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
    {
        // Get the BackgroundWorker that raised this event.
        System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
        try
        {
            List<string> query = new List<string>();

            foreach (DataGridViewRow row in this.dataGridView1.Rows)
            {
                try
                {
                    query.Add(row.Cells[1].FormattedValue.ToString());
                }
                catch
                {
                    query.Add(ANY_OPTION);
                }
            }

            if (!RecurseDirectory(worker, query))
            {
                // Setting Cancel makes RunWorkerCompleted show Canceled! both for a user cancel
                // and for a missing library folder.
                e.Cancel = true;
            }
        }
        catch
        {
            // Exceptions caught here do not reach RunWorkerCompleted as e.Error.
            System.Windows.Forms.MessageBox.Show("An error occurred");
        }

    }

    private void backgroundWorker1_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // Runs on the UI thread; UserState is the manufacturer folder name passed to
        // ReportProgress.
        this.resultLabel.Text = "[" + e.ProgressPercentage.ToString() + "%] Searching " + e.UserState.ToString();
        this.progressBar1.Value = e.ProgressPercentage;
    }

    /// <summary>
    /// The label is chosen by Cancelled, then Error, then success, but results are listed in every
    /// case, so a cancelled search still shows the matches found before it stopped.
    /// </summary>
    private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (e.Cancelled)
        {
            this.resultLabel.Text = "Canceled!";
        }
        else if (e.Error != null)
        {
            this.resultLabel.Text = "Error: " + e.Error.Message;
        }
        else
        {
            this.resultLabel.Text = "Done! Found " + results.Count.ToString() + " fixtures.";
            this.progressBar1.Value = 100;
        }

        foreach (var result in results)
        {
            // The FixtureInfo objects themselves are stored so the selection and copy handlers can
            // cast SelectedItem back.
            this.listBox1.Items.Add(result);
        }

        this.numberUpDown1.Enabled = true;
        this.dataGridView1.Enabled = true;
        this.optionButton1.Text = "Search";
    }

    private void FormFixtureFinder_Load(object sender, EventArgs e)
    {
        // EditOnEnter lets a channel combo open on the first click instead of requiring a separate
        // edit step.
        this.dataGridView1.EditMode = DataGridViewEditMode.EditOnEnter;
        this.btn_copyName.Text = "Copy Selected Fixture Name";
    }

    /// <summary>
    /// Rebuilds the fixture folder path as root, manufacturer, then fixture name, and lists the
    /// selected mode's channels; SelectedItem is null when the list has been cleared.
    /// </summary>
    private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
    {
        this.btn_copyName.Text = "Copy Selected Fixture Name";
        try
        {
            this.listBox2.Items.Clear();
            FixtureInfo selectedFix = (FixtureInfo)this.listBox1.SelectedItem;
            if (selectedFix != null)
            {
                string rootPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                rootPath = Path.Combine(rootPath, "Martin Professional\\FixtureLibrary\\", selectedFix.folder, selectedFix.fileName);
                this.ReadVariationChannels(rootPath, selectedFix.variation);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Mirrors ReadSingleFixture but only processes modes whose name equals variation, so a null
    /// variation matches no mode; if several modes share that name, each appends its channels to
    /// the list in turn.
    /// </summary>
    private void ReadVariationChannels(string rootFolder, string variation)
    {
        string personalitiesPath = Path.Combine(rootFolder, "Personalities.xml");
        bool hasPersonalities = File.Exists(personalitiesPath);

        string folderName = Path.GetFileName(rootFolder);

        if (hasPersonalities)
        {
            XDocument personalities = XDocument.Load(personalitiesPath);
            foreach (var element in personalities.Descendants())
            {
                string name = element.Name.LocalName;
                if (name.Equals("Category"))
                {
                    foreach (var p in element.Descendants())
                    {
                        try
                        {
                            XDocument xDocument = XDocument.Load(Path.Combine(rootFolder, $"{folderName}.xml"));
                            string xslt = p.Value;
                            string modeName = p.Attribute("name").Value;
                            if (modeName == variation)
                            {
                                if (!string.IsNullOrEmpty(xslt))
                                {
                                    XDocument transform = new XDocument();
                                    using (XmlWriter writer = transform.CreateWriter())
                                    using (XmlReader stylesheet = XmlReader.Create(Path.Combine(rootFolder, xslt)))
                                    {
                                        XslCompiledTransform trans = new XslCompiledTransform();
                                        trans.Load(stylesheet);
                                        trans.Transform(xDocument.CreateReader(), writer);
                                    }

                                    xDocument = transform;
                                }

                                this.ReadVariationChannelTypes(xDocument);
                            }
                        }
                        catch
                        {

                        }
                    }
                }
            }
        }
        else
        {
            try
            {
                var xDocument = XDocument.Load(Path.Combine(rootFolder, $"{folderName}.xml"));
                this.ReadVariationChannelTypes(xDocument);
            }
            catch
            {
            }
        }
    }

    private void btn_copyName_Click(object sender, EventArgs e)
    {
        try
        {
            FixtureInfo selectedFix = (FixtureInfo)this.listBox1.SelectedItem;
            if (selectedFix != null)
            {
                // The fixture folder name is copied, which is also the base name of its XML file.
                Clipboard.SetText(selectedFix.fileName);
                this.btn_copyName.Text = "Copied!";
            }
        }
        catch
        {

        }
    }

    #region Component Designer generated code
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.DataGridView dataGridView1;
    private JaldeTia.Controls.NumberUpDown numberUpDown1;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label label2;
    private JaldeTia.Controls.Buttons.OptionButton optionButton1;
    private System.Windows.Forms.ProgressBar progressBar1;
    private System.Windows.Forms.ListBox listBox1;
    private System.Windows.Forms.Label resultLabel;
    private System.ComponentModel.BackgroundWorker backgroundWorker1;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ListBox listBox2;
    private System.Windows.Forms.DataGridViewTextBoxColumn Number;
    /// <summary>
    /// Combo entries are compared to channel ID attributes by exact string equality, so only IDs
    /// spelled identically can match.
    /// </summary>
    private System.Windows.Forms.DataGridViewComboBoxColumn Channel;
    private JaldeTia.Controls.Buttons.OptionButton btn_copyName;

    /// <summary>
    /// Disposes the designer's component container before the base control cleans up.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates, lays out and styles the controls and wires every event handler used above,
    /// including RowsAdded, ValueChanged and the three BackgroundWorker events.
    /// </summary>
    private void InitializeComponent()
    {
        System.Windows.Forms.DataGridViewCellStyle channelCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
        this.dataGridView1 = new System.Windows.Forms.DataGridView();
        this.Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.Channel = new System.Windows.Forms.DataGridViewComboBoxColumn();
        this.numberUpDown1 = new JaldeTia.Controls.NumberUpDown();
        this.label1 = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.optionButton1 = new JaldeTia.Controls.Buttons.OptionButton();
        this.progressBar1 = new System.Windows.Forms.ProgressBar();
        this.listBox1 = new System.Windows.Forms.ListBox();
        this.resultLabel = new System.Windows.Forms.Label();
        this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
        this.label3 = new System.Windows.Forms.Label();
        this.listBox2 = new System.Windows.Forms.ListBox();
        this.btn_copyName = new JaldeTia.Controls.Buttons.OptionButton();
        ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
        this.SuspendLayout();
        // 
        // dataGridView1
        // 
        this.dataGridView1.AllowUserToAddRows = false;
        this.dataGridView1.AllowUserToDeleteRows = false;
        this.dataGridView1.AllowUserToResizeRows = false;
        this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.Number,
        this.Channel});
        this.dataGridView1.Location = new System.Drawing.Point(3, 112);
        this.dataGridView1.Name = "dataGridView1";
        this.dataGridView1.RowHeadersVisible = false;
        this.dataGridView1.RowTemplate.DefaultCellStyle.BackColor = System.Drawing.Color.Black;
        this.dataGridView1.RowTemplate.DefaultCellStyle.ForeColor = System.Drawing.Color.White;
        this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionBackColor = System.Drawing.Color.Gray;
        this.dataGridView1.RowTemplate.DefaultCellStyle.SelectionForeColor = System.Drawing.Color.White;
        this.dataGridView1.Size = new System.Drawing.Size(180, 246);
        this.dataGridView1.TabIndex = 0;
        this.dataGridView1.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridView1_RowsAdded);
        // 
        // Number
        // 
        this.Number.HeaderText = "#";
        this.Number.Name = "Number";
        this.Number.ReadOnly = true;
        this.Number.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.Number.Width = 40;
        // 
        // Channel
        // 
        channelCellStyle.BackColor = System.Drawing.Color.Black;
        channelCellStyle.ForeColor = System.Drawing.Color.White;
        channelCellStyle.SelectionBackColor = System.Drawing.Color.Gray;
        channelCellStyle.SelectionForeColor = System.Drawing.Color.White;
        this.Channel.DefaultCellStyle = channelCellStyle;
        this.Channel.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
        this.Channel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.Channel.HeaderText = "Channel";
        this.Channel.Items.AddRange(new object[] {
        ANY_OPTION,
        "Intensity",
        "Strobe",
        "Shutter",
        "Pan",
        "Tilt",
        "Pan Fine",
        "Tilt Fine",
        "PT Speed",
        "Color",
        "Red",
        "Green",
        "Blue",
        "White",
        "Amber",
        "UV",
        "Cyan",
        "Magenta",
        "Yellow",
        "CTC",
        "CTO",
        "Gobo",
        "Prism",
        "Zoom",
        "Focus",
        "Frost",
        "Iris",
        "Macro",
        "Chase",
        "FX",
        "Ctrl"});
        this.Channel.Name = "Channel";
        this.Channel.Resizable = System.Windows.Forms.DataGridViewTriState.False;
        this.Channel.Width = 120;
        // 
        // numberUpDown1
        // 
        this.numberUpDown1.BackColor = System.Drawing.Color.Black;
        this.numberUpDown1.ForeColor = System.Drawing.Color.White;
        this.numberUpDown1.Location = new System.Drawing.Point(3, 46);
        this.numberUpDown1.Margin = new System.Windows.Forms.Padding(0);
        this.numberUpDown1.Name = "numberUpDown1";
        this.numberUpDown1.Size = new System.Drawing.Size(180, 32);
        this.numberUpDown1.TabIndex = 1;
        this.numberUpDown1.Value = 0;
        this.numberUpDown1.ValueChanged += new System.EventHandler(this.numberUpDown1_ValueChanged);
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(3, 24);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(150, 13);
        this.label1.TabIndex = 2;
        this.label1.Text = "1. Number of DMX channels";
        // 
        // label2
        // 
        this.label2.AutoSize = true;
        this.label2.Location = new System.Drawing.Point(3, 96);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(178, 13);
        this.label2.TabIndex = 3;
        this.label2.Text = "2. Filter each channel by function";
        // 
        // optionButton1
        // 
        this.optionButton1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.optionButton1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.optionButton1.ForeColor = System.Drawing.Color.White;
        this.optionButton1.Location = new System.Drawing.Point(3, 365);
        this.optionButton1.Margin = new System.Windows.Forms.Padding(0);
        this.optionButton1.Name = "optionButton1";
        this.optionButton1.Padding = new System.Windows.Forms.Padding(1);
        this.optionButton1.Size = new System.Drawing.Size(180, 32);
        this.optionButton1.TabIndex = 4;
        this.optionButton1.Load += new System.EventHandler(this.optionButton1_Load);
        this.optionButton1.Click += new System.EventHandler(this.optionButton1_Click);
        // 
        // progressBar1
        // 
        this.progressBar1.Location = new System.Drawing.Point(189, 46);
        this.progressBar1.Name = "progressBar1";
        this.progressBar1.Size = new System.Drawing.Size(408, 23);
        this.progressBar1.TabIndex = 5;
        // 
        // listBox1
        // 
        this.listBox1.BackColor = System.Drawing.Color.Black;
        this.listBox1.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.listBox1.ForeColor = System.Drawing.Color.Gray;
        this.listBox1.FormattingEnabled = true;
        this.listBox1.Location = new System.Drawing.Point(189, 85);
        this.listBox1.Name = "listBox1";
        this.listBox1.Size = new System.Drawing.Size(294, 273);
        this.listBox1.TabIndex = 6;
        this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
        // 
        // resultLabel
        // 
        this.resultLabel.AutoSize = true;
        this.resultLabel.Location = new System.Drawing.Point(186, 24);
        this.resultLabel.Name = "resultLabel";
        this.resultLabel.Size = new System.Drawing.Size(0, 13);
        this.resultLabel.TabIndex = 7;
        // 
        // backgroundWorker1
        // 
        this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
        this.backgroundWorker1.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.backgroundWorker1_ProgressChanged);
        this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
        // 
        // label3
        // 
        this.label3.AutoSize = true;
        this.label3.Location = new System.Drawing.Point(3, 0);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(536, 13);
        this.label3.TabIndex = 8;
        this.label3.Text = "This tool will help you find fixtures in the M-Series library that have the channels matching your search.";
        // 
        // listBox2
        // 
        this.listBox2.BackColor = System.Drawing.Color.Black;
        this.listBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
        this.listBox2.ForeColor = System.Drawing.Color.Gray;
        this.listBox2.FormattingEnabled = true;
        this.listBox2.Location = new System.Drawing.Point(489, 85);
        this.listBox2.Name = "listBox2";
        this.listBox2.Size = new System.Drawing.Size(108, 273);
        this.listBox2.TabIndex = 9;
        // 
        // btn_copyName
        // 
        this.btn_copyName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(20)))), ((int)(((byte)(20)))), ((int)(((byte)(20)))));
        this.btn_copyName.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.btn_copyName.ForeColor = System.Drawing.Color.White;
        this.btn_copyName.Location = new System.Drawing.Point(189, 365);
        this.btn_copyName.Margin = new System.Windows.Forms.Padding(0);
        this.btn_copyName.Name = "btn_copyName";
        this.btn_copyName.Padding = new System.Windows.Forms.Padding(1);
        this.btn_copyName.Size = new System.Drawing.Size(200, 32);
        this.btn_copyName.TabIndex = 10;
        this.btn_copyName.Click += new System.EventHandler(this.btn_copyName_Click);
        // 
        // FormFixtureFinder
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.btn_copyName);
        this.Controls.Add(this.listBox2);
        this.Controls.Add(this.label3);
        this.Controls.Add(this.resultLabel);
        this.Controls.Add(this.listBox1);
        this.Controls.Add(this.progressBar1);
        this.Controls.Add(this.optionButton1);
        this.Controls.Add(this.label2);
        this.Controls.Add(this.dataGridView1);
        this.Controls.Add(this.label1);
        this.Controls.Add(this.numberUpDown1);
        this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.ForeColor = System.Drawing.Color.White;
        this.Name = "FormFixtureFinder";
        this.Size = new System.Drawing.Size(600, 400);
        this.Load += new System.EventHandler(this.FormFixtureFinder_Load);
        ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    #endregion
}
