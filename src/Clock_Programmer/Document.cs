/*
 * Keeps the state every view shows: the attached views, the status flags, the log rows and column
 * widths, and the bytes of the last JEDEC file that parsed. Initialize needs SetMainForm and at
 * least one AddView first. It places the active view and restores the saved layout, which Finalize
 * writes back. Commands arrive through IDocument, and each result is pushed to all views through
 * IActions so they stay in step. File commands run inside RunFileJob, which turns success or any
 * exception into a log row and a status flag.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using IxvaLix;

namespace Clock_Programmer
{
    /// <summary>
    /// The document behind the views: it holds the loaded JEDEC file, the log and the status flags,
    /// does the work of each command and hands the results to every view through IActions.
    /// </summary>
    public class Document : IDocument
    {
        #region fields

        /// <summary>
        /// Set by SetMainForm; Initialize, Finalize, the file dialogs and actExit all use it, so it
        /// must be set before any of them.
        /// </summary>
        FormMain mainForm;
        List<IView> views = new List<IView>();
        IView activeView;
        // True while the document itself pushes state into the views, so their events don't echo it.
        bool fDocActive = false;
        /// <summary>
        /// One flag per enumStatusBar value, indexed by its int value; SetStatus keeps PASS, BUSY
        /// and FAIL mutually exclusive.
        /// </summary>
        bool[] status = new bool[Enum.GetValues(typeof(enumStatusBar)).Length];
        // Newest row first, as the views show them.
        List<string[]> logRows = new List<string[]>();
        /// <summary>
        /// Defaults used when no widths were saved; Initialize replaces the whole array with the
        /// saved list, whose length then sets how many columns get a width.
        /// </summary>
        int[] logColumnWidths = { 250, 300 };
        string logFile = "";
        /// <summary>
        /// Raw bytes of the last file that parsed; null until a load succeeds, and SaveJedec writes
        /// them back as they are.
        /// </summary>
        byte[] jedecData;

        #endregion

        #region start & close

        public void SetMainForm(FormMain form)
        {
            mainForm = form;
        }

        /// <summary>
        /// Links the view to this document and hands it the log rows kept so far, so a view added
        /// after some logging shows them too. The view must also implement IActions, since it is
        /// cast to it.
        /// </summary>
        public void AddView(IView view)
        {
            view.SetDoc(this);
            views.Add(view);
            if (activeView == null)
            {
                activeView = view;
            }
            ((IActions)view).actSetLogRange(logRows.ToArray());
        }

        /// <summary>
        /// Puts the active view on the main form and restores the saved layout. HRESULT-style:
        /// 0 on success, negative with a message when no view was added.
        /// </summary>
        public int Initialize(out string sMsg)
        {
            // With no view to attach, it returns -1 and leaves the form untouched.
            if (activeView == null)
            {
                sMsg = "The document has no view to show.";
                return -1;
            }
            activeView.ConnectViewToForm(mainForm);
            mainForm.ClientSize = activeView.GetMinSize();
            // Size now includes the border and caption around the client size just set, so the
            // window can't shrink below the view's minimum.
            mainForm.MinimumSize = mainForm.Size;
            if (!activeView.IsSizeable())
            {
                mainForm.MaximumSize = mainForm.Size;
            }

            int left, top, right, bottom, maximized;
            // Saved bounds apply only when all four edges were stored; the && stops at the first
            // missing one, and the form keeps its default start position.
            if (RegistryData.GetLeft(out left) && RegistryData.GetTop(out top)
                && RegistryData.GetRight(out right) && RegistryData.GetBottom(out bottom))
            {
                mainForm.StartPosition = FormStartPosition.Manual;
                mainForm.Bounds = Rectangle.FromLTRB(left, top, right, bottom);
            }
            // Applied apart from the bounds; Finalize stores the normal bounds even when
            // maximized, so those become the restore size.
            if (RegistryData.GetMaximized(out maximized) && maximized != 0)
            {
                mainForm.WindowState = FormWindowState.Maximized;
            }
            string widths;
            if (RegistryData.GetColumnWidth(out widths))
            {
                // Stored as a comma list, e.g. "250,300" becomes {250, 300}.
                logColumnWidths = Array.ConvertAll(widths.Split(','), int.Parse);
            }

            // The flag spans the whole loop, since setting column widths can raise the grids'
            // width events while the push is under way.
            fDocActive = true;
            foreach (IActions view in views)
            {
                for (int i = 0; i < logColumnWidths.Length; i++)
                {
                    view.actSetLogColumnWidth(i, logColumnWidths[i]);
                }
                view.actToolBarShow(true);
                view.actStatusBarShow(true);
                view.actSetView(activeView.GetViewName());
                // No file is loaded yet, so the device list starts empty and saving stays off
                // until LoadJedec succeeds.
                view.actLoadDeviceList(new string[0]);
                view.actEnableSave(false);
            }
            fDocActive = false;
            sMsg = "";
            return 0;
        }

        /// <summary>
        /// Saves the main window's layout and the log's column widths.
        /// </summary>
        public void Finalize()
        {
            // While maximized or minimized, Bounds is the current window, so RestoreBounds is
            // saved instead to keep the normal position and size.
            Rectangle bounds = mainForm.WindowState == FormWindowState.Normal ? mainForm.Bounds : mainForm.RestoreBounds;
            RegistryData.SetLeft(bounds.Left);
            RegistryData.SetTop(bounds.Top);
            RegistryData.SetRight(bounds.Right);
            RegistryData.SetBottom(bounds.Bottom);
            RegistryData.SetMaximized(mainForm.WindowState == FormWindowState.Maximized ? 1 : 0);
            RegistryData.SetColumnWidth(string.Join(",", logColumnWidths));
        }

        #endregion

        #region state asked by the views

        public IView GetActiveView()
        {
            return activeView;
        }

        public bool GetStatus(enumStatusBar flag)
        {
            return status[(int)flag];
        }

        public bool IsDocActive()
        {
            return fDocActive;
        }

        public string GetLogFile()
        {
            return logFile;
        }

        #endregion

        #region file commands

        public void actFileLoad()
        {
            string path;
            // The dialog opens in the folder of the last file that loaded, when one was saved.
            if (RegistryData.GetLastJedPath(out path))
            {
                mainForm.openFileDialog.InitialDirectory = path;
            }
            if (mainForm.openFileDialog.ShowDialog(mainForm) == DialogResult.OK)
            {
                LoadJedec(mainForm.openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Reads and checks a JEDEC file and shows its details; a file that fails keeps the last one.
        /// </summary>
        public void LoadJedec(string fileName)
        {
            // Loading runs as a file job, so any read or parse error becomes a FAIL row with its
            // message instead of escaping.
            RunFileJob("Open JEDEC file " + Path.GetFileName(fileName), delegate
            {
                byte[] data = File.ReadAllBytes(fileName);
                // Parse runs before jedecData is assigned and before any view is touched, so a
                // FormatException here leaves the previous data and labels in place.
                JedecFile jed = JedecFile.Parse(Encoding.ASCII.GetString(data));
                jedecData = data;
                foreach (IActions view in views)
                {
                    view.actSetlabel1(fileName);
                    view.actSetlabel2(jed.DbType);
                    view.actSetlabel4(jed.Checksum.ToString("X4"));
                    view.actSetlabel6(jed.Device);
                    view.actSetlabel7(jed.Package);
                    view.actSetlabel8(jed.SupportedDevice);
                    view.actLoadDeviceList(jed.SupportedDevices);
                    view.actEnableSave(true);
                }
                // Reached only when every step above succeeded, so only a good file's folder is
                // remembered.
                RegistryData.SetLastJedPath(Path.GetDirectoryName(fileName));
            });
        }

        public void actFileSave()
        {
            if (mainForm.saveJedecDialog.ShowDialog(mainForm) == DialogResult.OK)
            {
                SaveJedec(mainForm.saveJedecDialog.FileName);
            }
        }

        /// <summary>
        /// Writes the loaded file unchanged.
        /// </summary>
        public void SaveJedec(string fileName)
        {
            RunFileJob("Save JEDEC file " + Path.GetFileName(fileName), delegate
            {
                // The bytes read at load time are written as they are, not rebuilt from the parsed
                // fields.
                File.WriteAllBytes(fileName, jedecData);
            });
        }

        /// <summary>
        /// Status BUSY while the job runs, then PASS, or FAIL with the reason in the log row.
        /// </summary>
        void RunFileJob(string action, Action job)
        {
            // The log row is added before the final flag, so each view already holds the row when
            // its status bar repaints.
            SetStatus(enumStatusBar.BUSY);
            try
            {
                job();
                Log(action, "PASS");
                SetStatus(enumStatusBar.PASS);
            }
            catch (Exception ex)
            {
                Log(action, "FAIL: " + ex.Message);
                SetStatus(enumStatusBar.FAIL);
            }
        }

        void SetStatus(enumStatusBar flag)
        {
            // Only the three result flags are cleared; CONNECTED, POWERED and POWER_DISABLED keep
            // their values.
            status[(int)enumStatusBar.PASS] = false;
            status[(int)enumStatusBar.BUSY] = false;
            status[(int)enumStatusBar.FAIL] = false;
            status[(int)flag] = true;
            foreach (IView view in views)
            {
                view.RepaintStatusBar();
            }
        }

        public void actExit()
        {
            mainForm.Close();
        }

        #endregion

        #region view commands

        /// <summary>
        /// Broadcast to every view, so all of them show the same toolbar state, not only the one
        /// whose menu was clicked.
        /// </summary>
        public void actToolBarShow(bool state)
        {
            foreach (IActions view in views)
            {
                view.actToolBarShow(state);
            }
        }

        public void actStatusBarShow(bool state)
        {
            foreach (IActions view in views)
            {
                view.actStatusBarShow(state);
            }
        }

        #endregion

        #region log

        void Log(string action, string result)
        {
            // Inserting at index 0 keeps logRows newest first; every view gets the row with
            // ShowTime set.
            logRows.Insert(0, new string[] { action, result });
            foreach (IActions view in views)
            {
                view.actSetLogData(action, result, true);
            }
        }

        public void actSetLogColumnWidth(int column, int width)
        {
            // Stored so that Finalize saves it; column must index the current array.
            logColumnWidths[column] = width;
            fDocActive = true;
            foreach (IActions view in views)
            {
                view.actSetLogColumnWidth(column, width);
            }
            fDocActive = false;
        }

        public void actLogGridSetSelection(int[] rows)
        {
            fDocActive = true;
            foreach (IActions view in views)
            {
                view.actLogGridSetSelection(rows);
            }
            fDocActive = false;
        }

        public void actLogGridClear()
        {
            // Clearing logRows as well means that a view added later gets an empty log from
            // AddView.
            logRows.Clear();
            foreach (IActions view in views)
            {
                view.actLogGridClear();
            }
        }

        public void actLogGridCopy(string str)
        {
            Clipboard.SetText(str);
        }

        public void actLogGridSave(string str)
        {
            File.WriteAllText(logFile, str);
        }

        public void actLogGridSaveAs(string str)
        {
            if (mainForm.saveFileDialog.ShowDialog(mainForm) == DialogResult.OK)
            {
                SaveLogAs(mainForm.saveFileDialog.FileName, str);
            }
        }

        /// <summary>
        /// Writes the log to a new file, which Save then rewrites.
        /// </summary>
        public void SaveLogAs(string fileName, string str)
        {
            // The name is stored before writing, so it stays the Save target even if this write
            // throws.
            logFile = fileName;
            actLogGridSave(str);
        }

        #endregion
    }
}
