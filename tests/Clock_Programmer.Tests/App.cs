using System;
using System.IO;
using System.Windows.Forms;
using Clock_Programmer;
using Xunit;

// The tests share one settings file and one display.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Clock_Programmer.Tests
{
    static class App
    {
        static readonly string IniFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal),
            "ClockProgrammer", "cp_" + Environment.UserName + ".ini");

        public static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample.jed");

        public static void ResetSettings()
        {
            if (File.Exists(IniFile))
            {
                File.Delete(IniFile);
            }
        }

        /// <summary>
        /// Shows the main window as Main does, from the settings that are on disk.
        /// </summary>
        public static FormMain Start()
        {
            FormMain form = new FormMain();
            form.Show();
            Application.DoEvents();
            return form;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }
    }
}
