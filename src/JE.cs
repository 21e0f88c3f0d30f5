/*
 * Windows Forms tool window that works through every set folder under each selected experiment and
 * reads one spike-train file per electrode. It bins the spike times and, for each ordered pair of
 * trains, builds a histogram of delays from each spike of one train to the next spike of the
 * other, then stores the Shannon entropy of that histogram and a delay derived from it.
 * button1_Click checks the selection state held by form, locks the inputs and starts
 * backgroundWorker1. DoWork does all file reading, computing and writing on the worker thread,
 * reports progress through the Invoke-based helpers, and RunWorkerCompleted shows the end state.
 * With a surrogate count above zero, each train is jittered, re-sorted and re-matched many times
 * to count how often the original entropy is not below the surrogate one. Each set gets a results
 * folder of electrode-by-electrode matrices, and Log_JE.txt with the parameters goes to the parent
 * of the first experiment folder.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Diagnostics;
using System.Diagnostics.SymbolStore;
using System.Windows.Forms.DataVisualization.Charting;
using System.Security.Cryptography;



namespace ToolConnect{
    public partial class JE : Form
    {

        /// <summary>
        /// Public so the owner can replace it; the run reads experiments2, number_experiments,
        /// flag, correct_folder_selected and its two text boxes from whatever instance it holds
        /// when the handlers run.
        /// </summary>
        public Form_main form = new Form_main();
        /// <summary>
        /// Set to each set folder in turn, so after the run it holds the last set processed, which
        /// is what the log records as the peak train folder.
        /// </summary>
        private string address;
        /// <summary>
        /// Loop counters kept as fields; DoWork resets both at the start of each loop that uses
        /// them.
        /// </summary>
        private int num_exp = 0;
        private int num_set = 0;
        /// <summary>
        /// DoWork adds each experiment's set count to the current value and uses the total as the
        /// divisor for the overall progress bar.
        /// </summary>
        private int total_number_of_experimental_set = 0;

        /// <summary>
        /// Sorted electrode numbers of the most recently processed set; only those of the last set
        /// reach Log_JE.txt.
        /// </summary>
        private int[] id_el;

        /// <summary>
        /// Jitters the surrogates. One generator serves them all, since generators made within
        /// the same clock tick share a seed and repeat the same jitter.
        /// </summary>
        private Random rnd = new Random();
 
                
        /// <summary>
        /// Thread safe way-Make a function for the update of the progress bar
        /// </summary>
        /// <param name="step"> value of the progress bar </param>
        /// <param name="progressbar"> ProgressBar structure </param>
        public delegate void updateprogressbar(int step, ProgressBar progressbar);
        /// <summary>
        /// Callable from the worker thread: when the bar belongs to another thread, the call is
        /// re-sent to the UI thread through the same method, where InvokeRequired is false and the
        /// value is set directly.
        /// </summary>
        private void updateProgressbar(int step, ProgressBar progressbar)
        { //thread safe way
            if (progressbar.InvokeRequired)
            {
                // Invoke is synchronous, so the worker waits until the UI thread has applied the
                // value.
                progressbar.Invoke(new updateprogressbar(updateProgressbar), new object[] { step, progressbar });
            }
            else progressbar.Value = step;
        }

        /// <summary>
        /// Thread safe way-Make a function to update the textbox of the bins progress
        /// </summary>
        /// <param name="newText"> string to be updated </param>
        /// <param name="textbox"> textbox structure to be updated </param>
        public delegate void updateTextbox(string str, TextBox textbox);
        /// <summary>
        /// Same marshalling pattern as updateProgressbar, applied to a text box's Text.
        /// </summary>
        private void updatetextbox(string newText, TextBox textbox)
        {
            if (textbox.InvokeRequired)
            {
                // Re-enters this method on the UI thread, which then takes the else branch.
                textbox.Invoke(new updateTextbox(updatetextbox), new object[] { newText, textbox });
            }
            else textbox.Text = newText;
        }

        
        /// <summary>
        /// The designer code must run first, since every handler below uses the controls it
        /// creates.
        /// </summary>
        public JE()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Thread safe way-Make a function to update the visibility of the label structures
        /// </summary>
        /// <param name="lab"> Label structure</param>
        /// <param name="state">true or false</param>
        public delegate void uplabel(Label lab, bool state);
        /// <summary>
        /// Same marshalling pattern for a label's Visible flag; used by RunWorkerCompleted.
        /// </summary>
        private void upLabel(Label lab, bool state)
        {
            if (lab.InvokeRequired)
            {
                lab.Invoke(new uplabel(upLabel), new object[] { lab, state });
            }
            else lab.Visible = state;
        }

        /// <summary>
        /// Thread safe way-Make a function to update the visibility of the buttons structures
        /// </summary>
        /// <param name="button"> Button structure</param>
        /// <param name="state">true or false</param>
        public delegate void upbutton(Button button, bool state);
        /// <summary>
        /// Same marshalling pattern for a button's Visible flag.
        /// </summary>
        private void upButton(Button button, bool state)
        {
            if (button.InvokeRequired)
            {
                button.Invoke(new upbutton(upButton), new object[] { button, state });
            }
            else button.Visible = state;
        }

        
        /// <summary>
        /// Re-applies the window arrangement stored in form.flag once this window opens: 0 or 3
        /// call the full-window handler, 1 the vertical tiling and 2 the horizontal tiling; any
        /// other value leaves the layout as it is.
        /// </summary>
        private void JE_Load(object sender, EventArgs e)
        {
            
            if ((form.flag == 0) || (form.flag == 3))
            {
                form.fullWindowToolStripMenuItem_CheckedChanged(form, e);
            }
            else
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

        /// <summary>
        /// Tears the window down, asks a running worker to stop, and re-applies the same
        /// arrangement as JE_Load so the remaining windows are laid out again.
        /// </summary>
        private void JE_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Dispose runs before the worker check; a cancel request only sets
            // CancellationPending, which DoWork polls at its pair loops and around its progress
            // updates.
            Dispose();
            if (backgroundWorker1.IsBusy) backgroundWorker1.CancelAsync();
            // A new Form_main instance, separate from form; it is the one Activate is called on
            // below.
            Form_main mc = new Form_main();

            if ((form.flag == 0) || (form.flag == 3))
            {
                form.fullWindowToolStripMenuItem_CheckedChanged(form, e);
            }
            else
                if (form.flag == 1)
                {
                    form.tileVerticallyToolStripMenuItem_Click(form, e);
                }
                else
                    if (form.flag == 2)
                    {
                        form.tileHorizzontallyToolStripMenuItem_Click(form, e);
                    }

            // Activates the instance created above, not the one stored in form.
            mc.Activate();
        }

        /// <summary>
        /// Evaluate the correlation and prepare the architecture to plot (also saving data)
        /// This function use background worker to procees, updating in particular the progress of the algorithm
        /// </summary>
        /// <param name="e"> is needed in case of cancel proecess</param>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            // en-US makes double.Parse accept a dot as the decimal separator and makes the numbers
            // written to files and folder names use a dot as well.
            System.Globalization.CultureInfo culture = new System.Globalization.CultureInfo("en-US");
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;

            // Unparsable sampling frequency or minimum rate throws here and ends the run, which
            // RunWorkerCompleted then reports.
            double FrSampling = double.Parse(textBox2.Text);            
            double fr_min = double.Parse(textBox1.Text);
            double bin;
            try
            {
                bin = double.Parse(textBox3.Text);
            }
            catch
            {
                // Falls back to one sampling period in milliseconds; at 10000 Hz that is 0.1 ms.
                bin = 1000 / FrSampling;
            }

            int progresso = 0;

            // First pass only counts sets so the overall progress can be expressed as a
            // percentage.
            for (num_exp = 0; num_exp < form.number_experiments; num_exp++)
            {
                string exp_path = form.experiments2[num_exp];
                // Each experiment folder is expected to have at least one subfolder; the first one
                // returned holds the set folders, one per recording set.
                string foldertopeak = Directory.GetDirectories(exp_path)[0];
                string[] folders_experiments = Directory.GetDirectories(foldertopeak);
                total_number_of_experimental_set = folders_experiments.Length + total_number_of_experimental_set;
            }

            for (num_exp = 0; num_exp < form.number_experiments; num_exp++)
            {

                string exp_path = form.experiments2[num_exp];
                string foldertopeak = Directory.GetDirectories(exp_path)[0];
                string[] folders_experiments = Directory.GetDirectories(foldertopeak);
                // Second pass does the actual work, set by set, in the same folder order as the
                // counting pass.
                int num_set_experiment = folders_experiments.Length;

                for (num_set = 0; num_set < num_set_experiment; num_set++)
                {


                    address = folders_experiments[num_set];
                    string[] elfiles = Directory.GetFiles(address);
                    string[] elname = new string[elfiles.Length];


                    int[] numeros = new int[elname.Length];

                    // The electrode number is the text after the last underscore in the full path,
                    // with its extension removed; for example a file ending in "_12.txt" gives 12.
                    // Any file without such a number makes Int32.Parse throw and ends the run.
                    for (int ll = 0; ll < elname.Length; ll++) numeros[ll] = Int32.Parse(Path.GetFileNameWithoutExtension(elfiles[ll].Substring(elfiles[ll].LastIndexOf("_") + 1)));
                    Array.Sort(numeros);
                    // Kept in a field so the log can list the electrodes after all loops finish.
                    id_el = numeros;

                    LibraryRalmetec.add_on_function funz1 = new LibraryRalmetec.add_on_function();
                    // Orders the files by electrode number; when the lookup returns -1, the file
                    // at the same position in the unsorted listing is used instead.
                    for (int s = 0; s < elname.Length; s++)
                    {
                        int pos = funz1.electrode_find_file_position(elfiles, numeros[s].ToString());
                        if (pos == -1) elname[s] = elfiles[s]; else elname[s] = elfiles[pos];
                    }

                    
                    string type = "";
                    // The whole first path is searched, so "txt" anywhere in it selects the text
                    // format for every file of the set.
                    if (elname[0].Contains("txt")) type = "text"; else type = "bin";

                    //timelenght
                    FileStream ioTL = new FileStream(elname[0], FileMode.Open);
                    // Both formats start with the recording length in samples, then the spike
                    // count, then one spike sample per entry; only the first file's length is read
                    // and it is used for every file's rate.
                    int lent, timelenght;
                    if (type == "text")
                    {
                        StreamReader imuox0 = new StreamReader(ioTL);
                        lent = elname.Length;
                        timelenght = int.Parse(imuox0.ReadLine());
                        imuox0.Dispose();
                    }
                    else
                    {
                        BinaryReader jio = new BinaryReader(ioTL);
                        lent = elname.Length;
                        timelenght = jio.ReadInt32();
                        jio.Dispose();
                    }
                    ioTL.Close();




                    int ll2;
                    // ns accumulates the spike counts of the files that pass the rate filter and
                    // becomes the size of the combined spike array.
                    int ns = 0;
                    int[] lfirst = new int[lent];
                    LibraryRalmetec.add_on_function funz2 = new LibraryRalmetec.add_on_function();
                    int[] nzelid = new int[lent];
                    int[] nzdlen = new int[lent];
                    int[] nznnz = new int[lent];

                    // Stores ids as l + 1 so that a zero always means "slot not used", which lets
                    // nonzeros drop the unused entries while keeping the kept ones in electrode
                    // order.
                    for (int l = 0; l < lent; l++)
                    {
                        //opendouble file

                        FileStream ioTN = new FileStream(elname[l], FileMode.Open);

                        if (type == "text")
                        {
                            StreamReader imuo1 = new StreamReader(ioTN);
                            imuo1.ReadLine(); //salto intestazione

                            ll2 = int.Parse(imuo1.ReadLine());   // e leggo subento il valore del tren
                            // Mean rate = spike count / duration in seconds. For example, 600000
                            // samples at 10000 Hz is 60 s, so 6 spikes give 0.1 spike/s and pass a
                            // threshold of 0.1. A file with no spike is left out even at 0.
                            if (ll2 > 0 && ll2 / (timelenght / FrSampling) >= fr_min)
                            {
                                nzelid[l] = l + 1;
                                nzdlen[l] = ll2;
                                // Running end offset of this file within the combined array; for
                                // counts 5, 3 and 4 the ends are 5, 8 and 12.
                                lfirst[l] = ns + ll2; //con questo indico quando comincia il prossimo file, ovvero l'id dell'ultimo un file +1
                                ns = ns + ll2; //diciamo che con questo indico il variare delle lunghezze dei reali file di spike train, cioè li allungo progr
                            }
                            else nznnz[l] = l + 1;

                            imuo1.Dispose();
                            ioTN.Close();
                        }
                        else
                        {
                            BinaryReader jio = new BinaryReader(ioTN);
                            jio.ReadInt32();
                            ll2 = jio.ReadInt32();   // e leggo subento il valore del tren
                            if (ll2 > 0 && ll2 / (timelenght / FrSampling) >= fr_min)
                            {
                                nzelid[l] = l + 1;
                                nzdlen[l] = ll2;
                                lfirst[l] = ns + ll2; //con questo indico quando comincia il prossimo file, ovvero l'id dell'ultimo un file +1
                                ns = ns + ll2; //diciamo che con questo indico il variare delle lunghezze dei reali file di spike train, cioè li allungo progr
                            }
                            else nznnz[l] = l + 1;

                            jio.Dispose();
                            ioTN.Close();
                        }
                    }

                    // After compaction, lfirst, nzdlen and nzelid line up entry by entry with the
                    // kept files only.
                    lfirst = funz2.nonzeros(lfirst); //clean the zeros to the right
                    nzdlen = funz2.nonzeros(nzdlen);

                    int del;

                    int[] peakval = new int[ns];
                    nznnz = funz2.nonzeros(nznnz);
                    nzelid = funz2.nonzeros(nzelid);
                    // Back to 0-based positions in elname now that the zero markers have served
                    // their purpose.
                    for (int l = 0; l < nzelid.Length; l++) nzelid[l]--; //per gli indici successivi
                    for (int l = 0; l < nznnz.Length; l++) nznnz[l]--; //per gli indici successivi

                    int delen = nzelid.Length;
                    int[] first_per_file = new int[delen];
                    int[] nz_element_per_file = new int[delen];
                    // Start offset of each kept file is the end of the previous one; with ends 5,
                    // 8 and 12 the starts are 0, 5 and 8.
                    for (int l = 1; l < delen; l++) nz_element_per_file[l] = lfirst[l - 1];

                    // Samples per bin, truncated; 1 ms at 10000 Hz gives 10. A bin shorter than
                    // one sample gives 0, and the division below then throws and ends the run.
                    int bincoeff = (int)Math.Truncate(bin * FrSampling / 1000);
                    int bincount = 0;

                    // Converts every kept file's spike samples to 1-based bin numbers and writes
                    // them into its slice of peakval, so bin 0 never occurs and can mark an empty
                    // slot.
                    for (int l = 0; l < delen; l++) //leggo i file con il tempo
                    {
                        bincount = 0;
                        // using closes the file also when a line does not parse.
                        using (FileStream fio = new FileStream(elname[nzelid[l]], FileMode.Open))
                            if (type == "text")
                            {
                                StreamReader io3 = new StreamReader(fio);
                                io3.ReadLine();
                                io3.ReadLine();

                                // With 10 samples per bin, samples 1 to 10 fall in bin 1 and
                                // sample 11 in bin 2.
                                del = (int.Parse(io3.ReadLine()) - 1) / bincoeff + 1; //mi copio il primo
                                peakval[nz_element_per_file[l]] = del;
                                bincount = del;
                                for (int j = 1; j < nzdlen[l]; j++)
                                {
                                    del = (int.Parse(io3.ReadLine()) - 1) / bincoeff + 1;
                                    // A spike whose bin equals bincount, the last bin stored for this
                                    // train, leaves its slot at zero. Those slots disappear when
                                    // peakval is compacted.
                                    if (del != bincount)
                                    {
                                        peakval[nz_element_per_file[l] + j] = del;
                                        bincount = del;
                                    }
                                }
                                io3.Dispose();
                                fio.Close();
                            }
                            else
                            {
                                BinaryReader io3 = new BinaryReader(fio);
                                io3.ReadInt32(); //skip the time sampling
                                io3.ReadInt32(); //skip the number of peaks
                                del = (io3.ReadInt32() - 1) / bincoeff + 1; //mi copio il primo
                                peakval[nz_element_per_file[l]] = del;
                                bincount = del;
                                for (int j = 1; j < nzdlen[l]; j++)
                                {
                                    del = (io3.ReadInt32() - 1) / bincoeff + 1;
                                    if (del != bincount)
                                    {
                                        peakval[nz_element_per_file[l] + j] = del;
                                        bincount = del;
                                    }
                                }
                                io3.Dispose();
                                fio.Close();
                            }



                        // Later files' slices are still all zeros here, so the compacted length is
                        // the count of distinct bins stored up to and including this file.
                        int[] ALLDTemp = funz2.nonzeros(peakval);
                        // Turns the file's raw spike count into its count of distinct bins, and
                        // the next line sets where the next file will start once everything is
                        // compacted.
                        nzdlen[l] = ALLDTemp.Length - first_per_file[l];
                        if (l != delen - 1) first_per_file[l + 1] = ALLDTemp.Length;
                    }
                    // From here on peakval holds each kept train's distinct, ascending bin numbers
                    // back to back, addressed by first_per_file and nzdlen.
                    peakval = funz2.nonzeros(peakval);
                    if (delen > 0) first_per_file[0] = 0; //il primo elemento è sempre zero

                    string address_to_save;
                    try
                    {
                        // Uses the first three characters of the bin text, so 0.3 gives "0.3" and
                        // 0.25 gives "0.2"; a shorter text such as "1" makes Substring throw and
                        // the full text is used.
                        address_to_save = address + "/JE" + FrSampling.ToString() + "Hz-" + bin.ToString().Substring(0, 3) + "msec";
                    }
                    catch
                    {
                        address_to_save = address + "/JE" + FrSampling.ToString() + "Hz-" + bin.ToString() + "msec";
                    }
                    Directory.CreateDirectory(address_to_save);

                    LibraryRalmetec.add_on_function findoutthepos = new LibraryRalmetec.add_on_function();
                    // Result matrices cover all files of the set, kept or not, laid out as column
                    // + row * lent; unused cells keep their zero.
                    double[] p_value = new double[lent * lent];
                    double[] cISI = new double[lent * lent];
                    double entropy = 0;
                    int tot = 0;

                    // Delays from 0 to max_range - 1 bins are counted. A value of 0 leaves v_all
                    // empty and v_all.Max() then throws, ending the run.
                    int max_range = int.Parse(textBox4.Text);
                    int[] v_all = new int[max_range];
                    int second_file_pos;
                    int second_file_length;

                    int first_file_length;
                    int temp;
                    // A value of 0 skips the surrogate stage and leaves every count at zero.
                    int iterations_number_surr = int.Parse(textBox5.Text);
                    double[] countctr = new double[lent*lent];

                    
                    // Outer loop picks the reference train, walked by second_file_pos; inner loop
                    // picks the target train, walked by tot.
                    for (int ialllfile2 = 0; ialllfile2 < delen; ialllfile2++)
                    {

                        
                        for (int ialllfile = 0; ialllfile < delen; ialllfile++)
                        {
                            
                            if (backgroundWorker1.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                            
                            second_file_pos = first_per_file[ialllfile2];
                            tot = first_per_file[ialllfile];
                            second_file_length = nzdlen[ialllfile2]; //mi dice quanti elementi sono nello 2 treino
                            first_file_length = nzdlen[ialllfile]; //mi dice quanti elementi sono nello 1 treino
                            entropy = 0;
                            temp = 0;
                            // Each kept train has at least one bin, so starts are distinct and
                            // equal starts mean the same train; the diagonal is therefore never
                            // computed.
                            if (tot == second_file_pos) continue; //nel caso il primo file per caso sia uno di quelli zero
                            for (int ll = 0; ll < max_range; ll++) v_all[ll] = 0;

                            // The first reference spike only pairs with target spikes strictly
                            // later than it. Later reference spikes also accept a delay of zero.
                            // The scan stops at the end of the target train.
                            for (; tot < first_per_file[ialllfile] + first_file_length && peakval[tot] <= peakval[second_file_pos]; tot++) ; //aspetto che il tempo del picco del primo tren superi quello del 2
                            while (tot < first_per_file[ialllfile] + first_file_length)
                            {


                                // Each reference spike is paired with the first target spike at or
                                // after it, except the first, which needs one strictly after. With
                                // reference bins 2, 5, 9, target bins 3, 4, 20 and max_range 10,
                                // the delays are 1, then 15 and 11, so only v_all[1] gets a count.
                                if (peakval[tot] < peakval[second_file_pos])
                                {
                                    tot++; //se non supero, vado avanti col vettore del 1 
                                    continue;
                                }
                                else
                                {
                                    temp = peakval[tot] - peakval[second_file_pos]; //calcolo la distanza tra i picchi
                                    if (temp < max_range)
                                    {
                                        v_all[temp]++;
                                        second_file_pos++; //avanti con i picchi del tren 2
                                        // Reaching the end of the reference train moves tot past
                                        // the target train, which ends the while loop.
                                        if (second_file_pos == second_file_length + first_per_file[ialllfile2])
                                        { //se raggiungo la fine del file all'altro giro, ricomincio dal primo elemento di quel file...
                                            tot = first_file_length + first_per_file[ialllfile];
                                            continue;
                                        }
                                        else
                                        {
                                            // The target spike stays in place when it also lies at
                                            // or after the next reference spike, so one target
                                            // spike can serve several reference spikes.
                                            if (peakval[tot] < peakval[second_file_pos]) tot++;
                                            continue;
                                        }
                                    }
                                    else
                                    { //se invece la distanza tra i 2 picchi è maggiore dell'intervallo di ricerca...
                                        // A reference spike whose next target spike is too far
                                        // away is dropped without a count.
                                        second_file_pos++;
                                        if (second_file_pos == second_file_length + first_per_file[ialllfile2])
                                        {  //se raggiungo la fine del file dell'altro tren
                                            tot = first_file_length + first_per_file[ialllfile];
                                            continue;
                                        }
                                        else
                                        {
                                        }
                                        continue;
                                    }
                                }
                            }
                            // Entropy in bits of the delay histogram: counts 2 and 2 give 1 bit,
                            // while all counts in one bin give 0. An empty histogram also gives 0.
                            temp = v_all.Sum();
                            for (int lv = 0; lv < max_range; lv++)
                            {
                                if (v_all[lv] != 0) entropy -= (double)v_all[lv] / (double)temp * Math.Log((double)v_all[lv] / (double)temp, 2); //calcolo l'entropia
                            }
                            // Row is the target train and column the reference train; the delay
                            // stored is what find returns for the histogram and its largest count.
                            cISI[nzelid[ialllfile2] + nzelid[ialllfile] * lent] = findoutthepos.find(v_all, v_all.Max());
                            p_value[nzelid[ialllfile2] + nzelid[ialllfile] * lent] = entropy;

                        }
                        // Progress reflects finished reference trains; if updating the controls
                        // throws, the run stops only when a cancel is pending and otherwise
                        // carries on.
                        try
                        {
                            double rt = ((double)(ialllfile2 + 1)) / (double)delen * 100;
                            int percent = (int)Math.Floor(rt);
                            updateProgressbar(percent, progressBar1);
                            updatetextbox(percent.ToString() + "%", perc);
                        }
                        catch
                        {
                            if (backgroundWorker1.CancellationPending)
                            {
                                e.Cancel = true;
                                return;
                            }
                        }
                    }

                    // Surrogate stage: each train in turn is jittered, while every other train
                    // keeps its original bins.
                    for (int ialllfile2 = 0; ialllfile2 < delen; ialllfile2++)
                    {
                        int[] dc = new int[nzdlen[ialllfile2]];
                        int[] perm = new int[nzdlen[ialllfile2]];
                        // Keeps the train's original bins so each surrogate is drawn from them and
                        // they can be restored afterwards.
                        for (int l = first_per_file[ialllfile2]; l < nzdlen[ialllfile2] + first_per_file[ialllfile2]; l++) perm[l - first_per_file[ialllfile2]] = peakval[l];
                        for (int ctr = 0; ctr < iterations_number_surr; ctr++)
                        {
                            
                            
                            int[] second_block = new int[nzdlen[ialllfile2]];
                            int ss = 0;
                            // Each bin moves by a uniform offset from -20 to +20 bins, 41 values,
                            // since the upper bound of Next is exclusive.
                            peakval[first_per_file[ialllfile2]] = rnd.Next(perm[0] - 20, perm[0] + 21);
                            dc[0] = peakval[first_per_file[ialllfile2]];
                            for (int l = first_per_file[ialllfile2] + 1; l < nzdlen[ialllfile2] + first_per_file[ialllfile2]; l++)
                            {
                                peakval[l] = rnd.Next(perm[l - first_per_file[ialllfile2]] - 20, perm[l - first_per_file[ialllfile2]] + 21);
                                dc[l - first_per_file[ialllfile2]] = peakval[l];
                                // While consecutive original bins are less than 20 apart, the
                                // drawn values are gathered in second_block, and a draw equal to
                                // an earlier entry of that block is drawn again.
                                if (perm[l - first_per_file[ialllfile2]] < perm[l - first_per_file[ialllfile2] - 1] + 20)
                                {
                                    second_block[ss] = peakval[l];
                                    ss++;
                                    int yu = 0;
                                    while (yu == 0)
                                    {
                                        int acx = 0;
                                        for (; acx < ss - 1; acx++)
                                        {
                                            if (peakval[l] == second_block[acx]) yu = 1;
                                        }
                                        if (yu == 1)
                                        {
                                            peakval[l] = rnd.Next(perm[l - first_per_file[ialllfile2]] - 20, perm[l - first_per_file[ialllfile2]] + 21);
                                            dc[l - first_per_file[ialllfile2]] = peakval[l];
                                            yu = 0;
                                        }
                                        else
                                        {
                                            yu = 1;
                                        }
                                    }
                                }
                                else
                                {
                                    // A gap of 20 bins or more starts a new, empty block.
                                    second_block = new int[nzdlen[ialllfile2]];
                                    ss = 0;
                                }
                            }
                            // Sorting restores ascending order, which the matching scan relies on
                            // to move its pointers forward only.
                            Array.Sort(dc);
                            for (int l = first_per_file[ialllfile2]; l < nzdlen[ialllfile2] + first_per_file[ialllfile2]; l++)
                            {
                                peakval[l] = dc[l - first_per_file[ialllfile2]];
                            }


                            // Same matching as the original pass with the roles swapped, so the
                            // jittered train is the target and the cell index is the same one the
                            // original pass wrote for that ordered pair.
                            for (int ialllfile = 0; ialllfile < delen; ialllfile++)
                            {

                                if (backgroundWorker1.CancellationPending)
                                {
                                    e.Cancel = true;
                                    return;
                                }

                                second_file_pos = first_per_file[ialllfile];
                                tot = first_per_file[ialllfile2];
                                second_file_length = nzdlen[ialllfile]; //mi dice quanti elementi sono nello 2 treino
                                first_file_length = nzdlen[ialllfile2]; //mi dice quanti elementi sono nello 1 treino
                                entropy = 0;
                                temp = 0;
                                if (tot == second_file_pos) continue; //nel caso il primo file per caso sia uno di quelli zero
                                for (int ll = 0; ll < max_range; ll++) v_all[ll] = 0;

                                for (; tot < first_per_file[ialllfile2] + first_file_length && peakval[tot] <= peakval[second_file_pos]; tot++) ; //aspetto che il tempo del picco del primo tren superi quello del 2
                                while (tot < first_per_file[ialllfile2] + first_file_length)
                                {


                                    if (peakval[tot] < peakval[second_file_pos])
                                    {
                                        tot++; //se non supero, vado avanti col vettore del 1 
                                        continue;
                                    }
                                    else
                                    {
                                        temp = peakval[tot] - peakval[second_file_pos]; //calcolo la distanza tra i picchi
                                        if (temp < max_range)
                                        {
                                            v_all[temp]++;
                                            second_file_pos++; //avanti con i picchi del tren 2
                                            if (second_file_pos == second_file_length + first_per_file[ialllfile])
                                            { //se raggiungo la fine del file all'altro giro, ricomincio dal primo elemento di quel file...
                                                tot = first_file_length + first_per_file[ialllfile2];
                                                continue;
                                            }
                                            else
                                            {
                                                if (peakval[tot] < peakval[second_file_pos]) tot++;
                                                continue;
                                            }
                                        }
                                        else
                                        { //se invece la distanza tra i 2 picchi è maggiore dell'intervallo di ricerca...
                                            second_file_pos++;
                                            if (second_file_pos == second_file_length + first_per_file[ialllfile])
                                            {  //se raggiungo la fine del file dell'altro tren
                                                tot = first_file_length + first_per_file[ialllfile2];
                                                continue;
                                            }
                                            else
                                            {
                                            }
                                            continue;
                                        }
                                    }
                                }
                                temp = v_all.Sum();
                                for (int lv = 0; lv < max_range; lv++)
                                {
                                    if (v_all[lv] != 0) entropy -= (double)v_all[lv] / (double)temp * Math.Log((double)v_all[lv] / (double)temp, 2); //calcolo l'entropia
                                }
                                // Counts surrogates whose entropy is not above the original's; the
                                // original values are still raw here because the infinity
                                // substitution comes later.
                                if (p_value[nzelid[ialllfile] + nzelid[ialllfile2] * lent] >= entropy){
                                    countctr[nzelid[ialllfile] + nzelid[ialllfile2] * lent]++;}
                            }
                            try
                            {
                                // The percentage depends only on the train being jittered, so it
                                // stays the same across all its surrogates.
                                double rt = ((double)(ialllfile2 + 1)) / (double)delen * 100;
                                int percent = (int)Math.Floor(rt);
                                updateProgressbar(percent, progressBar1);
                                updatetextbox(percent.ToString() + "%", perc);
                            }
                            catch
                            {
                                if (backgroundWorker1.CancellationPending)
                                {
                                    e.Cancel = true;
                                    return;
                                }
                            }
                        }
                        // Puts the original bins back before the next train is jittered.
                        for (int l = first_per_file[ialllfile2]; l < nzdlen[ialllfile2] + first_per_file[ialllfile2]; l++)
                        {
                            peakval[l] = perm[l - first_per_file[ialllfile2]];

                        }
                    }

                    // Every zero entropy, whether from the diagonal, a dropped file, an empty
                    // histogram or a single-bin histogram, is written as infinity.
                    for (int l = 0; l < lent; l++)
                    {
                        for (int l2 = 0; l2 < lent; l2++)
                        {
                            if (p_value[l + l2 * lent] == 0) p_value[l + l2 * lent] = double.PositiveInfinity;
                        }

                    }


                    //scrittura p-value
                    FileStream i87a = new FileStream(address_to_save + "\\p_value.bin", FileMode.Create);
                    // Four outputs are written per set, each lent by lent in row order: JE.txt
                    // with tab-separated entropies, JE.bin with the same values as doubles,
                    // p_value.bin with the surrogate counts and DELAY.bin with the delays.
                    BinaryWriter io88a = new BinaryWriter(i87a);
                    FileStream i34 = new FileStream(address_to_save + "\\JE.txt", FileMode.Create);
                    FileStream i34bis = new FileStream(address_to_save + "\\JE.bin", FileMode.Create);
                    BinaryWriter io4bis = new BinaryWriter(i34bis);
                    StreamWriter io4 = new StreamWriter(i34);


                    //scrittura delay
                    FileStream i87 = new FileStream(address_to_save + "\\DELAY.bin", FileMode.Create);
                    BinaryWriter io88 = new BinaryWriter(i87);
                    for (int l = 0; l < lent; l++)
                    {
                        for (int l2 = l * lent; l2 < l * lent + lent; l2++)
                        {
                            if (p_value[l2] == Double.PositiveInfinity)
                            {
                                // Character 9 is a tab, separating columns on each row.
                                io4.Write("Inf" + (char)9);
                                io4bis.Write(double.PositiveInfinity);
                            }
                            else
                            {
                                // Swaps any comma for a dot so the text file always uses dot
                                // decimals.
                                io4.Write((p_value[l2].ToString() + (char)9).Replace(",", "."));
                                io4bis.Write(p_value[l2]);
                            }
                            // Both arrays hold whole numbers and are written as 4-byte integers.
                            io88a.Write((int)countctr[l2]);
                            io88.Write((int)cISI[l2]);
                        }
                        io4.WriteLine();
                    }
                    io4.Dispose();
                    i34.Close();
                    io88.Dispose();
                    io4bis.Dispose();
                    i34bis.Close();
                    i87.Close();
                    io88a.Dispose();
                    i87a.Close();
                    // Counts finished sets across all experiments for the second progress bar.
                    progresso++;
                    try
                    {
                        double rt = (double)progresso / (double)total_number_of_experimental_set * 100;
                        int percent = (int)Math.Floor(rt);
                        updateProgressbar(percent, progressBar2);
                        // The bar uses the floored percentage, while the text shows the unrounded
                        // value.
                        updatetextbox(rt.ToString() + "%", perc2);
                    }
                    catch
                    {
                        if (backgroundWorker1.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                    }
                }


                

            }

            // The log goes to the parent of the first experiment folder, the same folder the Open
            // Results button opens.
            string log_folder = Directory.GetParent(form.experiments2[0]).ToString();

            Directory.CreateDirectory(log_folder);
            FileStream i6 = new FileStream(log_folder + "\\Log_JE.txt", FileMode.Create);
            StreamWriter io5 = new StreamWriter(i6);
            io5.WriteLine("Parameters used in the correlation analysis");
            io5.WriteLine();
            try
            {
                // Same three-character trimming of the bin text as the folder name, with the same
                // fallback.
                io5.WriteLine("Bin size (ms)" + (char)9 + (char)9 + (char)9 + (char)9 + bin.ToString().Substring(0, 3));
            }
            catch
            {
                io5.WriteLine("Bin size (ms)" + (char)9 + (char)9 + (char)9 + (char)9 + bin.ToString());
            }
            io5.WriteLine("Sampling Frequency (Hz)" + (char)9 + (char)9 + (char)9 + FrSampling.ToString());
            io5.WriteLine("minimum mean firing rate (spike/s)" + (char)9 + fr_min.ToString());
            // address and id_el hold the values of the last set processed.
            io5.WriteLine("peak_train_folder" + (char)9 + (char)9 + (char)9 + address);
            // Character 10 adds a line feed on top of WriteLine's own line ending.
            io5.WriteLine("Electrodes Selected" + (char)10);
            for (int l = 0; l < id_el.Length; l++)
            {
                io5.WriteLine(id_el[l].ToString() + (char)10);
            }
            io5.Dispose();
            i6.Close();


        }
        /// <summary>
        /// Show the end time and the finished state when the work is over
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //fine
            DateTime dt2 = DateTime.Now;  //OTTENGO DATA E ORA CORRENTE
            // This handler runs on the UI thread after every completion, including cancelled or
            // failed runs. A run that threw shows its error in place of "Work Finished!" and no
            // Open Results.
            updatetextbox(dt2.ToString(), END_TIME);
            // A run that threw shows its error message in the finished label.
            if (e.Error != null) label14.Text = e.Error.Message;
            upLabel(label14, true);
            upLabel(label6, false);
            upButton(button2, e.Error == null);
        }


        /// <summary>
        /// Don't let the window resize
        /// </summary>
        private void JE_Resize(object sender, EventArgs e)
        {
            // Resumes the layout logic that button1_Click suspends at its start, including on the
            // paths that only show a message and return.
            ResumeLayout();
        }

        /// <summary>
        /// Start the evaluation with the parameters inserted
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {

            SuspendLayout();
            
            // form.textBox1 must hold a chosen data folder and form.textBox2 the electrode
            // selection; correct_folder_selected decides which warning appears, and 2 asks for
            // confirmation before running.
            if (form.textBox1.Text != "")
            {
                if (form.textBox2.Text == "")
                {
                    if (form.correct_folder_selected == 1)
                    {
                        System.Windows.Forms.MessageBox.Show("Select at Least two electrodes in the interface on the bottom left", "Electrodes Selection Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    else
                    {

                        System.Windows.Forms.MessageBox.Show("Select a folder containing the recording data in the correct format", "Folder Selection Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);

                    }
                }
                else
                {
                    if (form.correct_folder_selected == 2)
                    {
                        // The dialog result is compared by its name, so only the Cancel button
                        // stops the run here.
                        if (System.Windows.Forms.MessageBox.Show("The experimental Set-Up is Unknown, do you want to proceed?", "Experimental set-up Unknown", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning).ToString() == "Cancel") return;
                    }

                    // A run already in progress makes the click do nothing; otherwise the
                    // parameter fields are disabled so their values stay fixed while DoWork reads
                    // them.
                    if (!backgroundWorker1.IsBusy)
                    {
                        perc.Visible = true;
                        label10.Visible = true;
                        progressBar1.Visible = true;
                        button1.Visible = false;
                        label10.Visible = true;
                        label2.Enabled = false;
                        label3.Enabled = false;
                        label6.Visible = true;

                        textBox2.Enabled = false;
                        textBox3.Enabled = false;

                        START_TIME.Enabled = false;
                        END_TIME.Enabled = false;


                        perc.Enabled = false;

                        START_TIME.Visible = true;
                        END_TIME.Visible = true;
                        label12.Visible = true;
                        label11.Visible = true;

                        label7.Enabled = false;
                        label1.Enabled = false;

                        progressBar2.Visible = true;
                        perc2.Visible = true;
                        perc2.Enabled = false;
                        experiments_label.Visible = true;
                        experiments_progress.Visible = true;

                        textBox4.Enabled = false;
                        textBox1.Enabled = false;
                        textBox5.Enabled = false;

                        label11.Enabled = false;
                        label12.Enabled = false;
                        END_TIME.Enabled = false;
                        START_TIME.Enabled = false;

                        DateTime dt = DateTime.Now;  //OTTENGO DATA E ORA CORRENTE
                        // The start time is taken on the UI thread; RunWorkerCompleted fills the
                        // end time.
                        START_TIME.Text = dt.ToString();

                        ResumeLayout();
                        // All file work happens in DoWork on the worker thread; this call returns
                        // at once.
                        backgroundWorker1.RunWorkerAsync();
                    }
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("You must choose a folder data: use Open Files from the menu", "Folder Selection Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
     
            }
        }

        
        
        
        /// <summary>
        /// Keep the window from being moved
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Messages matching either of these two pairs are swallowed before base.WndProc, so
            // their default handling never runs; all other messages pass through.
            if ((m.Msg == 0x0112) && (m.WParam.ToInt32() == 0xf010)) return;


            if ((m.Msg == 0x00a1) && (m.WParam.ToInt32() == 2)) return;


            base.WndProc(ref m);
        }

        /// <summary>
        /// Open the folder of the results
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            // Opens the parent of the first experiment folder with the shell, where Log_JE.txt was
            // written.
            string log_folder = Directory.GetParent(form.experiments2[0]).ToString();
            System.Diagnostics.Process.Start(log_folder);


        }



    }
}
