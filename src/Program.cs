/*
 * Starts the application by running a pract8 form until it closes.
 */
using System;
using System.Windows.Forms;

namespace jalrinia
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new pract8());
        }
    }
}
