using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ToolConnect.Tests
{
    /// <summary>
    /// Drives the program as a user does: the main window loads a data folder written here, its
    /// menu opens JE and NCC, and COMPUTE runs them on that data.
    /// </summary>
    public class ProgramTests : IDisposable
    {
        const int electrodes = 60;
        readonly string root = Path.Combine(Path.GetTempPath(), "program-" + Guid.NewGuid().ToString("N"));
        readonly Form_main main = new Form_main();

        public ProgramTests()
        {
            Directory.CreateDirectory(root);
            main.Show();
        }

        public void Dispose()
        {
            main.Dispose();
            Directory.Delete(root, true);
        }

        /// <summary>
        /// Writes root/experiment/recording/set1 with one file per electrode 1..60, named
        /// set_<n> plus extension; electrodes not in spikes have no spike.
        /// </summary>
        string write_set(string experiment, string extension, int n_samples, Dictionary<int, int[]> spikes)
        {
            string set_folder = Path.Combine(root, experiment, "recording", "set1");
            Directory.CreateDirectory(set_folder);
            for (int electrode = 1; electrode <= electrodes; electrode++)
            {
                int[] train;
                if (!spikes.TryGetValue(electrode, out train)) train = new int[0];
                using (FileStream file = File.Create(Path.Combine(set_folder, "set_" + electrode + extension)))
                {
                    if (extension == ".txt")
                    {
                        StreamWriter writer = new StreamWriter(file);
                        writer.WriteLine(n_samples);
                        writer.WriteLine(train.Length);
                        foreach (int sample in train) writer.WriteLine(sample);
                        writer.Flush();
                    }
                    else
                    {
                        BinaryWriter writer = new BinaryWriter(file);
                        writer.Write(n_samples);
                        writer.Write(train.Length);
                        foreach (int sample in train) writer.Write(sample);
                        writer.Flush();
                    }
                }
            }
            return set_folder;
        }

        static T control<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        ToolStripMenuItem menu(string text)
        {
            return main.MainMenuStrip.Items.Cast<ToolStripMenuItem>()
                .SelectMany(item => new[] { item }.Concat(item.DropDownItems.OfType<ToolStripMenuItem>()))
                .First(item => item.Text == text);
        }

        /// <summary>
        /// Loads root in the main window, selects electrodes 1 and 2, and opens the window that the
        /// menu item names.
        /// </summary>
        Form open(string window)
        {
            main.textBox1.Text = root;
            ListBox list = control<ListBox>(main, "listBox1");
            list.SetSelected(0, true);
            list.SetSelected(1, true);
            menu(window).PerformClick();
            return main.MdiChildren.Last();
        }

        static void compute(Form window, params string[] boxes_and_values)
        {
            for (int i = 0; i < boxes_and_values.Length; i += 2)
                control<TextBox>(window, boxes_and_values[i]).Text = boxes_and_values[i + 1];
            control<Button>(window, "button1").PerformClick();
            DateTime limit = DateTime.Now.AddMinutes(2);
            while (!control<Label>(window, "label14").Visible)
            {
                Assert.True(DateTime.Now < limit, "COMPUTE did not finish");
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        static string[][] read_matrix(string file)
        {
            return File.ReadAllLines(file).Select(line => line.Split('\t')).ToArray();
        }

        static double cell(string[][] matrix, int row, int column)
        {
            return double.Parse(matrix[row][column], CultureInfo.InvariantCulture);
        }

        static int[] read_ints(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            return Enumerable.Range(0, bytes.Length / 4).Select(i => BitConverter.ToInt32(bytes, 4 * i)).ToArray();
        }

        static double[] read_doubles(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            return Enumerable.Range(0, bytes.Length / 8).Select(i => BitConverter.ToDouble(bytes, 8 * i)).ToArray();
        }

        [Fact]
        public void Loading_a_folder_lists_experiments_and_electrodes_and_tells_the_layout()
        {
            write_set("exp2", ".txt", 1000, new Dictionary<int, int[]>());
            write_set("exp1", ".txt", 1000, new Dictionary<int, int[]>());
            main.textBox1.Text = root;

            Assert.Equal(new[] { Path.Combine(root, "exp1"), Path.Combine(root, "exp2") }, main.experiments2);
            Assert.Equal(2, main.number_experiments);
            Assert.Equal(Enumerable.Range(1, 60).Cast<object>(), control<ListBox>(main, "listBox1").Items.Cast<object>());
            Assert.Equal(1, main.correct_folder_selected);

            File.Delete(Path.Combine(root, "exp1", "recording", "set1", "set_60.txt"));
            main.textBox1.Text = "";
            main.textBox1.Text = root;
            Assert.Equal(59, control<ListBox>(main, "listBox1").Items.Count);
            Assert.Equal(2, main.correct_folder_selected);

            File.WriteAllText(Path.Combine(root, "exp1", "recording", "set1", "notes.txt"), "");
            main.textBox1.Text = "";
            main.textBox1.Text = root;
            Assert.Empty(control<ListBox>(main, "listBox1").Items);
            Assert.Equal(0, main.correct_folder_selected);
        }

        [Fact]
        public void Selecting_electrodes_fills_the_selection_box_from_two_on()
        {
            write_set("exp1", ".txt", 1000, new Dictionary<int, int[]>());
            main.textBox1.Text = root;
            ListBox list = control<ListBox>(main, "listBox1");

            list.SetSelected(2, true);
            Assert.Equal("", main.textBox2.Text);
            list.SetSelected(4, true);
            Assert.Equal("3 5", main.textBox2.Text);
            list.SetSelected(2, false);
            Assert.Equal("", main.textBox2.Text);
        }

        /// <summary>
        /// Opened full window, every control of the analysis window, shown or not, lies within its
        /// client area.
        /// </summary>
        static void fits_the_main_window(Form window)
        {
            Assert.Equal(FormWindowState.Maximized, window.WindowState);
            foreach (Control item in window.Controls)
                Assert.True(window.ClientRectangle.Contains(item.Bounds), item.Name + " " + item.Bounds + " lies outside " + window.ClientRectangle);
        }

        [Fact]
        public void Window_commands_set_the_flag_and_lay_out_the_analysis_windows()
        {
            write_set("exp1", ".txt", 1000, new Dictionary<int, int[]>());
            Form je = open("JE");
            fits_the_main_window(je);
            Form ncc = open("NCC");
            fits_the_main_window(ncc);
            Assert.Same(main, ((JE)je).form);
            Assert.Same(main, ((NCC)ncc).form);

            menu("Tile Vertically").PerformClick();
            Assert.Equal(1, main.flag);
            Assert.Equal(je.Top, ncc.Top);
            Assert.NotEqual(je.Left, ncc.Left);

            menu("Tile Horizontally").PerformClick();
            Assert.Equal(2, main.flag);
            Assert.Equal(je.Left, ncc.Left);
            Assert.NotEqual(je.Top, ncc.Top);

            menu("Full Window").PerformClick();
            Assert.Equal(3, main.flag);
            // Mono keeps one MDI child maximized at a time: the last one.
            Assert.Equal(FormWindowState.Maximized, ncc.WindowState);
        }

        /// <summary>
        /// At 1000 Hz with 1 ms bins a spike at sample s lies in bin s: electrode 5 fires 2, 2, 2
        /// and 5 bins after electrode 3.
        /// </summary>
        static readonly Dictionary<int, int[]> delayed_pair = new Dictionary<int, int[]> { { 3, new[] { 10, 30, 50, 70 } }, { 5, new[] { 12, 32, 52, 75 } } };

        [Fact]
        public void JE_writes_entropy_delay_and_surrogate_counts_for_text_and_binary_sets()
        {
            string text_set = write_set("exp1", ".txt", 1000, delayed_pair);
            string binary_set = write_set("exp2", ".bin", 1000, delayed_pair);

            compute(open("JE"), "textBox2", "1000", "textBox3", "1", "textBox1", "0.1", "textBox4", "10", "textBox5", "0");

            foreach (string set_folder in new[] { text_set, binary_set })
            {
                string results = Path.Combine(set_folder, "JE1000Hz-1msec");
                // Row 4 (electrode 5) is the target, column 2 (electrode 3) the reference: the
                // delays are 2, 2, 2 and 5 bins, so the entropy is that of (3/4, 1/4).
                double entropy = -(0.75 * Math.Log(0.75, 2) + 0.25 * Math.Log(0.25, 2));
                string[][] je_txt = read_matrix(Path.Combine(results, "JE.txt"));
                Assert.Equal(entropy, cell(je_txt, 4, 2), 12);
                // Electrode 3 never fires within 10 bins after 5, and silent electrodes get Inf.
                Assert.Equal("Inf", je_txt[2][4]);
                Assert.Equal(59, je_txt[4].Count(value => value == "Inf"));

                double[] je_bin = read_doubles(Path.Combine(results, "JE.bin"));
                Assert.Equal(electrodes * electrodes, je_bin.Length);
                Assert.Equal(entropy, je_bin[4 * electrodes + 2], 12);
                Assert.Equal(electrodes * electrodes - 1, je_bin.Count(double.IsPositiveInfinity));

                // The most frequent delay is 2 bins.
                int[] delay = read_ints(Path.Combine(results, "DELAY.bin"));
                Assert.Equal(2, delay[4 * electrodes + 2]);
                Assert.Equal(1, delay.Count(value => value != 0));

                Assert.Equal(new int[electrodes * electrodes], read_ints(Path.Combine(results, "p_value.bin")));
            }

            string[] log = File.ReadAllLines(Path.Combine(root, "Log_JE.txt"));
            Assert.Equal("Bin size (ms)\t\t\t\t1", log[2]);
            Assert.Equal("Sampling Frequency (Hz)\t\t\t1000", log[3]);
            Assert.Equal("minimum mean firing rate (spike/s)\t0.1", log[4]);
            Assert.Equal("peak_train_folder\t\t\t" + binary_set, log[5]);
            Assert.Equal(Enumerable.Range(1, 60).Select(n => n.ToString()), log.Skip(7).Where(line => line != ""));
        }

        /// <summary>
        /// Electrodes 3 and 5 fire 2 bins apart; 8 fires away from both. With 100 bins of 1 ms,
        /// a window of 5 bins and 4 spikes per train (rate f = 0.04), each lag k of a pair holds
        /// (c(k) f^2 - 8 f + coincidences(k)) / (99 (f^2 + 0.04 (1 - 2 f))), where c(k) is
        /// 95, 96, 97, 98, 99, 100, 100, 99, 98, 97, 96 for k = 0..10.
        /// </summary>
        static readonly Dictionary<int, int[]> three_trains = new Dictionary<int, int[]> {
            { 3, new[] { 11, 31, 51, 71 } }, { 5, new[] { 13, 33, 53, 73 } }, { 8, new[] { 21, 41, 61, 81 } } };
        const double peak_3_5 = (98 * 0.0016 - 0.32 + 4) / 3.8016;
        const double peak_with_8 = (95 * 0.0016 - 0.32) / 3.8016;

        [Fact]
        public void NCC_writes_the_correlation_matrices_delays_correlograms_and_log()
        {
            string set_folder = write_set("exp1", ".txt", 100, three_trains);
            Form ncc = open("NCC");
            control<CheckBox>(ncc, "checkBox1").Checked = true;
            compute(ncc, "textBox7", "1000", "textBox2", "0.1", "textBox4", "5", "textBox5", "1", "textBox6", "5");

            string results = Path.Combine(set_folder, "NormCorr_TD_0.1-1-5msec", "NormCorrset1");
            string[][] symmetric = read_matrix(Path.Combine(results, "CC_Symmetric.txt"));
            string[][] directed = read_matrix(Path.Combine(results, "CC_directed.txt"));
            double[] symmetric_bin = read_doubles(Path.Combine(results, "CC_Symmetric.bin"));
            double[] directed_bin = read_doubles(Path.Combine(results, "CC_directed.bin"));
            int[] delay = read_ints(Path.Combine(results, "Delay.bin"));

            // Rows and columns 2, 4 and 7 are electrodes 3, 5 and 8. 3 fires 2 bins before 5 four times; the
            // pairs with 8 peak at the edge of the window, -5 bins, with a negative value.
            foreach (int[] pair in new[] { new[] { 2, 4, -2 }, new[] { 2, 7, -5 }, new[] { 4, 7, -5 } })
            {
                double value = pair[1] == 4 ? peak_3_5 : peak_with_8;
                int forward = pair[0] * electrodes + pair[1], backward = pair[1] * electrodes + pair[0];
                Assert.Equal(value, cell(symmetric, pair[0], pair[1]), 9);
                Assert.Equal(value, cell(symmetric, pair[1], pair[0]), 9);
                Assert.Equal(value, symmetric_bin[backward], 9);
                Assert.Equal(pair[2], delay[forward]);
                Assert.Equal(-pair[2], delay[backward]);
                // The directed matrix keeps the row that fires first.
                Assert.Equal(value, cell(directed, pair[0], pair[1]), 9);
                Assert.Equal(0, cell(directed, pair[1], pair[0]));
                Assert.Equal(value, directed_bin[forward], 9);
            }
            Assert.Equal(6, symmetric_bin.Count(value => value != 0));
            Assert.Equal(3, directed_bin.Count(value => value != 0));

            // Electrode 3's correlogram file holds its pairs with 5 and then 8, lags -5..5.
            string[] correlogram = File.ReadAllLines(Path.Combine(results, "rset1_3.txt"));
            Assert.Equal(24, correlogram.Length);
            Assert.Equal("5", correlogram[0]);
            Assert.Equal(peak_with_8, double.Parse(correlogram[1], CultureInfo.InvariantCulture), 9);
            Assert.Equal(peak_3_5, double.Parse(correlogram[4], CultureInfo.InvariantCulture), 9);
            Assert.Equal((100 * 0.0016 - 0.32) / 3.8016, double.Parse(correlogram[6], CultureInfo.InvariantCulture), 9);
            Assert.Equal("8", correlogram[12]);
            Assert.Equal(new[] { "8" }, File.ReadAllLines(Path.Combine(results, "rset1_5.txt")).Take(1));

            string[] log = File.ReadAllLines(Path.Combine(root, "Log_PC_CC.txt"));
            Assert.Equal("Bin size (ms)\t\t\t\t1", log[2]);
            Assert.Equal("Correlation Window (ms)\t\t\t5", log[3]);
            Assert.Equal("Sampling Frequency (Hz)\t\t\t1000", log[4]);
            Assert.Equal("minimum mean firing rate (spike/s)\t0.1", log[5]);
            Assert.Equal("peak_train_folder\t\t\t" + set_folder, log[6]);
            Assert.Equal(Enumerable.Range(1, 60).Select(n => n.ToString()), log.Skip(8).Where(line => line != ""));
        }

        [Fact]
        public void NCC_thresholding_keeps_only_correlations_above_mean_plus_n_deviations()
        {
            string set_folder = write_set("exp1", ".txt", 100, three_trains);
            compute(open("NCC"), "textBox4", "5", "textBox6", "5");
            Form ncc = open("NCC");
            control<CheckBox>(ncc, "checkBox2").Checked = true;
            // The nonzero values are peak_3_5 twice and peak_with_8 four times: mean 0.3070 and
            // standard deviation 0.5440, so n = 1 cuts at 0.8510.
            compute(ncc, "textBox7", "1000", "textBox2", "0.1", "textBox4", "5", "textBox5", "1", "textBox6", "5", "textBox12", "1");

            string results = Path.Combine(set_folder, "NormCorr_TD_0.1-1-5msec", "NormCorrset1");
            double[] symmetric = read_doubles(Path.Combine(results, "CC_Symmetric.bin"));
            Assert.Equal(peak_3_5, symmetric[2 * electrodes + 4], 9);
            Assert.Equal(peak_3_5, symmetric[4 * electrodes + 2], 9);
            Assert.Equal(2, symmetric.Count(value => value != 0));
            // The shorter text of this second run replaces that of the first.
            Assert.Equal(electrodes, read_matrix(Path.Combine(results, "CC_Symmetric.txt")).Length);
            Assert.Equal(electrodes, read_matrix(Path.Combine(results, "CC_directed.txt")).Length);
        }

        [Fact]
        public void NCC_correlates_binary_sets_by_coincidences_over_the_geometric_mean()
        {
            string set_folder = write_set("exp1", ".bin", 100, three_trains);
            compute(open("NCC"), "textBox7", "1000", "textBox2", "0.1", "textBox4", "5", "textBox5", "1", "textBox6", "5");

            // 3 and 5 coincide 4 times at lag -2 and never elsewhere: 4 / sqrt(4 * 4) = 1 there,
            // 0 at the other 10 lags, so the largest deviation from the mean is 1 - 1/11. 8
            // coincides with neither, a flat correlogram, so 0 at lag -5.
            string results = Path.Combine(set_folder, "NormCorr_TD_0.1-1-5msec", "NormCorrset1");
            double[] symmetric = read_doubles(Path.Combine(results, "CC_Symmetric.bin"));
            int[] delay = read_ints(Path.Combine(results, "Delay.bin"));
            Assert.Equal(10.0 / 11, symmetric[2 * electrodes + 4], 12);
            Assert.Equal(10.0 / 11, symmetric[4 * electrodes + 2], 12);
            Assert.Equal(2, symmetric.Count(value => value != 0));
            Assert.Equal(-2, delay[2 * electrodes + 4]);
            Assert.Equal(-5, delay[2 * electrodes + 7]);
        }

        [Fact]
        public void NCC_looks_for_the_peak_within_the_peak_range_in_text_and_binary_sets()
        {
            string text_set = write_set("exp1", ".txt", 100, three_trains);
            string binary_set = write_set("exp2", ".bin", 100, three_trains);

            compute(open("NCC"), "textBox4", "5", "textBox6", "1");

            // Within lags -1..1 no pair coincides: text sets peak at -1, where c(k) is 99, and
            // binary sets at -1 with 0 less the mean, -1/11 for 3 and 5 and 0 for the flat pairs.
            string results = Path.Combine("NormCorr_TD_0.1-1-5msec", "NormCorrset1");
            double[] symmetric = read_doubles(Path.Combine(text_set, results, "CC_Symmetric.bin"));
            Assert.Equal((99 * 0.0016 - 0.32) / 3.8016, symmetric[2 * electrodes + 7], 9);
            Assert.Equal((99 * 0.0016 - 0.32) / 3.8016, symmetric[2 * electrodes + 4], 9);
            Assert.Equal(-1.0 / 11, read_doubles(Path.Combine(binary_set, results, "CC_Symmetric.bin"))[2 * electrodes + 4], 12);
            foreach (string set_folder in new[] { text_set, binary_set })
            {
                int[] delay = read_ints(Path.Combine(set_folder, results, "Delay.bin"));
                Assert.Equal(-1, delay[2 * electrodes + 7]);
                Assert.Equal(-1, delay[2 * electrodes + 4]);
            }
        }

        [Fact]
        public void JE_counts_each_surrogate_against_the_entropy_of_its_own_cell()
        {
            // Electrode 5 fires 1, 2, ..., 50 bins after each spike of 3: one delay per bin, the
            // largest entropy 50 delays can have, so no surrogate of 5 can exceed it. 3 never
            // fires within 51 bins after 5, an entropy of 0 in the opposite cell.
            int[] train_3 = Enumerable.Range(1, 50).Select(i => 200 * i).ToArray();
            int[] train_5 = Enumerable.Range(1, 50).Select(i => 201 * i).ToArray();
            string set_folder = write_set("exp1", ".txt", 10100, new Dictionary<int, int[]> { { 3, train_3 }, { 5, train_5 } });

            compute(open("JE"), "textBox2", "1000", "textBox3", "1", "textBox1", "0.1", "textBox4", "51", "textBox5", "5");

            int[] counts = read_ints(Path.Combine(set_folder, "JE1000Hz-1msec", "p_value.bin"));
            Assert.Equal(5, counts[4 * electrodes + 2]);
        }

        [Fact]
        public void JE_scores_a_last_train_that_ends_before_another_begins_and_a_long_burst()
        {
            // Electrode 3 fires 150 spikes 5 bins apart from bin 1000; electrode 5, the last
            // train, fires only before that, also when jittered.
            int[] burst = Enumerable.Range(0, 150).Select(i => 1000 + 5 * i).ToArray();
            string set_folder = write_set("exp1", ".txt", 2000, new Dictionary<int, int[]> { { 3, burst }, { 5, new[] { 100, 300 } } });

            compute(open("JE"), "textBox2", "1000", "textBox3", "1", "textBox1", "0.1", "textBox4", "10", "textBox5", "1");

            // No delay lies within 10 bins either way, in the data or in the surrogate, so every
            // entropy is Inf and the surrogate of each pair ties it.
            string results = Path.Combine(set_folder, "JE1000Hz-1msec");
            Assert.All(read_doubles(Path.Combine(results, "JE.bin")), value => Assert.True(double.IsPositiveInfinity(value)));
            int[] counts = read_ints(Path.Combine(results, "p_value.bin"));
            Assert.Equal(1, counts[4 * electrodes + 2]);
            Assert.Equal(1, counts[2 * electrodes + 4]);
        }

        [Fact]
        public void JE_merges_a_repeat_of_a_trains_first_bin_in_text_and_binary_sets()
        {
            // With 2 ms bins at 1000 Hz, samples 9 and 10 both lie in bin 5: electrode 3 has bins
            // 5, 15, 25 and electrode 5 bins 7, 17, 28, so the delays are 2, 2 and 3.
            Dictionary<int, int[]> pair = new Dictionary<int, int[]> { { 3, new[] { 9, 10, 29, 49 } }, { 5, new[] { 13, 33, 55 } } };
            string text_set = write_set("exp1", ".txt", 1000, pair);
            string binary_set = write_set("exp2", ".bin", 1000, pair);

            compute(open("JE"), "textBox2", "1000", "textBox3", "2", "textBox1", "0.1", "textBox4", "10", "textBox5", "0");

            double entropy = -(2.0 / 3 * Math.Log(2.0 / 3, 2) + 1.0 / 3 * Math.Log(1.0 / 3, 2));
            foreach (string set_folder in new[] { text_set, binary_set })
                Assert.Equal(entropy, read_doubles(Path.Combine(set_folder, "JE1000Hz-2msec", "JE.bin"))[4 * electrodes + 2], 12);
        }

        [Fact]
        public void NCC_keeps_a_spike_in_the_first_bin_in_text_and_binary_sets()
        {
            // Electrode 3's first spike lies in the first bin and coincides with 5's at lag -2.
            Dictionary<int, int[]> pair = new Dictionary<int, int[]> { { 3, new[] { 1, 31, 51, 71 } }, { 5, new[] { 3, 33, 53, 73 } } };
            string text_set = write_set("exp1", ".txt", 100, pair);
            string binary_set = write_set("exp2", ".bin", 100, pair);

            compute(open("NCC"), "textBox7", "1000", "textBox2", "0.1", "textBox4", "5", "textBox5", "1", "textBox6", "5");

            // Four coincidences of two 4-spike trains, as in three_trains; binary sets take
            // 4 / sqrt(4 * 4) less the mean of the correlogram.
            string results = Path.Combine("NormCorr_TD_0.1-1-5msec", "NormCorrset1", "CC_Symmetric.bin");
            Assert.Equal(peak_3_5, read_doubles(Path.Combine(text_set, results))[2 * electrodes + 4], 9);
            Assert.Equal(10.0 / 11, read_doubles(Path.Combine(binary_set, results))[2 * electrodes + 4], 12);
        }

        [Fact]
        public void JE_runs_with_its_default_bin_and_rate()
        {
            write_set("exp1", ".txt", 1000, delayed_pair);

            compute(open("JE"));

            string[] log = File.ReadAllLines(Path.Combine(root, "Log_JE.txt"));
            Assert.Equal("Bin size (ms)\t\t\t\t0.3", log[2]);
            Assert.Equal("minimum mean firing rate (spike/s)\t0.1", log[4]);
        }

        [Fact]
        public void NCC_shows_the_threshold_n_while_thresholded_CM_is_checked()
        {
            write_set("exp1", ".txt", 100, three_trains);
            Form ncc = open("NCC");
            CheckBox thresholded = control<CheckBox>(ncc, "checkBox2");

            thresholded.Checked = true;
            Assert.True(control<TextBox>(ncc, "textBox12").Visible);
            Assert.True(control<Label>(ncc, "label17").Visible);
            thresholded.Checked = false;
            Assert.False(control<TextBox>(ncc, "textBox12").Visible);
            Assert.False(control<Label>(ncc, "label17").Visible);
        }

        [Fact]
        public void A_run_that_throws_shows_its_error_and_no_open_results()
        {
            string set_folder = write_set("exp1", ".txt", 1000, new Dictionary<int, int[]>());
            File.WriteAllText(Path.Combine(set_folder, "set_3.txt"), "1000\r\n2\r\n10\r\nx\r\n");

            foreach (string name in new[] { "JE", "NCC" })
            {
                Form window = open(name);
                compute(window);
                Assert.Equal("Input string was not in a correct format.", control<Label>(window, "label14").Text);
                Assert.False(control<Button>(window, "button2").Visible);
            }
        }

        [Fact]
        public void Rate_0_leaves_out_files_without_spikes_and_a_rate_above_all_keeps_none()
        {
            // Only electrodes 3 and 5 fire, 4 spikes each in 1 s.
            string set_folder = write_set("exp1", ".txt", 1000, delayed_pair);
            string je = Path.Combine(set_folder, "JE1000Hz-1msec", "JE.bin");

            compute(open("JE"), "textBox2", "1000", "textBox3", "1", "textBox1", "0");
            Assert.Equal(-(0.75 * Math.Log(0.75, 2) + 0.25 * Math.Log(0.25, 2)), read_doubles(je)[4 * electrodes + 2], 12);
            // Rerun into the same folder: every cell Inf, and the shorter text replaces the first.
            compute(open("JE"), "textBox2", "1000", "textBox3", "1", "textBox1", "1000");
            Assert.All(read_doubles(je), value => Assert.True(double.IsPositiveInfinity(value)));
            Assert.Equal(electrodes, read_matrix(Path.ChangeExtension(je, ".txt")).Length);

            foreach (string rate in new[] { "0", "0.1", "1000" })
                compute(open("NCC"), "textBox2", rate, "textBox4", "5", "textBox6", "5");
            string results = Path.Combine("NormCorrset1", "CC_Symmetric.bin");
            double[] at_0 = read_doubles(Path.Combine(set_folder, "NormCorr_TD_0-1-5msec", results));
            Assert.NotEqual(0, at_0[2 * electrodes + 4]);
            Assert.Equal(read_doubles(Path.Combine(set_folder, "NormCorr_TD_0.1-1-5msec", results)), at_0);
            Assert.All(read_doubles(Path.Combine(set_folder, "NormCorr_TD_1000-1-5msec", results)), value => Assert.Equal(0, value));
        }
    }
}
