/*
 * Starts the application by running the main form's message loop.
 */
using System;
using System.Windows.Forms;

namespace Clock_Programmer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
