using System;
using System.Windows.Forms;

namespace ToolConnect
{
    static class Program
    {
        /// <summary>
        /// Opens the main window, from which the analysis windows are started.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form_main());
        }
    }
}
