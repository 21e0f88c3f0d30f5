using System;
using System.IO;
using System.Linq;

namespace LibraryRalmetec
{
    /// <summary>
    /// Array and file helpers shared by the analysis windows.
    /// </summary>
    public class add_on_function
    {
        /// <summary>
        /// Position in files of the file of the given electrode, read as the number after the last
        /// '_' without the extension, e.g. "x_12.txt" for "12"; -1 when no file has it.
        /// </summary>
        public int electrode_find_file_position(string[] files, string electrode)
        {
            for (int i = 0; i < files.Length; i++)
                if (int.Parse(Path.GetFileNameWithoutExtension(files[i].Substring(files[i].LastIndexOf("_") + 1))).ToString() == electrode)
                    return i;
            return -1;
        }

        /// <summary>
        /// The nonzero elements of v, in order.
        /// </summary>
        public int[] nonzeros(int[] v)
        {
            return v.Where(x => x != 0).ToArray();
        }

        public double[] nonzeros(double[] v)
        {
            return v.Where(x => x != 0).ToArray();
        }

        /// <summary>
        /// Index of the first element of v equal to value, -1 when there is none.
        /// </summary>
        public int find(int[] v, int value)
        {
            return Array.IndexOf(v, value);
        }
    }
}
