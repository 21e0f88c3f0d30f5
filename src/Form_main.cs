/*
 * Lets the user pick a data folder, by the folder dialog or by typing, and rebuilds the electrode
 * list and the folder fields on every change of that path. Selecting two or more electrodes writes
 * them, space separated, into the read-only selection box. The JE and NCC menu items open analysis
 * windows as MDI children whose form field points back here, so they can read this window's public
 * fields. The Window menu stores the chosen layout in flag and applies it to the children already
 * open.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ToolConnect
{
    /// <summary>
    /// Main window: picks the data folder, lists the electrodes of its first set and hosts the
    /// analysis windows, which read the choices through their form field.
    /// </summary>
    public class Form_main : Form
    {
        /// <summary>
        /// Layout of the analysis windows: 0 or 3 full window, 1 tiled vertically, 2 tiled
        /// horizontally.
        /// </summary>
        public int flag = 0;
        /// <summary>
        /// 1 when the first set has 60 or 120 electrode files, 2 for any other count, 0 when the
        /// folder does not have the expected layout.
        /// </summary>
        public int correct_folder_selected = 0;
        public int number_experiments = 0;
        public string[] experiments2;
        public TextBox textBox1;
        public TextBox textBox2;

        private MenuStrip menuStrip1;
        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openFilesToolStripMenuItem;
        private ToolStripMenuItem jEToolStripMenuItem;
        private ToolStripMenuItem nCCToolStripMenuItem;
        private ToolStripMenuItem windowToolStripMenuItem;
        private ToolStripMenuItem fullWindowToolStripMenuItem;
        private ToolStripMenuItem tileVerticallyToolStripMenuItem;
        private ToolStripMenuItem tileHorizzontallyToolStripMenuItem;
        private Panel panel1;
        private Label label1;
        private Label label2;
        private ListBox listBox1;
        private FolderBrowserDialog folderBrowserDialog1;


        public Form_main()
        {
            InitializeComponent();
        }


        private void openFilesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Setting the text fires textBox1_TextChanged, which does the actual loading.
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                textBox1.Text = folderBrowserDialog1.SelectedPath;
        }


        /// <summary>
        /// Experiments are the subfolders of the chosen folder; the electrode list comes from the
        /// files of the first set: first experiment > its first subfolder > its first subfolder.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            // Reset first, so a path that fails to load leaves nothing from the previous folder.
            listBox1.Items.Clear();
            textBox2.Text = "";
            correct_folder_selected = 0;
            number_experiments = 0;

            try
            {
                experiments2 = Directory.GetDirectories(textBox1.Text);
                // Sorted so that the first set is taken from the alphabetically first experiment,
                // e.g. exp1 before exp2.
                Array.Sort(experiments2);
                // A level with no subfolder throws an index error, which the catch below turns
                // into an empty list.
                string first_set = Directory.GetDirectories(Directory.GetDirectories(experiments2[0])[0])[0];
                string[] electrode_files = Directory.GetFiles(first_set);

                // The electrode number is read as JE and NCC read it: "x_12.txt" gives 12.
                int[] electrodes = new int[electrode_files.Length];
                // A file whose name has no integer after its last '_', such as "notes.txt", makes
                // int.Parse throw and abandons the whole load.
                for (int j = 0; j < electrode_files.Length; j++)
                    electrodes[j] = int.Parse(Path.GetFileNameWithoutExtension(electrode_files[j].Substring(electrode_files[j].LastIndexOf("_") + 1)));
                // Numeric sort, so 2 comes before 10.
                Array.Sort(electrodes);

                foreach (int electrode in electrodes)
                    listBox1.Items.Add(electrode);
                // The count is set only after every name has parsed, so a failed load keeps it at
                // 0.
                number_experiments = experiments2.Length;
                if (electrode_files.Length == 60 || electrode_files.Length == 120)
                    correct_folder_selected = 1;
                else
                    correct_folder_selected = 2;
            }
            catch
            {
                // Not the expected layout: the list stays empty and correct_folder_selected 0.
            }
        }


        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Items 3 and 5 selected give "3 5"; a single selection clears the box.
            if (listBox1.SelectedItems.Count >= 2)
                textBox2.Text = string.Join(" ", listBox1.SelectedItems.Cast<object>());
            else
                textBox2.Text = "";
        }


        private void jEToolStripMenuItem_Click(object sender, EventArgs e)
        {
            JE je = new JE();
            // form is set before Show, so the child already has it while it is being shown.
            je.form = this;
            je.MdiParent = this;
            je.Show();
        }


        private void nCCToolStripMenuItem_Click(object sender, EventArgs e)
        {
            NCC ncc = new NCC();
            ncc.form = this;
            ncc.MdiParent = this;
            ncc.Show();
        }


        public void fullWindowToolStripMenuItem_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on CheckedChanged, so unchecking the item also sets 3 and maximizes the
            // children.
            flag = 3;
            foreach (Form child in MdiChildren)
                child.WindowState = FormWindowState.Maximized;
        }


        public void tileVerticallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            flag = 1;
            // LayoutMdi arranges only the children open now; windows opened later are not tiled by
            // this call.
            LayoutMdi(MdiLayout.TileVertical);
        }


        public void tileHorizzontallyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            flag = 2;
            LayoutMdi(MdiLayout.TileHorizontal);
        }


        /// <summary>
        /// Builds the menu and the left-docked panel. Because TextChanged is wired here, any
        /// assignment to textBox1.Text, from code as well, reloads the folder.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFilesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.jEToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nCCToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVerticallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizzontallyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.menuStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.jEToolStripMenuItem,
            this.nCCToolStripMenuItem,
            this.windowToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1280, 28);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openFilesToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openFilesToolStripMenuItem
            // 
            this.openFilesToolStripMenuItem.Name = "openFilesToolStripMenuItem";
            this.openFilesToolStripMenuItem.Text = "Open Files";
            this.openFilesToolStripMenuItem.Click += new System.EventHandler(this.openFilesToolStripMenuItem_Click);
            // 
            // jEToolStripMenuItem
            // 
            this.jEToolStripMenuItem.Name = "jEToolStripMenuItem";
            this.jEToolStripMenuItem.Text = "JE";
            this.jEToolStripMenuItem.Click += new System.EventHandler(this.jEToolStripMenuItem_Click);
            // 
            // nCCToolStripMenuItem
            // 
            this.nCCToolStripMenuItem.Name = "nCCToolStripMenuItem";
            this.nCCToolStripMenuItem.Text = "NCC";
            this.nCCToolStripMenuItem.Click += new System.EventHandler(this.nCCToolStripMenuItem_Click);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fullWindowToolStripMenuItem,
            this.tileVerticallyToolStripMenuItem,
            this.tileHorizzontallyToolStripMenuItem});
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Text = "Window";
            // 
            // fullWindowToolStripMenuItem
            // 
            this.fullWindowToolStripMenuItem.CheckOnClick = true;
            this.fullWindowToolStripMenuItem.Name = "fullWindowToolStripMenuItem";
            this.fullWindowToolStripMenuItem.Text = "Full Window";
            this.fullWindowToolStripMenuItem.CheckedChanged += new System.EventHandler(this.fullWindowToolStripMenuItem_CheckedChanged);
            // 
            // tileVerticallyToolStripMenuItem
            // 
            this.tileVerticallyToolStripMenuItem.Name = "tileVerticallyToolStripMenuItem";
            this.tileVerticallyToolStripMenuItem.Text = "Tile Vertically";
            this.tileVerticallyToolStripMenuItem.Click += new System.EventHandler(this.tileVerticallyToolStripMenuItem_Click);
            // 
            // tileHorizzontallyToolStripMenuItem
            // 
            this.tileHorizzontallyToolStripMenuItem.Name = "tileHorizzontallyToolStripMenuItem";
            this.tileHorizzontallyToolStripMenuItem.Text = "Tile Horizontally";
            this.tileHorizzontallyToolStripMenuItem.Click += new System.EventHandler(this.tileHorizzontallyToolStripMenuItem_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightSkyBlue;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.listBox1);
            this.panel1.Controls.Add(this.textBox2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 28);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 692);
            this.panel1.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Data folder";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 36);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(176, 22);
            this.textBox1.TabIndex = 1;
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 380);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(130, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "Electrodes Selection";
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.listBox1.Location = new System.Drawing.Point(12, 404);
            this.listBox1.Name = "listBox1";
            this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox1.Size = new System.Drawing.Size(176, 244);
            this.listBox1.TabIndex = 3;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // textBox2
            // 
            this.textBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.textBox2.Location = new System.Drawing.Point(12, 656);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(176, 22);
            this.textBox2.TabIndex = 4;
            // 
            // Form_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1760, 880);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form_main";
            this.Text = "Program";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
