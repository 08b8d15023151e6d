using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SharpDX.DirectInput;
using JaldeTia.Settings.Devices;
using JaldeTia.Settings;

namespace JaldeTia.Settings
{
    public class FormGamepadDevices : UserControl
    {
        InputDevices inputDevices;

        private BindingList<JoystickDev> gamepadDevList;

        private System.ComponentModel.IContainer components = null;
        private JaldeTia.Controls.Buttons.ImageButton btn_del;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.ComboBox combo_in;
        private System.Windows.Forms.DataGridViewTextBoxColumn devUserNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn devInNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn devOutNameDataGridViewTextBoxColumn;
        private JaldeTia.Controls.Buttons.ImageButton btn_add;
        private JaldeTia.Controls.TSGrid tsGrid1;
        private JaldeTia.Controls.Buttons.ImageButton btn_save;
        private JaldeTia.Controls.Buttons.ImageButton btn_load;
        private JaldeTia.Controls.Buttons.ImageButton btn_functions;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;

        public FormGamepadDevices(InputDevices inDev)
        {
            inputDevices= inDev;
            InitializeComponent();
            
            gamepadDevList = inputDevices.gamepadDeviceList;
            tsGrid1.DataGridView.DataSource = gamepadDevList;

            //change column settings
            foreach (DataGridViewColumn column in tsGrid1.DataGridView.Columns)
            {
                if (column.Name != "friendlyName")
                    column.Visible = false;
            }
            this.Margin = new Padding(0);
        }

        private void FormGamepadDevices_Load(object sender, EventArgs e)
        {
            combo_in.Items.Add("None");
            foreach (JoystickHandle callingObj in JoystickHandle.JoystickHandleList)
            {
                combo_in.Items.Add(callingObj);
            }

            tsGrid1.DataGridView.SelectionChanged += Form_deviceRow_SelectionChanged;
            Form_deviceRow_SelectionChanged(null, null);


        }



        private void Form_deviceRow_SelectionChanged(object sender, EventArgs e)
        {
            
            

            if (tsGrid1.DataGridView.RowCount != 0 && tsGrid1.DataGridView.SelectedRows.Count == 1 && tsGrid1.DataGridView.SelectedRows[0].DataBoundItem != null)
            {
                textBox1.Enabled = true;
                combo_in.Enabled = true;

                JoystickDev txtSelectedDev = (JoystickDev)tsGrid1.DataGridView.SelectedRows[0].DataBoundItem;
                textBox1.Text = txtSelectedDev.friendlyName;
                ComboSelectDevice(txtSelectedDev.inputDeviceName);

            }
            else
            {
                textBox1.Text = "";
                textBox1.Enabled = false;
                textBox1.BackColor = Color.White;
                combo_in.SelectedIndex = 0;
                combo_in.Enabled = false;
            }
            
        }


        private void btn_add_Click(object sender, EventArgs e)
        {
            if (textBox1.BackColor == Color.Red)
                return;

            //get unique device name
            var prefix = "New";
            var count = 0;
            var modifiedName = prefix;
            while (IsDeviceNameDuplicate(null, modifiedName))
            {
                count += 1;
                modifiedName = prefix + count.ToString();
            }


            JoystickDev newDev = new JoystickDev(modifiedName);

            gamepadDevList.Add(newDev);
            tsGrid1.DataGridView.Refresh();
            tsGrid1.DataGridView.ClearSelection();
            tsGrid1.DataGridView.Rows[(tsGrid1.DataGridView.Rows.Count) - 1].Selected = true;
            Form_deviceRow_SelectionChanged(sender, e);
            
            textBox1.Focus();
        }

        void ComboSelectDevice(string name)
        {
            combo_in.SelectedIndexChanged -= combo_in_SelectedIndexChanged;
            if (string.IsNullOrEmpty(name))
            {
                combo_in.SelectedIndex = 0;
            }
            else
            {
                bool color = false;
                for (int i = 0; i < combo_in.Items.Count; i++)
                {
                    if (combo_in.Items[i].ToString().Equals(name))
                    {
                        combo_in.SelectedIndex = i;
                        color = true;
                        break;
                    }
                }
                if (!color)
                {
                    combo_in.SelectedIndex = 0;
                }
            }
            combo_in.SelectedIndexChanged += combo_in_SelectedIndexChanged;
        }
        
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            if (gamepadDevList.Count == 0)
            {
                textBox1.BackColor = Color.Black;
                return;
            }
            try
            {
                JoystickDev selectedDev = (JoystickDev)tsGrid1.DataGridView.SelectedRows[0].DataBoundItem;

                if (!string.IsNullOrEmpty(textBox1.Text) && !IsDeviceNameDuplicate(selectedDev,textBox1.Text))
                {
                    textBox1.BackColor = Color.Black;
                    selectedDev.friendlyName = textBox1.Text;
                    tsGrid1.DataGridView.Refresh();
                }
                else
                {
                    textBox1.BackColor = Color.Red;
                    textBox1.Focus();
                }
            }
            catch { }
           
        }

        bool IsDeviceNameDuplicate(JoystickDev joystickDev, string name)
        {
            foreach (DataGridViewRow dgRow in tsGrid1.DataGridView.Rows)
            {
                JoystickDev rowDev = (JoystickDev)dgRow.DataBoundItem;
                if (joystickDev==null && rowDev.friendlyName.Equals(name))
                {
                    return true;
                }
                else if (joystickDev!=null && rowDev!= joystickDev && rowDev.friendlyName.Equals(name))
                {
                    return true;
                }
            }
            return false;
        }


        private void textBox1_Leave(object sender, EventArgs e)
        {
            
            if (textBox1.BackColor == Color.Red && textBox1.CanFocus)
            {
                textBox1.Focus();
            }
        }

        private void textBox1_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = ((!char.IsLetterOrDigit(e.KeyChar) && e.KeyChar != 8 && e.KeyChar != 46));
        }

        private void combo_in_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (tsGrid1.DataGridView.SelectedRows.Count > 0)
                {
                    JoystickDev selectedDev = (JoystickDev)tsGrid1.DataGridView.SelectedRows[0].DataBoundItem;

                    //assign input device to dev
                    if (combo_in.SelectedIndex >= 0 && combo_in.SelectedIndex < combo_in.Items.Count)
                    {
                        selectedDev.inputDeviceName = combo_in.Items[combo_in.SelectedIndex].ToString().Replace("\0", "");
                        selectedDev.deviceGuid = (combo_in.Items[combo_in.SelectedIndex] as JoystickHandle)?.deviceGuid ?? Guid.Empty;
                    }

                    //populate new device controls
                    if (sender == combo_in)
                    {
                        JoystickHandle selectedHandle = JoystickHandle.JoystickHandleList.FirstOrDefault(joystickHandle => joystickHandle.deviceGuid == selectedDev.deviceGuid);
                    
                        selectedDev.controls.Clear();
                        foreach (DeviceObjectInstance deviceObject in selectedHandle.joystick.GetObjects())
                        {
                            try
                            {
                                
                                if ((deviceObject.ObjectId.Flags & DeviceObjectTypeFlags.Button) != 0 || (deviceObject.ObjectId.Flags & DeviceObjectTypeFlags.PushButton) != 0)
                                {
                                    JoystickDevControl callingObj = new JoystickDevControl(deviceObject);
                                    if (callingObj!=null)
                                    {
                                        selectedDev.controls.Add(callingObj);
                                    }
                                }
                            }
                            catch { }
                        }
                    }
                }
            }
            catch { }
        }

        private void btn_del_Click(object sender, EventArgs e)
        {
            try
            {
                int temp = tsGrid1.DataGridView.SelectedRows[0].Index;
                
                JoystickDev selectedDev = (JoystickDev)tsGrid1.DataGridView.SelectedRows[0].DataBoundItem;
                gamepadDevList.Remove(selectedDev);
                
                //select device near position in grid
                tsGrid1.DataGridView.Refresh();
                if (tsGrid1.DataGridView.Rows.Count > 0)
                {
                    if (temp < tsGrid1.DataGridView.RowCount)
                    {
                        tsGrid1.DataGridView.ClearSelection();
                        tsGrid1.DataGridView.Rows[temp].Selected = true;

                    }
                    else if (temp - 1 < tsGrid1.DataGridView.RowCount)
                    {
                        tsGrid1.DataGridView.ClearSelection();
                        tsGrid1.DataGridView.Rows[temp-1].Selected = true;
                    }

                    

                }

                
            }
            catch { }

            textBox1_TextChanged(sender, e);
        }

        private void btn_functions_Click(object sender, EventArgs e)
        {
            try
            {
                JoystickDev selectedDev = (JoystickDev)tsGrid1.DataGridView.SelectedRows[0].DataBoundItem;
            
                using (FormAssignFunctions fm = new FormAssignFunctions(selectedDev))
                {
                    fm.ShowDialog();
                }
                
            }
            catch { }
        }

        private void btn_save_Click(object sender, EventArgs e)
        {
            
                if(tsGrid1.DataGridView.SelectedRows.Count>0)
                {
                    JoystickDev callingObj = (JoystickDev)tsGrid1.DataGridView.SelectedRows[0].DataBoundItem;
                    string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) ;
                    folderPath = System.IO.Path.Combine(folderPath, "My Maxxyz Files", "JaldeTia", "Devices");
                    if (!System.IO.Directory.Exists(folderPath))
                    {
                        System.IO.Directory.CreateDirectory(folderPath);
                    }
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.InitialDirectory =folderPath;
                    saveFileDialog1.FileName = callingObj.friendlyName;
                    saveFileDialog1.DefaultExt = "joystickdev";
                    saveFileDialog1.ValidateNames = true;
                    saveFileDialog1.Filter = "JaldeTia Joystick Device|*.joystickdev";
                    saveFileDialog1.Title = "Save Device Profile";
            
                    if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                    {
                        if (!string.IsNullOrEmpty(saveFileDialog1.FileName))
                        {
                            
                            System.IO.FileStream fs = (System.IO.FileStream)saveFileDialog1.OpenFile();

                            XmlSerializer serializer = new XmlSerializer(typeof(JoystickDev));
                            serializer.Serialize(fs, callingObj);
                            fs.Close();
                        }
                    }
                }
                
            
        }

        private void btn_load_Click(object sender, EventArgs e)
        {
            string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            folderPath = System.IO.Path.Combine(folderPath, "My Maxxyz Files", "JaldeTia", "Devices");
            if (!System.IO.Directory.Exists(folderPath))
            {
                System.IO.Directory.CreateDirectory(folderPath);
            }

            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = folderPath;
            openFileDialog1.ValidateNames = true;
            openFileDialog1.Filter = "JaldeTia Joystick Device|*.joystickdev";
            openFileDialog1.Title = "Load Device Profile";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    System.IO.FileStream fs;
                    fs = (System.IO.FileStream)openFileDialog1.OpenFile();
                    if (fs != null)
                    {
                        
                        using (fs)
                        {
                            try
                            {
                                XmlSerializer serializer = new XmlSerializer(typeof(JoystickDev));
                                JoystickDev callingObj = (JoystickDev)serializer.Deserialize(fs);


                                //keep only letters and digits in the name
                                string makeUpdateStringAlphaNum = "";
                                for (int j = 0; j < callingObj.friendlyName.Length; j++)
                                {
                                    if (char.IsLetterOrDigit(callingObj.friendlyName[j]))
                                    { makeUpdateStringAlphaNum += callingObj.friendlyName[j].ToString(); }
                                }
                                callingObj.friendlyName = makeUpdateStringAlphaNum;
                                string prefix = callingObj.friendlyName;

                                var count = 0;
                                var modifiedName = prefix;
                                while (IsDeviceNameDuplicate(null, modifiedName))
                                {
                                    count += 1;
                                    modifiedName = prefix + count.ToString();
                                }
                                callingObj.friendlyName = modifiedName;

                                gamepadDevList.Add(callingObj);
                            }
                            catch (Exception newException)
                            {
                                MessageBox.Show("Error while importing profile.\n" + newException.Message);
                            }
                        }
                    }
                }

                catch (Exception newException)
                {
                    MessageBox.Show("Error: Could not read file.\n" + newException.Message);
                }
            }
        }


        public void RefreshMidiDevices()
        {
            //safely refreshes the items avaliable for midi
            tsGrid1.DataGridView.SelectionChanged -= Form_deviceRow_SelectionChanged;
            combo_in.Items.Clear();
            Midi.InputDevice.RefreshInstalledDevices();
            combo_in.Items.Add("None");
            foreach (Midi.InputDevice inputDevice in Midi.InputDevice.InstalledDevices)
            {
                combo_in.Items.Add(inputDevice.Name);
            }
            tsGrid1.DataGridView.SelectionChanged += Form_deviceRow_SelectionChanged;
            Form_deviceRow_SelectionChanged(null, null);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.combo_in = new System.Windows.Forms.ComboBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.devUserNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.devInNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.devOutNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tsGrid1 = new JaldeTia.Controls.TSGrid();
            this.btn_functions = new JaldeTia.Controls.Buttons.ImageButton();
            this.btn_load = new JaldeTia.Controls.Buttons.ImageButton();
            this.btn_save = new JaldeTia.Controls.Buttons.ImageButton();
            this.btn_add = new JaldeTia.Controls.Buttons.ImageButton();
            this.btn_del = new JaldeTia.Controls.Buttons.ImageButton();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30.76923F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 69.23077F));
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.combo_in, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBox1, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(293, 3);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(293, 75);
            this.tableLayoutPanel1.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 49);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "Input Device";
            // 
            // label1
            // 
            this.label1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 11;
            this.label1.Text = "Name";
            // 
            // combo_in
            // 
            this.combo_in.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.combo_in.BackColor = System.Drawing.Color.Black;
            this.combo_in.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combo_in.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.combo_in.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.combo_in.ForeColor = System.Drawing.Color.White;
            this.combo_in.FormattingEnabled = true;
            this.combo_in.IntegralHeight = false;
            this.combo_in.ItemHeight = 16;
            this.combo_in.Location = new System.Drawing.Point(93, 44);
            this.combo_in.Name = "combo_in";
            this.combo_in.Size = new System.Drawing.Size(194, 24);
            this.combo_in.TabIndex = 7;
            this.combo_in.SelectedIndexChanged += new System.EventHandler(this.combo_in_SelectedIndexChanged);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBox1.BackColor = System.Drawing.Color.Black;
            this.textBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox1.ForeColor = System.Drawing.Color.White;
            this.textBox1.Location = new System.Drawing.Point(93, 7);
            this.textBox1.MinimumSize = new System.Drawing.Size(2, 32);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(194, 32);
            this.textBox1.TabIndex = 9;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox1_KeyPress);
            this.textBox1.Leave += new System.EventHandler(this.textBox1_Leave);
            // 
            // devUserNameDataGridViewTextBoxColumn
            // 
            this.devUserNameDataGridViewTextBoxColumn.DataPropertyName = "devUserName";
            this.devUserNameDataGridViewTextBoxColumn.HeaderText = "User Devices";
            this.devUserNameDataGridViewTextBoxColumn.Name = "devUserNameDataGridViewTextBoxColumn";
            this.devUserNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.devUserNameDataGridViewTextBoxColumn.Width = 200;
            // 
            // devInNameDataGridViewTextBoxColumn
            // 
            this.devInNameDataGridViewTextBoxColumn.DataPropertyName = "devInName";
            this.devInNameDataGridViewTextBoxColumn.HeaderText = "devInName";
            this.devInNameDataGridViewTextBoxColumn.Name = "devInNameDataGridViewTextBoxColumn";
            this.devInNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.devInNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // devOutNameDataGridViewTextBoxColumn
            // 
            this.devOutNameDataGridViewTextBoxColumn.DataPropertyName = "devOutName";
            this.devOutNameDataGridViewTextBoxColumn.HeaderText = "devOutName";
            this.devOutNameDataGridViewTextBoxColumn.Name = "devOutNameDataGridViewTextBoxColumn";
            this.devOutNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.devOutNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // tsGrid1
            // 
            this.tsGrid1.BackColor = System.Drawing.Color.Black;
            this.tsGrid1.Location = new System.Drawing.Point(0, 0);
            this.tsGrid1.Margin = new System.Windows.Forms.Padding(0);
            this.tsGrid1.Name = "tsGrid1";
            this.tsGrid1.Size = new System.Drawing.Size(278, 154);
            this.tsGrid1.TabIndex = 25;
            // 
            // btn_functions
            // 
            this.btn_functions.BackColor = System.Drawing.Color.Black;
            this.btn_functions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn_functions.Location = new System.Drawing.Point(432, 157);
            this.btn_functions.Name = "btn_functions";
            this.btn_functions.Size = new System.Drawing.Size(165, 40);
            this.btn_functions.TabIndex = 28;
            this.btn_functions.TextButton = "Function Assignments";
            this.btn_functions.Click += new System.EventHandler(this.btn_functions_Click);
            // 
            // btn_load
            // 
            this.btn_load.BackColor = System.Drawing.Color.Black;
            this.btn_load.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn_load.Location = new System.Drawing.Point(236, 157);
            this.btn_load.Name = "btn_load";
            this.btn_load.Size = new System.Drawing.Size(42, 40);
            this.btn_load.TabIndex = 27;
            this.btn_load.TextButton = "Load Device";
            this.btn_load.Click += new System.EventHandler(this.btn_load_Click);
            // 
            // btn_save
            // 
            this.btn_save.BackColor = System.Drawing.Color.Black;
            this.btn_save.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn_save.Location = new System.Drawing.Point(188, 157);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(42, 40);
            this.btn_save.TabIndex = 26;
            this.btn_save.TextButton = "Backup Device";
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // btn_add
            // 
            this.btn_add.BackColor = System.Drawing.Color.Black;
            this.btn_add.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn_add.Location = new System.Drawing.Point(3, 157);
            this.btn_add.Name = "btn_add";
            this.btn_add.Size = new System.Drawing.Size(84, 40);
            this.btn_add.TabIndex = 24;
            this.btn_add.TextButton = "New";
            this.btn_add.Click += new System.EventHandler(this.btn_add_Click);
            // 
            // btn_del
            // 
            this.btn_del.BackColor = System.Drawing.Color.Black;
            this.btn_del.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.btn_del.Location = new System.Drawing.Point(93, 157);
            this.btn_del.Name = "btn_del";
            this.btn_del.Size = new System.Drawing.Size(89, 40);
            this.btn_del.TabIndex = 21;
            this.btn_del.TextButton = "Delete";
            this.btn_del.Click += new System.EventHandler(this.btn_del_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(323, 107);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(216, 32);
            this.label3.TabIndex = 29;
            this.label3.Text = "Changing the Input Device will delete all the Function Assignments for this device";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(323, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(54, 13);
            this.label4.TabIndex = 30;
            this.label4.Text = "Warning";
            // 
            // FormGamepadDevices
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btn_functions);
            this.Controls.Add(this.btn_load);
            this.Controls.Add(this.btn_save);
            this.Controls.Add(this.tsGrid1);
            this.Controls.Add(this.btn_add);
            this.Controls.Add(this.btn_del);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "FormGamepadDevices";
            this.Size = new System.Drawing.Size(600, 200);
            this.Load += new System.EventHandler(this.FormGamepadDevices_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
