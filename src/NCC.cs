/*
 * Runs a pairwise cross-correlation of spike trains for every recording set found under the
 * experiment folders held by the main form, and writes correlation, delay and directed matrices
 * for each set. button1_Click checks the main form's folder and electrode state, swaps the
 * parameter controls for progress displays and starts backgroundWorker1. Its DoWork handler counts
 * the sets, classifies each set's electrodes as silent or not by mean firing rate, and hands the
 * set to compute_cross_time for binary files or compute_cross_time_2 for text files. Both turn
 * spike sample positions into ascending bin trains, sweep every pair of non-silent electrodes to
 * build a correlogram over ±L bins, and keep the strongest value near lag 0 with its delay. The
 * worker touches controls only through the Invoke-based helpers, and RunWorkerCompleted then shows
 * the finish message or the error.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Globalization;
using MathNet.Numerics;
using LibraryRalmetec;
using System.Runtime.InteropServices; 
using MathNet.Numerics.Statistics;

namespace ToolConnect
{
    /// <summary>
    /// Signature the bool overload of updatetextbox uses to re-invoke itself on the UI thread; it
    /// shares its name with that method, and the bool parameter picks the matching overload.
    /// </summary>
    public delegate void updatetextbox(Boolean state, TextBox textbox);
    /// <summary>
    /// Signature matching the updateProgressbar2 method, which passes it to Invoke to re-run itself
    /// on the thread that owns the bar.
    /// </summary>
    public delegate void updateProgressbar2(Boolean state, ProgressBar progressbar);

    public class NCC : Form
    {
        /// <summary>
        /// Folder of the set being processed; after a run it holds the last set, which the log
        /// records, and button2_Click overwrites it.
        /// </summary>
        private string address;
        /// <summary>
        /// Sorted electrode numbers of the most recently processed set; each set replaces it, so
        /// the log lists only the last set's electrodes.
        /// </summary>
        int[] id_el;
        /// <summary>
        /// Main form whose flag, text boxes, experiment list and layout commands this form reads
        /// and calls.
        /// </summary>
        public Form_main form = new Form_main();

        private CheckBox checkBox2;
        private Label label10;
        private Label label9;
        private Label label8;
        private Label label7;
        private TextBox textBox7;
        private TextBox textBox5;
        private TextBox textBox4;
        private TextBox textBox2;
        private Button button1;
        private Label label13;
        private TextBox textBox10;
        private Label label11;
        private TextBox textBox8;
        private Label label4;
        private BackgroundWorker backgroundWorker1;
        private Label Totalexp;
        private Label procsingleexp;
        private Label label1;
        public TextBox perc3;
        private ProgressBar progressBar3;
        private Button button2;
        public ProgressBar progressBar1;
        private Label label14;
        private Label label3;
        public TextBox perc;
        private Label label17;
        private TextBox textBox12;
        private Label label6;
        private TextBox textBox6;
        private CheckBox checkBox1;
        private Label label18;
        private TextBox textBox11;
        /// <summary>
        /// Loop counters of backgroundWorker1_DoWork, kept as fields.
        /// </summary>
        int num_exp = 0;
        int num_set = 0;
        /// <summary>
        /// Sum of set counts over all experiments, the denominator of the overall progress
        /// percentage.
        /// </summary>
        int total_number_of_experimental_set = 0;
        private System.ComponentModel.IContainer components = null;




        public NCC()

        {
            InitializeComponent();
        }


        public delegate void updateprogressbar(int step, ProgressBar progressbar);
        /// <summary>
        /// Sets a box's text from any thread: from the worker thread it calls itself again through
        /// Invoke, which runs it on the UI thread and waits until it has finished.
        /// </summary>
        void updatetextbox(string newText, TextBox textbox)
        {
            if (textbox.InvokeRequired)
            {
                textbox.Invoke(new updateTextbox(updatetextbox), new object[] { newText, textbox });
            }
            else
                textbox.Text = newText;
        }

        public delegate void updateTextbox(string str, TextBox textbox);

        /// <summary>
        /// Same pattern as the string overload but sets Visible; the bool argument selects this
        /// overload.
        /// </summary>
        void updatetextbox(Boolean state, TextBox textbox)
        {
            if (textbox.InvokeRequired)
            {
                textbox.Invoke(new updatetextbox(updatetextbox), new object[] { state, textbox });
            }
            else
                textbox.Visible = state;
        }


        /// <summary>
        /// Shows or hides a progress bar, re-invoking itself on the UI thread when called from
        /// another thread.
        /// </summary>
        void updateProgressbar2(Boolean state, ProgressBar progressbar)
        {
            if (progressbar.InvokeRequired)
            {
                progressbar.Invoke(new updateProgressbar2(updateProgressbar2), new object[] { state, progressbar });
            }
            else
                progressbar.Visible = state;
        }


        /// <summary>
        /// Sets a progress bar's Value on the UI thread; a value outside the bar's range throws,
        /// and callers wrap the call in try/catch.
        /// </summary>
        void updateProgressbar(int step, ProgressBar progressbar)
        {
            if (progressbar.InvokeRequired)
            {
                progressbar.Invoke(new updateprogressbar(updateProgressbar), new object[] { step, progressbar }); ;
            }
            else
                progressbar.Value = step;
        }


        /// <summary>
        /// Shows or hides a label on the UI thread; the argument order is label then flag, matching
        /// the uplabel delegate.
        /// </summary>
        void upLabel(Label lab, Boolean state)
        {
            if (lab.InvokeRequired)
            {
                lab.Invoke(new uplabel(upLabel), new object[] { lab, state });
            }
            else
                lab.Visible = state;
        }


        public delegate void uplabel(Label lab, Boolean state);

        public delegate void upbutton(Button button, Boolean state);
        /// <summary>
        /// Shows or hides a button on the UI thread, as upLabel does for labels.
        /// </summary>
        void upButton(Button button, Boolean state)
        {
            if (button.InvokeRequired)
            {
                button.Invoke(new upbutton(upButton), new object[] { button, state });
            }
            else
                button.Visible = state;
        }






        /// <summary>
        /// Re-applies the main form's window arrangement when this form loads: flag 0 or 3 selects
        /// full window, 1 vertical tiling and 2 horizontal tiling; any other value leaves the
        /// layout alone.
        /// </summary>
        private void CC_time_domain_Load(object sender, EventArgs e)
        {
            if (form.flag == 0 || form.flag == 3)
            {

                form.fullWindowToolStripMenuItem_CheckedChanged(form, e);

            }
            else
            {

                if (form.flag == 1)
                {
                    form.tileVerticallyToolStripMenuItem_Click(form, e);

                }
                else

                    if (form.flag == 2)
                {
                    form.tileHorizzontallyToolStripMenuItem_Click(form, e);

                }

            }


        }







        /// <summary>
        /// On close the form disposes itself, asks a running worker to cancel and re-applies the
        /// same flag-driven arrangement as on load. CancelAsync only sets CancellationPending; the
        /// worker stops at its next check.
        /// </summary>
        private void CC_time_domain_FormClosed(object sender, FormClosedEventArgs e)
        {
            base.Dispose();
            if (backgroundWorker1.IsBusy)
                backgroundWorker1.CancelAsync();
            Form_main form_1 = new Form_main();
            if (form.flag == 0 || form.flag == 3)
            {

                form.fullWindowToolStripMenuItem_CheckedChanged(form, e);

            }
            else
            {

                if (form.flag == 1)
                {
                    form.tileVerticallyToolStripMenuItem_Click(form, e);

                }
                else

                    if (form.flag == 2)
                {

                    form.tileHorizzontallyToolStripMenuItem_Click(form, e);

                }

            }

            form_1.Activate();

        }



        /// <summary>
        /// Validates the main form's state before starting. An empty form.textBox1 means no folder
        /// was opened; an empty form.textBox2 means no electrodes or a badly formatted folder,
        /// depending on correct_folder_selected; a value of 2 asks for confirmation. Only when the
        /// worker is idle does it swap the parameter controls for progress controls and start the
        /// run, so a click during a run does nothing.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.SuspendLayout();

            if (form.textBox1.Text != "")
            {
                if (form.textBox2.Text == "")
                {
                    if (form.correct_folder_selected == 1)
                    {
                        System.Windows.Forms.MessageBox.Show("Select at Least two electrodes in the interface on the bottom left", "Electrodes Selection Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                    else
                    {
                        MessageBox.Show("Select a folder containing the recording data in the correct format", "Folder Selection Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);

                    }
                }
                else
                {
                    if (form.correct_folder_selected == 2)
                    {

                        // DialogResult.Cancel converts to the string "Cancel", so choosing Cancel
                        // returns here without starting the worker.
                        if (MessageBox.Show("The experimental Set-Up is Unknown, do you want to proceed?", "Experimental set-up Unknown", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning).ToString() == "Cancel")
                            return;
                    }



                    // RunWorkerAsync throws when the worker is already running, so the whole start
                    // is skipped while it is busy.
                    if (!(backgroundWorker1.IsBusy))
                    {
                        // The parameter boxes the worker parses are hidden so they cannot be
                        // edited mid-run. The start time, end time and progress boxes are
                        // disabled, leaving them as read-only displays.
                        label7.Visible = false;
                        label9.Visible = false;
                        label10.Visible = false;
                        label8.Visible = false;
                        label6.Visible = false;
                        textBox7.Visible = false;
                        textBox2.Visible = false;
                        textBox5.Visible = false;
                        textBox6.Visible = false;
                        textBox4.Visible = false;
                        button1.Visible = false;

                        perc.Visible = true;
                        progressBar1.Visible = true;
                        progressBar3.Visible = true;
                        label1.Visible = true;
                        perc3.Visible = true;
                        perc3.Enabled = false;
                        procsingleexp.Visible = true;
                        Totalexp.Visible = true;
                        label3.Visible = true;
                        textBox8.Enabled = false;
                        textBox10.Enabled = false;
                        perc.Enabled = false;
                        textBox12.Visible = false;
                        label17.Visible = false;
                        label11.Visible = false;
                        // checkBox2 is read at the end of every set, so disabling it fixes the
                        // thresholding choice for the whole run.
                        checkBox2.Enabled = false;

                        this.ResumeLayout();


                        // DoWork now runs on a pool thread; from here until RunWorkerCompleted, UI
                        // changes go through the Invoke helpers.
                        backgroundWorker1.RunWorkerAsync();


                    }

                }
            }
            else
            {
                MessageBox.Show("You must choose a folder data: use Open Files from the menu", "Folder Selection Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);

            }

        }




        /// <summary>
        /// The threshold n of "Thresholded CM" can be entered while the box is checked.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            label17.Visible = checkBox2.Checked;
            textBox12.Visible = checkBox2.Checked;
        }




        /// <summary>
        /// Runs after success, cancellation or an exception alike. A run that threw shows its
        /// error in place of "Work Finished!" and no Open Results.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) label14.Text = e.Error.Message;
            upLabel(label14, true);

            // Open Results appears after success or cancellation, and stays hidden after an
            // exception.
            upButton(button2, e.Error == null);
        }









        /// <summary>
        /// Reads the parameters once and counts all sets for the overall progress bar. For each set
        /// it then orders the electrode files, reads each file's header to classify the electrode
        /// as silent or not, and hands the set to the compute method for its format. Cancellation
        /// is checked after each set, and the log is written only when every set has finished. Any
        /// exception here or in the compute methods ends the run and reaches RunWorkerCompleted as
        /// e.Error.
        /// </summary>
        void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {




            // Set the Culture.
            CultureInfo culture = new CultureInfo("en-US");

            // Set the Current Culture to the new Culture.
            Thread.CurrentThread.CurrentCulture = culture;

            int file_recording_type = 0; // 0 for the .txt files and 1 for .bin

            float mfr;
            float fs;
            float bin;
            float window;


            // Parsed after the culture switch, so decimals in the boxes must use a dot.
            float range_to_look_for_correlation_peak_ms = float.Parse(textBox6.Text);
            fs = float.Parse(textBox7.Text);
            window = float.Parse(textBox4.Text);
            mfr = float.Parse(textBox2.Text);
            double n_thresh;

            try
            {
                // An empty or malformed n falls back to 0, which puts the thresholding cut-off at
                // the mean of the non-zero values.
                n_thresh = double.Parse(textBox12.Text);
            }
            catch
            {
                n_thresh = 0;
            }

            try
            {
                // A bin box that does not parse falls back to one sample, 1000 / fs ms: 1 ms at
                // the default 1000 Hz.
                bin = float.Parse(textBox5.Text);
            }
            catch
            {
               bin = 1000.0f / fs;
            }

            DateTime date_start_cross_correlation = System.DateTime.Now;

            // The start time is shown before any file is opened.
            updatetextbox(date_start_cross_correlation.ToString(), textBox8);



            // Peak range converted from ms to samples, rounded half up: 1 ms at 10000 Hz gives
            // 10.5, truncated to 10.
            int range_to_look_for_correlation_peak = (int)(Math.Truncate(range_to_look_for_correlation_peak_ms * fs / 1000.0f + 0.5));

            int sets_done = 0;

            num_exp = 0;



            // The first pass only counts sets across all experiments, so the overall percentage
            // has a fixed denominator.
            while (num_exp < form.number_experiments)
            {
                string exp_address = form.experiments2[num_exp];
                // Sets are the subfolders of the first subfolder GetDirectories returns for an
                // experiment folder; an experiment folder with no subfolder throws
                // IndexOutOfRangeException here.
                string exp_address_second_folder = Directory.GetDirectories(exp_address)[0];
                string[] experimental_sets = Directory.GetDirectories(exp_address_second_folder);

                total_number_of_experimental_set = experimental_sets.Length + total_number_of_experimental_set;

                num_exp++;

            }




            num_exp = 0;


            // The second pass does the work, walking the same folders in the same order.
            while (num_exp < form.number_experiments)
            {
                string exp_address = form.experiments2[num_exp];
                string exp_address_second_folder = Directory.GetDirectories(exp_address)[0];
                string[] experimental_sets = Directory.GetDirectories(exp_address_second_folder);

                num_set = 0;
                int numb = experimental_sets.Length;


                while (num_set < numb)
                {

                    address = experimental_sets[num_set];



                    // Every file in a set folder is treated as one electrode recording.
                    string[] electrode_files = Directory.GetFiles(address);
                    string[] electrode_files_addresses = new string[electrode_files.Length];

                    int electrodes_numbers = electrode_files_addresses.Length;




                    int[] to_sort = new int[electrode_files_addresses.Length];


                    // The electrode number is the text after the last underscore, without the
                    // extension: a name ending in _12.txt gives 12. A suffix that is not an
                    // integer throws FormatException and ends the run.
                    for (int j = 0; j < electrode_files_addresses.Length; j++)
                        to_sort[j] = int.Parse(Path.GetFileNameWithoutExtension(electrode_files[j].Substring(electrode_files[j].LastIndexOf("_") + 1)));


                    // Sorted as integers, so electrode 2 comes before 10, as a string sort would
                    // not have it.
                    Array.Sort(to_sort);
                    id_el = to_sort;

                    LibraryRalmetec.add_on_function to_sort_electrodes = new LibraryRalmetec.add_on_function();

                    for (int j = 0; j < electrode_files_addresses.Length; j++)
                    {

                        // For each sorted number the library looks up the matching file; when it
                        // returns -1 the file at the same index is kept, so
                        // electrode_files_addresses follows ascending electrode number wherever a
                        // match is found.
                        int found = to_sort_electrodes.electrode_find_file_position(electrode_files, to_sort[j].ToString());

                        if (found == -1)

                            electrode_files_addresses[j] = electrode_files[j];


                        else
                            electrode_files_addresses[j] = electrode_files[found];




                    }



                    // The first file decides the format for the whole set; every other file in it
                    // is read the same way.
                    if (electrode_files_addresses[0].Contains(".bin"))
                    {
                        file_recording_type = 1;
                    }

                    else


                        file_recording_type = 0;





                    // Both formats begin with the recording length in samples, read from the first
                    // file and used for every electrode.
                    System.IO.FileStream recording_file_stream_first_electrode = new System.IO.FileStream(electrode_files_addresses[0], System.IO.FileMode.Open);
                    int n_samples = 0;



                    if (file_recording_type == 1)
                    {

                        System.IO.BinaryReader reader_single_recording_electrode_first_electrode = new System.IO.BinaryReader(recording_file_stream_first_electrode);
                        n_samples = reader_single_recording_electrode_first_electrode.ReadInt32();
                        reader_single_recording_electrode_first_electrode.Dispose();

                    }
                    else
                    {
                        System.IO.StreamReader reader_single_recording_electrode_first_electrode = new System.IO.StreamReader(recording_file_stream_first_electrode);
                        n_samples = int.Parse(reader_single_recording_electrode_first_electrode.ReadLine());
                        reader_single_recording_electrode_first_electrode.Dispose();

                    }




                    recording_file_stream_first_electrode.Close();

                    int number_of_non_silent_electrodes;
                    int spike_count = 0;

                    // Correlation half-width in bins, rounded half up: a 50 ms window with 1 ms
                    // bins gives 50, so the correlogram has 101 lags.
                    int L = (int)(Math.Truncate(window / bin + 0.5));

                    LibraryRalmetec.add_on_function to_elect = new LibraryRalmetec.add_on_function();

                    // Both arrays store index + 1, so electrode 0 can be told apart from an unused
                    // slot, which stays 0.
                    int[] non_silent = new int[electrodes_numbers];

                    int[] silenti = new int[electrodes_numbers];



                    for (int j = 0; j < electrodes_numbers; j++)
                    {


                        System.IO.FileStream single_recording_electrode_stream = new System.IO.FileStream(electrode_files_addresses[j], System.IO.FileMode.Open);

                        if (file_recording_type == 0)
                        {


                            System.IO.StreamReader single_recording_electrode_stream_reader = new System.IO.StreamReader(single_recording_electrode_stream);

                            // The first line is the sample count already read; the second is this
                            // electrode's spike count.
                            single_recording_electrode_stream_reader.ReadLine();
                            spike_count = int.Parse(single_recording_electrode_stream_reader.ReadLine());

                            single_recording_electrode_stream_reader.Dispose();
                        }


                        else
                        {
                            System.IO.BinaryReader single_recording_electrode_stream_reader = new System.IO.BinaryReader(single_recording_electrode_stream);
                            // Skips the sample count; the next Int32 is the spike count.
                            single_recording_electrode_stream_reader.ReadInt32();
                            spike_count = single_recording_electrode_stream_reader.ReadInt32();

                            single_recording_electrode_stream_reader.Dispose();
                        }

                        // Mean rate in spikes/s: 60 spikes over 600000 samples at 10000 Hz is 60
                        // spikes in 60 s, i.e. 1 spike/s. A file with no spike is silent even at 0.
                        if (spike_count > 0 && spike_count / ((float)n_samples / fs) >= mfr)
                        {
                            non_silent[j] = j + 1;
                        }
                        else
                            silenti[j] = j + 1;



                        single_recording_electrode_stream.Close();


                    }

                    // nonzeros compacts each list, keeping ascending order; the decrements below
                    // turn the stored index + 1 back into file indices.
                    non_silent = to_elect.nonzeros(non_silent);
                    silenti = to_elect.nonzeros(silenti);

                    for (int j = 0; j < non_silent.Length; j++)
                        non_silent[j]--;

                    for (int j = 0; j < silenti.Length; j++)
                        silenti[j]--;

                    number_of_non_silent_electrodes = non_silent.Length;

                    // Samples per bin, truncated: 1 ms at 10000 Hz gives 10, at 1000 Hz gives 1. A
                    // bin shorter than one sample gives 0, and the integer divisions by
                    // bin_samples in the compute methods then throw DivideByZeroException.
                    int bin_samples = (int)Math.Truncate((double)(bin * fs / 1000.0f));
                    // Whole bins in the recording: 600000 samples in 10-sample bins give 60000; a
                    // partial bin at the end is not counted.
                    int number_bins = (int)Math.Truncate((double)n_samples / (double)bin_samples);


                    // Text sets go to compute_cross_time_2, binary sets to compute_cross_time.
                    if (file_recording_type == 0)
                        compute_cross_time_2(e, L, mfr, window, silenti, number_bins, bin_samples, address, number_of_non_silent_electrodes, bin, fs, n_samples, electrodes_numbers, to_sort_electrodes, non_silent, range_to_look_for_correlation_peak, n_thresh);
                    else
                        compute_cross_time(e, L, mfr, window, silenti, number_bins, bin_samples, address, number_of_non_silent_electrodes, bin, fs, n_samples, electrodes_numbers, to_sort_electrodes, non_silent, range_to_look_for_correlation_peak, n_thresh);


                    // On a cancel request the compute methods return early with e.Cancel set; this
                    // check then ends the run before the progress update and the log.
                    if (backgroundWorker1.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }




                    sets_done++;
                    try
                    {

                        // Overall progress over all sets: 3 of 8 sets gives 37.5, shown as 37 on
                        // the bar and "37.5%" in the box.
                        double per2 = (double)sets_done / (double)total_number_of_experimental_set * 100.0;
                        int DONE2 = (int)Math.Floor(per2);
                        updateProgressbar(DONE2, progressBar3);
                        updatetextbox(Convert.ToString(per2) + "%", perc3);


                    }
                    catch (Exception)
                    {



                        // A failed progress update is ignored unless a cancel is pending.
                        if (backgroundWorker1.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                    }



                    num_set++;





                }


                num_exp++;



            }

            // Logging Files 



            string log_folder = Directory.GetParent(form.experiments2[0]).ToString();
            Directory.CreateDirectory(log_folder);

            // FileMode.Create replaces the log of an earlier run. The log goes to the parent of
            // the first experiment folder, the folder button2_Click opens.
            FileStream bu_w = new FileStream(log_folder+"\\Log_PC_CC.txt", FileMode.Create);
            StreamWriter wr_t = new StreamWriter(bu_w);


            wr_t.WriteLine("Parameters used in the correlation analysis");
            wr_t.WriteLine();
            wr_t.WriteLine("Bin size (ms)" + '\t' + '\t' + '\t' + '\t' + bin);
            wr_t.WriteLine("Correlation Window (ms)" + '\t' + '\t' + '\t' + window);
            wr_t.WriteLine("Sampling Frequency (Hz)" + '\t' + '\t' + '\t'  + fs);
            wr_t.WriteLine("minimum mean firing rate (spike/s)" + '\t' + mfr);
            // address holds only the last set processed.
            wr_t.WriteLine("peak_train_folder" + '\t' + '\t' + '\t' + address);
            wr_t.WriteLine("Electrodes Selected" + '\n');

            for (int i = 0; i < id_el.Length; i++)
            {
                // Each number is followed by '\n' and then WriteLine's own line break, leaving an
                // empty line between numbers.
                wr_t.WriteLine(id_el[i].ToString() + '\n');
            }
            wr_t.Dispose();

            bu_w.Close();

        }



        /// <summary>
        /// Takes an n-by-n matrix CM stored column by column as CM[row + n * column] and reads a
        /// tab-separated file with one matrix row per line. It increments stats at each cell where
        /// the file's absolute value is greater than CM, so calls with the same stats add up across
        /// files. double.Parse uses the thread's current culture, so the file's decimal mark must
        /// match it.
        /// </summary>
        void test(ref float[] stats, double[] CM, string address_shuffl, int n)
        {
            string[] lines = System.IO.File.ReadAllLines(address_shuffl);

            for (int me = 0; me < n; ++me)
                for (int k = 0; k < n; ++k)
                {

                    if (CM[me + n * k] < Math.Abs(double.Parse(lines[me].Split('\t')[k])))
                    {
                        stats[me + n * k]++;
                    }
                }
        }


        /// <summary>
        /// Binary-format version for one set. It rebuilds the electrode order and packs the
        /// distinct spike bins of each non-silent electrode into one array. It then sweeps every
        /// pair to count coincidences per lag, divides the counts by the square root of the two bin
        /// counts, and takes as the pair's value the deviation from the correlogram mean that is
        /// largest in magnitude within peak_range of lag 0. Files hold little-endian Int32 values:
        /// sample count, spike count, then spike sample positions.
        /// </summary>
        private void compute_cross_time(DoWorkEventArgs e, int L, float mfr, float window, int[] silenti, int number_bins, int bin_samples, string address, int nchNS, float bin, float fs, int nsamples, int n, LibraryRalmetec.add_on_function to_sort_electrodes, int[] non_silent, int max_range_to_look_for_correlation_peak, double n_thresh)
        {

            // The folder name and the number formatting below follow this culture, so 0.1 is
            // written with a dot.
            CultureInfo culture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = culture;


            string set_name = Path.GetFileName(address);


            // This ordering must match the one built in backgroundWorker1_DoWork, because
            // non_silent and silenti hold indices into it.
            string[] electrode_files = Directory.GetFiles(address);
            string[] electrode_files_addresses = new string[electrode_files.Length];

            int electrodes_numbers = electrode_files_addresses.Length;




            int[] to_sort = new int[electrode_files_addresses.Length];


            for (int j = 0; j < electrode_files_addresses.Length; j++)
                to_sort[j] = int.Parse(Path.GetFileNameWithoutExtension(electrode_files[j].Substring(electrode_files[j].LastIndexOf("_") + 1)));


            Array.Sort(to_sort);
            id_el = to_sort;


            for (int j = 0; j < electrode_files_addresses.Length; j++)
            {

                int found = to_sort_electrodes.electrode_find_file_position(electrode_files, to_sort[j].ToString());

                if (found == -1)

                    electrode_files_addresses[j] = electrode_files[j];


                else
                    electrode_files_addresses[j] = electrode_files[found];




            }





            System.IO.FileStream recording_file_stream_first_electrode = new System.IO.FileStream(electrode_files_addresses[0], System.IO.FileMode.Open);
            int n_samples = 0;



            System.IO.BinaryReader reader_single_recording_electrode_first_electrode = new System.IO.BinaryReader(recording_file_stream_first_electrode);
            n_samples = reader_single_recording_electrode_first_electrode.ReadInt32();
            reader_single_recording_electrode_first_electrode.Dispose();



            // All electrodes, silent ones included.
            int nch = electrode_files_addresses.Length;


            recording_file_stream_first_electrode.Close();

            int total_mfr_spike = 0;
            int spike_count = 0;

            // For each qualifying electrode, the running spike total up to and including it; after
            // compaction it marks where each electrode's spikes end in the raw buffer.
            int[] array_locator_electrode = new int[electrodes_numbers];

            LibraryRalmetec.add_on_function to_elect = new LibraryRalmetec.add_on_function();

            int[] array_spiking_activity = new int[electrodes_numbers];



            for (int j = 0; j < electrodes_numbers; j++)
            {


                System.IO.FileStream single_recording_electrode_stream = new System.IO.FileStream(electrode_files_addresses[j], System.IO.FileMode.Open);


                System.IO.BinaryReader single_recording_electrode_stream_reader = new System.IO.BinaryReader(single_recording_electrode_stream);
                single_recording_electrode_stream_reader.ReadInt32();
                spike_count = single_recording_electrode_stream_reader.ReadInt32();



                // The same firing-rate test the caller used, so the compacted arrays line up with
                // non_silent and their length equals nchNS.
                if (spike_count > 0 && spike_count / ((float)n_samples / fs) >= mfr)
                {
                    array_spiking_activity[j] = spike_count;

                    total_mfr_spike = total_mfr_spike + spike_count;
                    array_locator_electrode[j] = total_mfr_spike;
          

                }


                single_recording_electrode_stream_reader.Dispose();
                single_recording_electrode_stream.Close();


            }

            array_locator_electrode = to_elect.nonzeros(array_locator_electrode);
            array_spiking_activity = to_elect.nonzeros(array_spiking_activity);



            int spike_bin = 0;

            // Raw buffer with room for every spike of every non-silent electrode; a spike in the
            // same bin as the previous one leaves its slot at 0.
            int[] final_spike_train = new int[total_mfr_spike];

            // start_positions are offsets into the compacted train, beg_ic offsets into the raw
            // buffer.
            int[] start_positions = new int[nchNS];
            int[] beg_ic = new int[nchNS];


            // Raw offsets from the running totals: counts 3, 5 and 2 give totals 3, 8 and 10, and
            // offsets 0, 3 and 8.
            for (int j = 1; j < nchNS; j++)
                beg_ic[j] = array_locator_electrode[j - 1];

            int last_bin = 0;



            for (int j = 0; j < nchNS; j++)
            {

                // non_silent maps the j-th non-silent electrode to its file index.
                System.IO.FileStream recording_file_stream_non_silent_electrode = new System.IO.FileStream(electrode_files_addresses[non_silent[j]], System.IO.FileMode.Open);

                System.IO.BinaryReader reader_all_recording_electrodes = new System.IO.BinaryReader(recording_file_stream_non_silent_electrode);
                // Skips the two header values; the spike sample positions follow.
                reader_all_recording_electrodes.ReadInt32();
                reader_all_recording_electrodes.ReadInt32();


                // Sample positions counted from 1 map to bins counted from 1: with 10 samples per
                // bin, sample 10 is in bin 1 and sample 11 in bin 2. The first spike is always
                // stored, even when its bin equals the last_bin left by the previous electrode.
                spike_bin = (reader_all_recording_electrodes.ReadInt32() - 1) / bin_samples + 1;
                final_spike_train[beg_ic[j]] = spike_bin;
                last_bin = spike_bin;



                for (int ii = 1; ii < array_spiking_activity[j]; ii++)
                {

                    spike_bin = (reader_all_recording_electrodes.ReadInt32() - 1) / bin_samples + 1;

                    // A repeated bin is skipped, so each electrode keeps at most one entry per
                    // bin, provided its spikes are stored in ascending order.
                    if (spike_bin != last_bin)
                    {

                        final_spike_train[beg_ic[j] + ii] = spike_bin;

                        last_bin = spike_bin;
                    }

                }

                // Slots of later electrodes are still 0, so the non-zero length so far is where
                // this electrode ends in the compacted train. For example, bins 1, 1, 3 leave 1,
                // 0, 3, which compacts to two entries.
                int[] non_zero_items = to_elect.nonzeros(final_spike_train);
                // From here array_spiking_activity counts distinct bins, not spikes, and the pair
                // sweep and the normalisation use it that way.
                array_spiking_activity[j] = non_zero_items.Length - start_positions[j];

                if (j != nchNS - 1)
                    start_positions[j + 1] = non_zero_items.Length;

                reader_all_recording_electrodes.Dispose();
                recording_file_stream_non_silent_electrode.Close();


            }



            // Each electrode's ascending bins now lie back to back: electrode j starts at
            // start_positions[j] and has array_spiking_activity[j] entries.
            final_spike_train = to_elect.nonzeros(final_spike_train);
            if (nchNS > 0) start_positions[0] = 0;




            // With mfr 0.1, bin 1 and window 50 this creates NormCorr_TD_0.1-1-50msec under the
            // set folder, with a subfolder of NormCorr followed by the set name.
            string results_folder = address + "/NormCorr_TD_" + mfr + "-" + bin + "-" + window + "msec" + "/NormCorr" + set_name;
            Directory.CreateDirectory(results_folder);




            // Pair values for all electrodes as an n-by-n array, cell (a, b) at a + b * n; XdY
            // holds the matching delays in bins.
            double[] LXX = new double[electrodes_numbers * electrodes_numbers];

            int[] XdY = new int[electrodes_numbers * electrodes_numbers];




            // Electrode numbers of the non-silent electrodes, used to name correlogram files.
            int[] text_files_electrodes = new int[nchNS];



            // One slot per lag from -L to +L bins, reused for every pair.
            double[] XYauto = new double[2 * L + 1];

            // The peak is looked for within peak_range bins of lag 0: the range in samples in
            // whole bins, at most L. E.g. 1 ms at 10000 Hz with 1 ms bins gives 1.
            int peak_range = Math.Min(L, max_range_to_look_for_correlation_peak / bin_samples);


            for (int j = 0; j < nchNS; j++)
            {

                text_files_electrodes[j] = int.Parse(Path.GetFileNameWithoutExtension(electrode_files_addresses[non_silent[j]].Substring(electrode_files_addresses[non_silent[j]].LastIndexOf("_") + 1)));


            }



            // Each unordered pair of non-silent electrodes is visited once, with i2 running up to
            // i1; the case i1 == i2 is skipped.
            for (int i1 = 0; i1 < nchNS; i1++)
            {

                if (backgroundWorker1.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }



                int i2 = 0;

                while (i2 < i1 + 1)
                {
                    int bookmark = 0;



                    if (i1 != i2)
                    {

                        int i_2 = 0;
                        int i_1 = 0;

                        // i_1, the electrode with more distinct bins, is the reference walked by
                        // index_time, and i_2 is scanned by start_j. A lag is i_2's bin minus
                        // i_1's bin, so a positive lag means i_2's bin is later.
                        if (array_spiking_activity[i2] > array_spiking_activity[i1])
                        {
                            i_2 = i1;
                            i_1 = i2;
                        }
                        else
                        {
                            i_2 = i2;
                            i_1 = i1;
                        }


                        // Both pointers start at their electrode's first bin in the compacted
                        // train.
                        int index_time = start_positions[i_1];

                        int start_j = start_positions[i_2];




                        int jmax = array_spiking_activity[i_2];
                        int imax = array_spiking_activity[i_1];


                        double div = 0;
                        int D = L - peak_range;

                        double ra;



                        if (backgroundWorker1.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }


                        // The correlogram is shared across pairs, so it is cleared first.
                        for (int ii = 0; ii < 2 * L + 1; ii++)
                            XYauto[ii] = 0;





                        if (backgroundWorker1.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }


                        // The sweep ends when start_j passes i_2's last bin with no bookmark held,
                        // or when i_1 runs out, which parks start_j at that end. Both trains
                        // ascend, so an i_2 bin before one reference's window is before every
                        // later window as well. Rewinding no further than the bookmark therefore
                        // misses nothing.
                        while (start_j < start_positions[i_2] + jmax || bookmark != 0)
                        {



                            // i_2 is used up while a bookmark is held: rewind to it and move on to
                            // the next reference bin.
                            if (bookmark != 0 && start_j == start_positions[i_2] + jmax)
                            {
                                start_j = bookmark;
                                bookmark = 0;
                                index_time++;

                                if (index_time == imax + start_positions[i_1])
                                {
                                    start_j = jmax + start_positions[i_2];
                                    continue;
                                }

                            }




                            // This i_2 bin lies more than L after the reference, and so do all
                            // bins after it. The scan returns to the bookmark if one is held and
                            // advances the reference; running out of reference bins ends the
                            // sweep.
                            if (final_spike_train[start_j] > final_spike_train[index_time] + L)
                            {

                                if (bookmark != 0)
                                {
                                    start_j = bookmark;
                                    bookmark = 0;

                                }


                                index_time++;

                                if (index_time == imax + start_positions[i_1])
                                {

                                    start_j = jmax + start_positions[i_2];

                                }


                                continue;




                            }



                            // More than L before the reference, so this bin cannot count for this
                            // or any later reference.
                            if (final_spike_train[start_j] < final_spike_train[index_time] - L)

                            {

                                start_j++;

                                continue;
                            }



                            // Inside the window, one coincidence goes to slot lag + L: i_2 bin 105
                            // against reference bin 100 with L 50 lands in slot 55.
                            XYauto[final_spike_train[start_j] - final_spike_train[index_time] + L]++;


                            // With a bookmark held, later bins are counted only for the current
                            // reference.
                            if (bookmark != 0)
                            {
                                start_j++;

                            }

                            else if ((index_time + 1) == imax + start_positions[i_1])
                            {
                                // On the last reference bin there is no next window to bookmark
                                // for.
                                start_j++;

                                continue;
                            }


                            else if (final_spike_train[start_j] >= final_spike_train[index_time + 1] - L && final_spike_train[start_j] <= final_spike_train[index_time + 1] + L)

                            {
                                // The first i_2 bin that also lies within ±L of the next reference
                                // bin becomes the rewind point.
                                bookmark = start_j;

                                start_j++;

                            }
                            else
                            {


                                start_j++;



                            }






                        }



                        // Divides by the geometric mean of the two bin counts: 100 and 25 bins
                        // give 50.
                        ra = Math.Sqrt(imax * jmax);


                        for (int ii = 0; ii < 2 * L + 1; ii++)
                        {
                            XYauto[ii] = XYauto[ii] / ra;
                        }



                        // Mean over all 2L+1 lags, the baseline the peak is measured from.
                        double A = XYauto.Average();

                        // div starts at 0, so only a strictly larger deviation moves D. A flat
                        // correlogram leaves D at L - peak_range, i.e. lag -peak_range.
                        double F = 0;
                        for (int u = L - peak_range; u < L + peak_range + 1; u++)
                        {
                            F = XYauto[u] - A;
                            if (Math.Abs(F) > Math.Abs(div))
                            {
                                div = F;
                                D = u;
                            }
                        }


                        // The value goes into both cells of the pair, while the delay is D - L in
                        // one cell and L - D in the other: a peak at slot 45 with L 50 stores -5
                        // at (i_2, i_1) and 5 at (i_1, i_2).
                        LXX[non_silent[i_2] + non_silent[i_1] * electrodes_numbers] = div;
                        XdY[non_silent[i_2] + non_silent[i_1] * electrodes_numbers] = D - L;



                        LXX[non_silent[i_1] + non_silent[i_2] * electrodes_numbers] = div;
                        XdY[non_silent[i_1] + non_silent[i_2] * electrodes_numbers] = -D + L;




                        // The next lines are use to save the Corellogram of each electrode.
                        if (checkBox1.Checked)
                        {

                            // Each pair appends a block to the file named after i2's electrode: a
                            // line with i1's electrode number, then 2L+1 values whose lag sign
                            // follows the i_1/i_2 roles. Because of FileMode.Append, a rerun into
                            // the same folder adds to what is already there.
                            FileStream newFile = new FileStream(results_folder + "/r" + set_name + '_' + text_files_electrodes[i2] + ".txt", FileMode.Append);
                            StreamWriter writeText = new StreamWriter(newFile);

                            writeText.Write(text_files_electrodes[i1]);
                            writeText.WriteLine();

                            for (int ii = 0; ii < 2 * L + 1; ii++)
                            {
                                // Replace keeps a dot as the decimal mark whatever the culture.
                                writeText.Write(XYauto[ii].ToString().Replace(",", "."));
                                writeText.Write(writeText.NewLine);
                            }


                            writeText.Dispose();
                            newFile.Close();
                        }

                    }

                    i2++;

                }

            }








            // silenti holds nch - nchNS entries, because both counts come from the same
            // firing-rate test; the rows and columns of those electrodes are set to 0.
            for (int i = 0; i < nch - nchNS; i++)
            {
                for (int j = 0; j < electrodes_numbers; j++)
                {

                    LXX[silenti[i] * electrodes_numbers + j] = 0;
                    LXX[j * electrodes_numbers + silenti[i]] = 0;


                }

            }




            // FileMode.Create replaces the outputs of an earlier run with the same parameters.
            FileStream SymN = new FileStream(results_folder + "\\CC_Symmetric.txt", FileMode.Create);

            FileStream SymN_bin = new FileStream(results_folder + "\\CC_Symmetric.bin", FileMode.Create);

            FileStream Delay_bin = new FileStream(results_folder + "\\Delay.bin", FileMode.Create);


            FileStream Direct = new FileStream(results_folder + "\\CC_directed.txt", FileMode.Create);

            FileStream Direct_bin = new FileStream(results_folder + "\\CC_directed.bin", FileMode.Create);



            StreamWriter SymN_txt = new StreamWriter(SymN);
            StreamWriter Direct_txt = new StreamWriter(Direct);


            System.IO.BinaryWriter Symm_bin = new System.IO.BinaryWriter(SymN_bin);
            System.IO.BinaryWriter Delay_binary = new System.IO.BinaryWriter(Delay_bin);

            System.IO.BinaryWriter Direct_bin_writer = new System.IO.BinaryWriter(Direct_bin);




            // nonzeros drops the diagonal and the silent rows and columns, so the mean and
            // standard deviation come from the computed pairs, each counted once in each triangle.
            // Any value below mean + n * std becomes 0: mean 0.02, std 0.01 and n 2 give a cut-off
            // of 0.04.
            if ( checkBox2.Checked)
            {
                double[] LXX_withoutzeros = to_elect.nonzeros(LXX);
                double cut_off = LXX_withoutzeros.Mean() + n_thresh * LXX_withoutzeros.StandardDeviation();

                for (int i = 0; i < electrodes_numbers * electrodes_numbers; i++)
                    if (LXX[i] < cut_off)
                        LXX[i] = 0;
            }






            // Cell (hj, ii) is written as row hj, column ii of the text and binary matrices. Text
            // cells end with a tab and rows with a line break; binary cells are 8-byte doubles
            // with no separators.
            for (int hj = 0; hj < electrodes_numbers; hj++)
            {
                for (int ii = 0; ii < electrodes_numbers; ii++)
                {

                    SymN_txt.Write((LXX[hj + ii * electrodes_numbers].ToString() + '\t').Replace(",", "."));
                    Symm_bin.Write(LXX[hj + ii * electrodes_numbers]);

                    // A positive delay sets the directed matrix value to 0.
                    if (XdY[hj + ii * electrodes_numbers] > 0)
                        LXX[hj + ii * electrodes_numbers] = 0;



                    // Delays are written as 4-byte integers in bins, in the same cell order.
                    Delay_binary.Write(XdY[hj + ii * electrodes_numbers]);


                    // The symmetric value for this cell was written before the zeroing above, and
                    // each cell is visited once, so the symmetric outputs keep every value. A
                    // pair's two cells hold opposite delays, so the directed matrix keeps only the
                    // cell with the non-positive delay, or both cells when the delay is 0.
                    Direct_txt.Write((LXX[hj + ii * electrodes_numbers].ToString() + '\t').Replace(",", "."));

                    Direct_bin_writer.Write(LXX[hj + ii * electrodes_numbers]);
                }

                SymN_txt.WriteLine();
                Direct_txt.WriteLine();


            }




            SymN_txt.Close();
            Symm_bin.Close();



            Direct_txt.Close();
            Direct_bin_writer.Close();

            Delay_binary.Close();


            // After a cancel request the end time is left as it was; otherwise this set's end time
            // is shown, so after a run the box shows the last set's.
            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            else
            {


                DateTime date_end_cross_correlation = System.DateTime.Now;

                updatetextbox(date_end_cross_correlation.ToString(), textBox10);


            }



        }





        /// <summary>
        /// Text-format version for one set, with the same ordering, bin packing and pair sweep as
        /// compute_cross_time. Here each correlogram slot is the covariance of the two 0/1 bin
        /// trains at that lag, divided by (number_bins - 1) times their standard deviations, which
        /// makes the values Pearson-style correlation coefficients. Files are lines of text: sample
        /// count, spike count, then one spike sample position per line. It also moves the per-set
        /// progress bar after each reference electrode.
        /// </summary>
        private void compute_cross_time_2(DoWorkEventArgs e, int L, float mfr, float window, int[] silenti, int number_bins, int bin_samples, string address, int nchNS, float bin, float fs, int nsamples, int n, LibraryRalmetec.add_on_function to_sort_electrodes, int[] non_silent, int max_range_to_look_for_correlation_peak, double n_thresh)
        {

            CultureInfo culture = new CultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = culture;


            string set_name = Path.GetFileName(address);


            // Same ordering as in backgroundWorker1_DoWork, which non_silent and silenti index
            // into.
            string[] electrode_files = Directory.GetFiles(address);
            string[] electrode_files_addresses = new string[electrode_files.Length];

            int electrodes_numbers = electrode_files_addresses.Length;




            int[] to_sort = new int[electrode_files_addresses.Length];


            for (int j = 0; j < electrode_files_addresses.Length; j++)
                to_sort[j] = int.Parse(Path.GetFileNameWithoutExtension(electrode_files[j].Substring(electrode_files[j].LastIndexOf("_") + 1)));


            Array.Sort(to_sort);
            id_el = to_sort;


            for (int j = 0; j < electrode_files_addresses.Length; j++)
            {

                int found = to_sort_electrodes.electrode_find_file_position(electrode_files, to_sort[j].ToString());

                if (found == -1)

                    electrode_files_addresses[j] = electrode_files[j];


                else
                    electrode_files_addresses[j] = electrode_files[found];




            }




            System.IO.FileStream recording_file_stream_first_electrode = new System.IO.FileStream(electrode_files_addresses[0], System.IO.FileMode.Open);
            int n_samples = 0;



            System.IO.StreamReader reader_single_recording_electrode_first_electrode = new System.IO.StreamReader(recording_file_stream_first_electrode);
            // The first line, the sample count, is read from the first file only.
            n_samples = int.Parse(reader_single_recording_electrode_first_electrode.ReadLine());
            reader_single_recording_electrode_first_electrode.Dispose();



            int nch = electrode_files_addresses.Length;


            recording_file_stream_first_electrode.Close();

            int total_mfr_spike = 0;
            int spike_count = 0;

            int[] array_locator_electrode = new int[electrodes_numbers];

            LibraryRalmetec.add_on_function to_elect = new LibraryRalmetec.add_on_function();

            int[] array_spiking_activity = new int[electrodes_numbers];



            for (int j = 0; j < electrodes_numbers; j++)
            {


                System.IO.FileStream single_recording_electrode_stream = new System.IO.FileStream(electrode_files_addresses[j], System.IO.FileMode.Open);


                System.IO.StreamReader single_recording_electrode_stream_reader = new System.IO.StreamReader(single_recording_electrode_stream);
                // Skips the sample count line; the next line holds the spike count.
                single_recording_electrode_stream_reader.ReadLine();
                spike_count = int.Parse(single_recording_electrode_stream_reader.ReadLine());



                // This must match the test in backgroundWorker1_DoWork, because the compacted
                // counts are paired by position with non_silent and nchNS comes from there. A file
                // with a count of 0 never passes, since nonzeros would drop it here and shift that
                // pairing.
                if (spike_count > 0 && spike_count / ((float)n_samples / fs) >= mfr)
                {
                    array_spiking_activity[j] = spike_count;

                    total_mfr_spike = total_mfr_spike + spike_count;
                    // Running spike total through this electrode, later the end of its spikes in
                    // the raw buffer.
                    array_locator_electrode[j] = total_mfr_spike;


                }


                single_recording_electrode_stream_reader.Dispose();
                single_recording_electrode_stream.Close();


            }

            array_locator_electrode = to_elect.nonzeros(array_locator_electrode);
            array_spiking_activity = to_elect.nonzeros(array_spiking_activity);



            int spike_bin = 0;

            // Raw buffer with one slot per spike; slots of repeated bins stay 0.
            int[] final_spike_train = new int[total_mfr_spike];

            int[] start_positions = new int[nchNS];
            int[] beg_ic = new int[nchNS];


            // Raw start offset of each non-silent electrode: counts 4 and 6 give offsets 0 and 4.
            for (int j = 1; j < nchNS; j++)
                beg_ic[j] = array_locator_electrode[j - 1];

            int last_bin = 0;



            for (int j = 0; j < nchNS; j++)
            {

                // using closes the file also when a line does not parse.
                using (System.IO.FileStream recording_file_stream_non_silent_electrode = new System.IO.FileStream(electrode_files_addresses[non_silent[j]], System.IO.FileMode.Open))
                {

                    System.IO.StreamReader reader_all_recording_electrodes = new System.IO.StreamReader(recording_file_stream_non_silent_electrode);
                    // Skips the two header lines.
                    reader_all_recording_electrodes.ReadLine();
                    reader_all_recording_electrodes.ReadLine();


                    // Spike samples are taken as 1-based. With bin_samples 10, samples 1 to 10 map to
                    // bin 1 and sample 11 to bin 2.
                    spike_bin = (int.Parse(reader_all_recording_electrodes.ReadLine()) - 1) / bin_samples + 1;
                    final_spike_train[beg_ic[j]] = spike_bin;
                    last_bin = spike_bin;



                    for (int ii = 1; ii < array_spiking_activity[j]; ii++)
                    {

                        spike_bin = (int.Parse(reader_all_recording_electrodes.ReadLine()) - 1) / bin_samples + 1;

                        // Only the first spike of each bin is stored; the others leave a 0 in the
                        // buffer, which nonzeros removes later. This relies on the spikes in the file
                        // ascending. Bins start at 1, so zero only marks the gaps.
                        if (spike_bin != last_bin)
                        {

                            final_spike_train[beg_ic[j] + ii] = spike_bin;

                            last_bin = spike_bin;
                        }

                    }

                    // Later electrodes' slots are still 0, so this length is where this electrode
                    // ends in the compacted train and where the next one starts.
                    int[] non_zero_items = to_elect.nonzeros(final_spike_train);
                    array_spiking_activity[j] = non_zero_items.Length - start_positions[j];

                    if (j != nchNS - 1)
                        start_positions[j + 1] = non_zero_items.Length;

                    reader_all_recording_electrodes.Dispose();
                    recording_file_stream_non_silent_electrode.Close();
                }


            }



            // After compaction each electrode's distinct bins lie back to back.
            final_spike_train = to_elect.nonzeros(final_spike_train);
            if (nchNS > 0) start_positions[0] = 0;




            // Folder named from the parameters under the set folder; with the en-US culture 0.1 is
            // written with a dot.
            string results_folder = address + "/NormCorr_TD_" + mfr + "-" + bin + "-" + window + "msec" + "/NormCorr" + set_name;
            Directory.CreateDirectory(results_folder);




            // Full electrode matrix, cell (a, b) at a + b * n; silent electrodes keep 0.
            double[] LXX = new double[electrodes_numbers * electrodes_numbers];

            int[] XdY = new int[electrodes_numbers * electrodes_numbers];




            int[] text_files_electrodes = new int[nchNS];



            double[] XYauto = new double[2 * L + 1];

            // The peak is looked for within peak_range bins of lag 0: the range in samples in
            // whole bins, at most L. E.g. 1 ms at 10000 Hz with 1 ms bins gives 1.
            int peak_range = Math.Min(L, max_range_to_look_for_correlation_peak / bin_samples);


            for (int j = 0; j < nchNS; j++)
            {

                // Electrode number parsed from each non-silent file name, for the correlogram file
                // names.
                text_files_electrodes[j] = int.Parse(Path.GetFileNameWithoutExtension(electrode_files_addresses[non_silent[j]].Substring(electrode_files_addresses[non_silent[j]].LastIndexOf("_") + 1)));


            }





            // Per-pair bin firing probabilities and train standard deviations, recomputed for each
            // pair.
            double fr_1 = 0;
            double fr_0 = 0;
            double rad_0 = 0;
            double rad_1 = 0;





            // Each unordered pair once, with i2 below i1. After each i1 the bar shows i1 + 1 of
            // nchNS, although iteration i1 handles i1 pairs.
            for (int i1 = 0; i1 < nchNS; i1++)
            {

                if (backgroundWorker1.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }



                int i2 = 0;

                while (i2 < i1 + 1)
                {
                    int bookmark = 0;



                    if (i1 != i2)
                    {

                        int i_2 = 0;
                        int i_1 = 0;

                        // As in the binary version, i_1 is the electrode with more distinct bins
                        // and i_2 the other; a lag is i_2's bin minus i_1's.
                        if (array_spiking_activity[i2] > array_spiking_activity[i1])
                        {
                            i_2 = i1;
                            i_1 = i2;
                        }
                        else
                        {
                            i_2 = i2;
                            i_1 = i1;
                        }



                        // Probability of a spike in a bin: 6000 occupied bins out of 60000 give
                        // 0.1.
                        fr_1 = array_spiking_activity[i_2] / (double)number_bins;
                        fr_0 = array_spiking_activity[i_1] / (double)number_bins;
                        // count / number_bins equals the rate f, so this reduces to sqrt(f - f *
                        // f) = sqrt(f(1 - f)), the standard deviation of a 0/1 train: f 0.1 gives
                        // 0.3.
                        rad_0 = Math.Sqrt(fr_0 * fr_0 + 1.0 / number_bins * array_spiking_activity[i_1] * (1 - 2 * fr_0));
                        rad_1 = Math.Sqrt(fr_1 * fr_1 + 1.0 / number_bins * array_spiking_activity[i_2] * (1 - 2 * fr_1));


                        int index_time = start_positions[i_1];

                        int start_j = start_positions[i_2];




                        int jmax = array_spiking_activity[i_2];
                        int imax = array_spiking_activity[i_1];


                        double normalization = 0;



                        if (backgroundWorker1.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }


                        for (int ii = 0; ii < 2 * L + 1; ii++)
                            XYauto[ii] = 0;



                        // The covariance at each lag is the sum over overlapping bins of (x -
                        // fr_0)(y - fr_1). It is built in three layers: a baseline of fr_0 * fr_1
                        // for each overlapping bin pair, per-spike corrections, and
                        // per-coincidence terms. These three loops add the baseline, counting
                        // fewer overlapping pairs for the lags near either end of the range.
                        for (int fr = 0; fr < L; fr++)
                        {
                            for (int fr_2 = L - fr; fr_2 < 2 * L + 1; fr_2++) XYauto[fr_2] = fr_1 * fr_0 + XYauto[fr_2];
                        }

                        for (int fr = number_bins - L; fr < number_bins; fr++)
                        {
                            for (int fr_2 = 0; fr_2 < L + 1 + number_bins - fr; fr_2++) XYauto[fr_2] = fr_1 * fr_0 + XYauto[fr_2];
                        }

                        for (int fr = 0; fr < 2 * L + 1; fr++)
                            XYauto[fr] = XYauto[fr] + (number_bins - 2 * L) * fr_1 * fr_0;



                        if (backgroundWorker1.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }



                        // Each bin of i_1 swaps its baseline term for the spike-against-empty
                        // term: (1 - fr_0) * -fr_1 - fr_1 * fr_0 adds a net -fr_1 per bin at every
                        // lag. The next loop does the same for i_2 with -fr_0.
                        for (int fr = 0; fr < imax; fr++)
                            for (int fr_2 = 0; fr_2 < 2 * L + 1; fr_2++) XYauto[fr_2] = XYauto[fr_2] + (1 - fr_0) * -fr_1 - fr_1 * fr_0;

                        for (int fr = 0; fr < jmax; fr++)
                            for (int fr_2 = 0; fr_2 < 2 * L + 1; fr_2++) XYauto[fr_2] = XYauto[fr_2] + (1 - fr_1) * -fr_0 - fr_1 * fr_0;




                        // Sweep over both ascending bin trains. For each reference bin, every i_2
                        // bin within ±L adds to the correlogram. bookmark marks the first i_2
                        // bin that also lies within ±L of the next reference bin, so the scan
                        // rewinds there instead of to the start. 0 means no bookmark is held.
                        while (start_j < start_positions[i_2] + jmax || bookmark != 0)
                        {



                            // i_2 is used up while a bookmark is held: rewind there and take the
                            // next reference bin.
                            if (bookmark != 0 && start_j == start_positions[i_2] + jmax)
                            {
                                start_j = bookmark;
                                bookmark = 0;
                                index_time++;

                                if (index_time == imax + start_positions[i_1])
                                {
                                    start_j = jmax + start_positions[i_2];
                                    continue;
                                }

                            }




                            // i_2 has moved more than L past the reference: the scan restores the
                            // bookmark and advances the reference, and the sweep ends once i_1
                            // runs out.
                            if (final_spike_train[start_j] > final_spike_train[index_time] + L)
                            {

                                if (bookmark != 0)
                                {
                                    start_j = bookmark;
                                    bookmark = 0;

                                }


                                index_time++;

                                if (index_time == imax + start_positions[i_1])
                                {

                                    start_j = jmax + start_positions[i_2];

                                }


                                continue;




                            }



                            // Before this reference's window, and therefore before every later
                            // one.
                            if (final_spike_train[start_j] < final_spike_train[index_time] - L)

                            {

                                start_j++;

                                continue;
                            }



                            // For a coincident pair this added term sums to exactly 1. Together
                            // with the baseline and both spike corrections already added, the pair
                            // contributes (1 - fr_0)(1 - fr_1), the product of the two centred
                            // values.
                            XYauto[final_spike_train[start_j] - final_spike_train[index_time] + L] = XYauto[final_spike_train[start_j] - final_spike_train[index_time] + L] + (1 - fr_0) * (1 - fr_1) - (1 - fr_1) * -fr_0 - (1 - fr_0) * -fr_1 + fr_0 * fr_1;


                            if (bookmark != 0)
                            {
                                start_j++;

                            }

                            else if ((index_time + 1) == imax + start_positions[i_1])
                            {
                                start_j++;

                                continue;
                            }


                            else if (final_spike_train[start_j] >= final_spike_train[index_time + 1] - L && final_spike_train[start_j] <= final_spike_train[index_time + 1] + L)

                            {
                                // The first i_2 bin that also falls inside the next reference's
                                // window.
                                bookmark = start_j;

                                start_j++;

                            }
                            else
                            {


                                start_j++;



                            }






                        }



                        // (number_bins - 1) times both standard deviations turns the covariance
                        // into a correlation: 60000 bins with deviations 0.3 and 0.2 give 59999 *
                        // 0.06, about 3600.
                        normalization = (number_bins - 1) * rad_0 * rad_1;


                        double div_minimo = 0;
                        double div = 0;
                        int D = L - peak_range;
                        int D_min = L - peak_range;


                        for (int ii = 0; ii < 2 * L + 1; ii++)
                        {
                            XYauto[ii] = XYauto[ii] / normalization;
                        }

                        // div tracks the maximum and div_minimo the minimum. The one with the
                        // larger magnitude wins below and keeps its sign. Ties keep the earliest
                        // lag, and a flat correlogram yields index L - peak_range, i.e. lag
                        // -peak_range.
                        div = div_minimo = XYauto[L - peak_range];

                        for (int ii = L - peak_range; ii < L + peak_range + 1; ii++)
                        {
                            if (XYauto[ii] > div)
                            {
                                div = XYauto[ii];
                                D = ii;
                            }

                            if (XYauto[ii] < div_minimo)
                            {
                                div_minimo = XYauto[ii];
                                D_min = ii;
                            }


                        }

                        if (Math.Abs(div_minimo) > Math.Abs(div))
                        {
                            div = div_minimo;
                            D = D_min;
                        }

                        // A peak at slot 53 with L 50 stores delay 3 at (i_2, i_1) and -3 at (i_1,
                        // i_2); the value goes into both cells.
                        LXX[non_silent[i_2] + non_silent[i_1] * electrodes_numbers] = div;
                        XdY[non_silent[i_2] + non_silent[i_1] * electrodes_numbers] = D - L;



                        LXX[non_silent[i_1] + non_silent[i_2] * electrodes_numbers] = div;
                        XdY[non_silent[i_1] + non_silent[i_2] * electrodes_numbers] = -D + L;




                        // The next lines are use to save the Corellogram of each electrode.
                        if (checkBox1.Checked)
                        {

                            // Appends this pair's block to the file named after i2's electrode: a
                            // line with i1's electrode number, then the 2L+1 normalised values
                            // from lag -L to +L.
                            FileStream newFile = new FileStream(results_folder + "/r" + set_name + '_' + text_files_electrodes[i2] + ".txt", FileMode.Append);
                            StreamWriter writeText = new StreamWriter(newFile);

                            writeText.Write(text_files_electrodes[i1]);
                            writeText.WriteLine();

                            for (int ii = 0; ii < 2 * L + 1; ii++)
                            {
                                writeText.Write(XYauto[ii].ToString().Replace(",", "."));
                                writeText.Write(writeText.NewLine);
                            }


                            writeText.Dispose();
                            newFile.Close();
                        }

                    }

                    i2++;

                }


                try
                {

                    // Per-set progress over reference electrodes: i1 = 4 of 10 gives 50%, and the
                    // box shows the floored value.
                    double per2 = (i1 + 1.0) / (double)nchNS * 100.0;
                    int DONE2 = (int)Math.Floor(per2);
                    updateProgressbar(DONE2, progressBar1);
                    updatetextbox(Convert.ToString(DONE2) + "%", perc);

                }
                catch (Exception)
                {



                    // Only a pending cancel stops the run here; other update failures are ignored.
                    if (backgroundWorker1.CancellationPending)
                    {
                        e.Cancel = true;
                        return;
                    }

                }

            }








            // Rows and columns of the nch - nchNS silent electrodes are set to 0.
            for (int i = 0; i < nch - nchNS; i++)
            {
                for (int j = 0; j < electrodes_numbers; j++)
                {

                    LXX[silenti[i] * electrodes_numbers + j] = 0;
                    LXX[j * electrodes_numbers + silenti[i]] = 0;


                }

            }




            FileStream SymN = new FileStream(results_folder + "\\CC_Symmetric.txt", FileMode.Create);

            FileStream SymN_bin = new FileStream(results_folder + "\\CC_Symmetric.bin", FileMode.Create);

            FileStream Delay_bin = new FileStream(results_folder + "\\Delay.bin", FileMode.Create);


            FileStream Direct = new FileStream(results_folder + "\\CC_directed.txt", FileMode.Create);

            FileStream Direct_bin = new FileStream(results_folder + "\\CC_directed.bin", FileMode.Create);



            StreamWriter SymN_txt = new StreamWriter(SymN);
            StreamWriter Direct_txt = new StreamWriter(Direct);


            System.IO.BinaryWriter Symm_bin = new System.IO.BinaryWriter(SymN_bin);
            System.IO.BinaryWriter Delay_binary = new System.IO.BinaryWriter(Delay_bin);

            System.IO.BinaryWriter Direct_bin_writer = new System.IO.BinaryWriter(Direct_bin);




            // Cut-off from the non-zero values only, mean + n * standard deviation: mean 0.02, std
            // 0.01 and n 2 give 0.04, and n 0 puts the cut-off at the mean.
            if (checkBox2.Checked)
            {
                double[] LXX_withoutzeros = to_elect.nonzeros(LXX);
                double cut_off = LXX_withoutzeros.Mean() + n_thresh * LXX_withoutzeros.StandardDeviation();

                for (int i = 0; i < electrodes_numbers * electrodes_numbers; i++)
                    if (LXX[i] < cut_off)
                        LXX[i] = 0;
            }






            // Same cell order as the binary version: row hj of each output holds LXX[hj + ii * n]
            // for ii from 0 to n - 1.
            for (int hj = 0; hj < electrodes_numbers; hj++)
            {
                for (int ii = 0; ii < electrodes_numbers; ii++)
                {

                    SymN_txt.Write((LXX[hj + ii * electrodes_numbers].ToString() + '\t').Replace(",", "."));
                    Symm_bin.Write(LXX[hj + ii * electrodes_numbers]);

                    // A positive delay sets the directed matrix value to 0.
                    if (XdY[hj + ii * electrodes_numbers] > 0)
                        LXX[hj + ii * electrodes_numbers] = 0;



                    // The zeroing above comes after this cell's symmetric value was written, so
                    // only the directed outputs lose values; of a pair's two cells, the one with
                    // the positive delay is dropped.
                    Delay_binary.Write(XdY[hj + ii * electrodes_numbers]);


                    Direct_txt.Write((LXX[hj + ii * electrodes_numbers].ToString() + '\t').Replace(",", "."));

                    Direct_bin_writer.Write(LXX[hj + ii * electrodes_numbers]);
                }

                SymN_txt.WriteLine();
                Direct_txt.WriteLine();


            }




            SymN_txt.Close();
            Symm_bin.Close();



            Direct_txt.Close();
            Delay_binary.Close();

            Direct_bin_writer.Close();


            if (backgroundWorker1.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            else
            {


                DateTime date_end_cross_correlation = System.DateTime.Now;

                updatetextbox(date_end_cross_correlation.ToString(), textBox10);


            }



        }











        /// <summary>
        /// A matching message returns without reaching base.WndProc, so its default action never
        /// runs; every other message passes through unchanged.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x112 && m.WParam.ToInt32() == 0xF060 ) // to disable Close button
                return;

            if (m.Msg == 0xA1 && m.WParam.ToInt32() == 2) // to disable Move
            {
                return;
            }
            base.WndProc(ref m);

        }






        /// <summary>
        /// Opens the folder holding Log_PC_CC.txt, the parent of the first experiment folder, with
        /// the shell's default handler. The parameter boxes are parsed first, so a box that does
        /// not parse as a number throws before the folder opens. address is overwritten with
        /// form.textBox2's text.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            address = form.textBox2.Text;

            string address2 = Directory.GetParent(address).ToString();
            string set_name = Path.GetFileName(address);



            float fs;
            float mfr;
            float bin;

            float window;


            fs = float.Parse(textBox7.Text);
            window = float.Parse(textBox4.Text);
            mfr = float.Parse(textBox2.Text);
            float range_to_look_for_correlation_peak_ms = float.Parse(textBox6.Text);

            try
            {
                bin = float.Parse(textBox5.Text);


            }
            catch
            {
                bin = 1000.0f / fs;

            }



            string log_folder = Directory.GetParent(form.experiments2[0]).ToString();



            Process.Start(log_folder);



        }



        /// <summary>
        /// Disposes the designer's component container together with the form.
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
        /// Creates and places the controls, sets the defaults (fs 1000 Hz, mean rate 0.1, window 50
        /// ms, bin 1 ms, peak range 1 ms, n 0) and wires the events. The progress controls and Open
        /// Results start hidden until button1_Click and RunWorkerCompleted show them.
        /// backgroundWorker1 supports cancellation but not progress reporting, which goes through
        /// the Invoke helpers instead. With the defaults one bin is one sample, L is 50 and
        /// peak_range is 1.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textBox7 = new System.Windows.Forms.TextBox();
            this.textBox5 = new System.Windows.Forms.TextBox();
            this.textBox4 = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.label13 = new System.Windows.Forms.Label();
            this.textBox10 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.textBox8 = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.Totalexp = new System.Windows.Forms.Label();
            this.procsingleexp = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.perc3 = new System.Windows.Forms.TextBox();
            this.progressBar3 = new System.Windows.Forms.ProgressBar();
            this.button2 = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label14 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.perc = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.textBox12 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.textBox6 = new System.Windows.Forms.TextBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.textBox11 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.checkBox2.Location = new System.Drawing.Point(45, 673);
            this.checkBox2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(134, 21);
            this.checkBox2.TabIndex = 57;
            this.checkBox2.Text = "Thresholded CM\r\n";
            this.checkBox2.UseVisualStyleBackColor = false;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label10.Location = new System.Drawing.Point(43, 592);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(87, 17);
            this.label10.TabIndex = 55;
            this.label10.Text = "Bin Size(ms)";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label9.Location = new System.Drawing.Point(43, 517);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(158, 17);
            this.label9.TabIndex = 54;
            this.label9.Text = "Correlation Window(ms)";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label8.Location = new System.Drawing.Point(45, 353);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(164, 17);
            this.label8.TabIndex = 53;
            this.label8.Text = "Sampling Frequency(Hz)";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label7.Location = new System.Drawing.Point(43, 434);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(229, 17);
            this.label7.TabIndex = 52;
            this.label7.Text = "Minimum Mean Firing Rate(spike/s)";
            // 
            // textBox7
            // 
            this.textBox7.Location = new System.Drawing.Point(45, 380);
            this.textBox7.Margin = new System.Windows.Forms.Padding(4);
            this.textBox7.Name = "textBox7";
            this.textBox7.Size = new System.Drawing.Size(167, 22);
            this.textBox7.TabIndex = 50;
            this.textBox7.Text = "1000";
            // 
            // textBox5
            // 
            this.textBox5.Location = new System.Drawing.Point(45, 622);
            this.textBox5.Margin = new System.Windows.Forms.Padding(4);
            this.textBox5.Name = "textBox5";
            this.textBox5.Size = new System.Drawing.Size(168, 22);
            this.textBox5.TabIndex = 48;
            this.textBox5.Text = "1";
            // 
            // textBox4
            // 
            this.textBox4.Location = new System.Drawing.Point(45, 546);
            this.textBox4.Margin = new System.Windows.Forms.Padding(4);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(167, 22);
            this.textBox4.TabIndex = 47;
            this.textBox4.Text = "50";
            // 
            // textBox2
            // 
            this.textBox2.Location = new System.Drawing.Point(45, 466);
            this.textBox2.Margin = new System.Windows.Forms.Padding(4);
            this.textBox2.Name = "textBox2";
            this.textBox2.Size = new System.Drawing.Size(168, 22);
            this.textBox2.TabIndex = 46;
            this.textBox2.Text = "0.1";
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Location = new System.Drawing.Point(40, 793);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(169, 41);
            this.button1.TabIndex = 45;
            this.button1.Text = "COMPUTE";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label13.Location = new System.Drawing.Point(45, 176);
            this.label13.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(306, 17);
            this.label13.TabIndex = 62;
            this.label13.Text = "End time for the computing of Cross Correlation";
            // 
            // textBox10
            // 
            this.textBox10.Location = new System.Drawing.Point(49, 217);
            this.textBox10.Margin = new System.Windows.Forms.Padding(4);
            this.textBox10.Name = "textBox10";
            this.textBox10.Size = new System.Drawing.Size(167, 22);
            this.textBox10.TabIndex = 61;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label11.Location = new System.Drawing.Point(45, 101);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(171, 17);
            this.label11.TabIndex = 60;
            this.label11.Text = "Start time of the Algorithm";
            // 
            // textBox8
            // 
            this.textBox8.Location = new System.Drawing.Point(51, 133);
            this.textBox8.Margin = new System.Windows.Forms.Padding(4);
            this.textBox8.Name = "textBox8";
            this.textBox8.Size = new System.Drawing.Size(168, 22);
            this.textBox8.TabIndex = 59;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label4.Location = new System.Drawing.Point(41, 57);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(176, 17);
            this.label4.TabIndex = 58;
            this.label4.Text = "Cross Correlation interface";
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // Totalexp
            // 
            this.Totalexp.AutoSize = true;
            this.Totalexp.BackColor = System.Drawing.Color.SaddleBrown;
            this.Totalexp.Location = new System.Drawing.Point(920, 389);
            this.Totalexp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.Totalexp.Name = "Totalexp";
            this.Totalexp.Size = new System.Drawing.Size(121, 17);
            this.Totalexp.TabIndex = 104;
            this.Totalexp.Text = "Total Experiments";
            this.Totalexp.Visible = false;
            // 
            // procsingleexp
            // 
            this.procsingleexp.AutoSize = true;
            this.procsingleexp.BackColor = System.Drawing.Color.SaddleBrown;
            this.procsingleexp.Location = new System.Drawing.Point(884, 156);
            this.procsingleexp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.procsingleexp.Name = "procsingleexp";
            this.procsingleexp.Size = new System.Drawing.Size(195, 17);
            this.procsingleexp.TabIndex = 103;
            this.procsingleexp.Text = "Processing Single Experiment";
            this.procsingleexp.Visible = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.DarkKhaki;
            this.label1.Location = new System.Drawing.Point(1464, 389);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 17);
            this.label1.TabIndex = 102;
            this.label1.Text = "Progress";
            this.label1.Visible = false;
            // 
            // perc3
            // 
            this.perc3.Location = new System.Drawing.Point(1464, 418);
            this.perc3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.perc3.Name = "perc3";
            this.perc3.Size = new System.Drawing.Size(65, 22);
            this.perc3.TabIndex = 101;
            this.perc3.Visible = false;
            // 
            // progressBar3
            // 
            this.progressBar3.BackColor = System.Drawing.SystemColors.Control;
            this.progressBar3.ForeColor = System.Drawing.Color.Yellow;
            this.progressBar3.Location = new System.Drawing.Point(635, 418);
            this.progressBar3.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.progressBar3.Name = "progressBar3";
            this.progressBar3.Size = new System.Drawing.Size(704, 22);
            this.progressBar3.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar3.TabIndex = 100;
            this.progressBar3.Visible = false;
            // 
            // button2
            // 
            this.button2.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(908, 230);
            this.button2.Margin = new System.Windows.Forms.Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(157, 25);
            this.button2.TabIndex = 99;
            this.button2.Text = "Open Results";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Visible = false;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.ForeColor = System.Drawing.Color.Red;
            this.progressBar1.Location = new System.Drawing.Point(635, 190);
            this.progressBar1.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(704, 22);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 98;
            this.progressBar1.Visible = false;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.BackColor = System.Drawing.Color.Yellow;
            this.label14.ForeColor = System.Drawing.Color.Red;
            this.label14.Location = new System.Drawing.Point(940, 122);
            this.label14.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(101, 17);
            this.label14.TabIndex = 97;
            this.label14.Text = "Work Finished!";
            this.label14.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Red;
            this.label3.Location = new System.Drawing.Point(1443, 156);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 17);
            this.label3.TabIndex = 96;
            this.label3.Text = "Progress Cross";
            this.label3.Visible = false;
            // 
            // perc
            // 
            this.perc.Location = new System.Drawing.Point(1464, 190);
            this.perc.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.perc.Name = "perc";
            this.perc.Size = new System.Drawing.Size(65, 22);
            this.perc.TabIndex = 95;
            this.perc.Visible = false;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label17.Location = new System.Drawing.Point(48, 711);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(16, 17);
            this.label17.TabIndex = 106;
            this.label17.Text = "n";
            this.label17.Visible = false;
            // 
            // textBox12
            // 
            this.textBox12.Location = new System.Drawing.Point(51, 738);
            this.textBox12.Margin = new System.Windows.Forms.Padding(4);
            this.textBox12.Name = "textBox12";
            this.textBox12.Size = new System.Drawing.Size(167, 22);
            this.textBox12.TabIndex = 105;
            this.textBox12.Text = "0";
            this.textBox12.Visible = false;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.label6.Location = new System.Drawing.Point(47, 274);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(280, 17);
            this.label6.TabIndex = 108;
            this.label6.Text = "Max range to look for correlation Peak (ms)";
            // 
            // textBox6
            // 
            this.textBox6.Location = new System.Drawing.Point(48, 302);
            this.textBox6.Margin = new System.Windows.Forms.Padding(4);
            this.textBox6.Name = "textBox6";
            this.textBox6.Size = new System.Drawing.Size(167, 22);
            this.textBox6.TabIndex = 107;
            this.textBox6.Text = "1";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new System.Drawing.Point(219, 673);
            this.checkBox1.Margin = new System.Windows.Forms.Padding(4);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(115, 21);
            this.checkBox1.TabIndex = 109;
            this.checkBox1.Text = "Correlograms";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.label18.Location = new System.Drawing.Point(1296, 26);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(20, 17);
            this.label18.TabIndex = 131;
            this.label18.Text = "%";
            this.label18.Visible = false;
            // 
            // textBox11
            // 
            this.textBox11.Location = new System.Drawing.Point(1299, 58);
            this.textBox11.Margin = new System.Windows.Forms.Padding(4);
            this.textBox11.Name = "textBox11";
            this.textBox11.Size = new System.Drawing.Size(38, 22);
            this.textBox11.TabIndex = 130;
            this.textBox11.Visible = false;
            // 
            // NCC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightSkyBlue;
            this.ClientSize = new System.Drawing.Size(1479, 767);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.textBox11);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.textBox6);
            this.Controls.Add(this.label17);
            this.Controls.Add(this.textBox12);
            this.Controls.Add(this.Totalexp);
            this.Controls.Add(this.procsingleexp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.perc3);
            this.Controls.Add(this.progressBar3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.perc);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.textBox10);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.textBox8);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.checkBox2);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.textBox7);
            this.Controls.Add(this.textBox5);
            this.Controls.Add(this.textBox4);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NCC";
            this.Text = "CC_time_domain";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CC_time_domain_FormClosed);
            this.Load += new System.EventHandler(this.CC_time_domain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public delegate void upprogressbar_marquee(ProgressBar progressbar, Boolean state);
    }
}
