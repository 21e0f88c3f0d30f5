namespace ToolConnect
{
    partial class JE
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JE));
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.END_TIME = new System.Windows.Forms.TextBox();
            this.START_TIME = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button2 = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.perc = new System.Windows.Forms.TextBox();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.button1 = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.experiments_progress = new System.Windows.Forms.Label();
            this.perc2 = new System.Windows.Forms.TextBox();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.experiments_label = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label12.Location = new System.Drawing.Point(11, 514);
            this.label12.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(67, 17);
            this.label12.TabIndex = 104;
            this.label12.Text = "End time ";
            this.label12.Visible = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label11.Location = new System.Drawing.Point(11, 423);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(171, 17);
            this.label11.TabIndex = 103;
            this.label11.Text = "Start time of the Algorithm";
            this.label11.Visible = false;
            // 
            // END_TIME
            // 
            this.END_TIME.Location = new System.Drawing.Point(12, 545);
            this.END_TIME.Margin = new System.Windows.Forms.Padding(4);
            this.END_TIME.Name = "END_TIME";
            this.END_TIME.Size = new System.Drawing.Size(167, 22);
            this.END_TIME.TabIndex = 102;
            this.END_TIME.Visible = false;
            // 
            // START_TIME
            // 
            this.START_TIME.Location = new System.Drawing.Point(15, 455);
            this.START_TIME.Margin = new System.Windows.Forms.Padding(4);
            this.START_TIME.Name = "START_TIME";
            this.START_TIME.Size = new System.Drawing.Size(168, 22);
            this.START_TIME.TabIndex = 101;
            this.START_TIME.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label3.Location = new System.Drawing.Point(12, 28);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 17);
            this.label3.TabIndex = 100;
            this.label3.Text = "Frequency Sampling (Hz)";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label2.Location = new System.Drawing.Point(12, 94);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(60, 17);
            this.label2.TabIndex = 99;
            this.label2.Text = "Bin (ms)";
            // 
            // textBox3
            // 
            this.textBox3.Location = new System.Drawing.Point(15, 114);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(165, 22);
            this.textBox3.TabIndex = 98;
            this.textBox3.Text = "0.3";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(12, 48);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(168, 22);
            this.textBox2.TabIndex = 97;
            this.textBox2.Text = "10000";
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(865, 300);
            this.button2.Margin = new System.Windows.Forms.Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(157, 25);
            this.button2.TabIndex = 110;
            this.button2.Text = "Open Results";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.SaddleBrown;
            this.label6.Location = new System.Drawing.Point(849, 164);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(195, 17);
            this.label6.TabIndex = 109;
            this.label6.Text = "Processing Single Experiment";
            this.label6.Visible = false;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.Yellow;
            this.label14.ForeColor = System.Drawing.Color.Red;
            this.label14.Location = new System.Drawing.Point(899, 251);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(101, 17);
            this.label14.TabIndex = 108;
            this.label14.Text = "Work Finished!";
            this.label14.Visible = false;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Orchid;
            this.label10.Location = new System.Drawing.Point(1401, 166);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(65, 17);
            this.label10.TabIndex = 107;
            this.label10.Text = "Progress";
            this.label10.Visible = false;
            // 
            // perc
            // 
            this.perc.Location = new System.Drawing.Point(1402, 196);
            this.perc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.perc.Name = "perc";
            this.perc.Size = new System.Drawing.Size(64, 22);
            this.perc.TabIndex = 106;
            this.perc.Visible = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(520, 196);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(816, 22);
            this.progressBar1.TabIndex = 105;
            this.progressBar1.Visible = false;
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(15, 345);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(169, 41);
            this.button1.TabIndex = 111;
            this.button1.Text = "COMPUTE";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label7.Location = new System.Drawing.Point(12, 164);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(229, 17);
            this.label7.TabIndex = 113;
            this.label7.Text = "Minimum Mean Firing Rate(spike/s)";
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(15, 196);
            this.textBox1.Margin = new System.Windows.Forms.Padding(4);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(168, 22);
            this.textBox1.TabIndex = 112;
            this.textBox1.Text = "0.1";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label1.Location = new System.Drawing.Point(13, 251);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(237, 17);
            this.label1.TabIndex = 115;
            this.label1.Text = "Max range to search for the cISI(bin)";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(16, 283);
            this.textBox4.Margin = new System.Windows.Forms.Padding(4);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(168, 22);
            this.textBox4.TabIndex = 114;
            this.textBox4.Text = "10";
            // 
            // experiments_progress
            // 
            this.experiments_progress.AutoSize = true;
            this.experiments_progress.BackColor = System.Drawing.Color.Orchid;
            this.experiments_progress.Location = new System.Drawing.Point(1403, 388);
            this.experiments_progress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.experiments_progress.Name = "experiments_progress";
            this.experiments_progress.Size = new System.Drawing.Size(65, 17);
            this.experiments_progress.TabIndex = 119;
            this.experiments_progress.Text = "Progress";
            this.experiments_progress.Visible = false;
            // 
            // perc2
            // 
            this.perc2.Location = new System.Drawing.Point(1404, 418);
            this.perc2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.perc2.Name = "perc2";
            this.perc2.Size = new System.Drawing.Size(64, 22);
            this.perc2.TabIndex = 118;
            this.perc2.Visible = false;
            // 
            // progressBar2
            // 
            this.progressBar2.Location = new System.Drawing.Point(520, 418);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(816, 22);
            this.progressBar2.TabIndex = 117;
            this.progressBar2.Visible = false;
            // 
            // experiments_label
            // 
            this.experiments_label.AutoSize = true;
            this.experiments_label.BackColor = System.Drawing.Color.SaddleBrown;
            this.experiments_label.Location = new System.Drawing.Point(886, 378);
            this.experiments_label.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.experiments_label.Name = "experiments_label";
            this.experiments_label.Size = new System.Drawing.Size(124, 17);
            this.experiments_label.TabIndex = 116;
            this.experiments_label.Text = "Total experiments ";
            this.experiments_label.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label4.Location = new System.Drawing.Point(203, 28);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(275, 17);
            this.label4.TabIndex = 121;
            this.label4.Text = "number of surrogate (0 = no shuffling test)";
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(206, 60);
            this.textBox5.Margin = new System.Windows.Forms.Padding(4);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(168, 22);
            this.textBox5.TabIndex = 120;
            this.textBox5.Text = "0";
            // 
            // JE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ClientSize = new System.Drawing.Size(1543, 723);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.experiments_progress);
            this.Controls.Add(this.perc2);
            this.Controls.Add(this.progressBar2);
            this.Controls.Add(this.experiments_label);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.perc);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.END_TIME);
            this.Controls.Add(this.START_TIME);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.textBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JE";
            this.Text = "JE";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.JE_FormClosed);
            this.Load += new System.EventHandler(this.JE_Load);
            this.Resize += new System.EventHandler(this.JE_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox END_TIME;
        private System.Windows.Forms.TextBox START_TIME;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBox3;
        private System.Windows.Forms.TextBox textBox2;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label10;
        public System.Windows.Forms.TextBox perc;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox textBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBox4;
        private System.Windows.Forms.Label experiments_progress;
        public System.Windows.Forms.TextBox perc2;
        private System.Windows.Forms.ProgressBar progressBar2;
        private System.Windows.Forms.Label experiments_label;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBox5;
    }
}
