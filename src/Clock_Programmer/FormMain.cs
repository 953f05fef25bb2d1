/*
 * Hosts the program's `Document` and drives its startup and shutdown. When the form loads, it
 * creates the document, attaches this form and a `FormClassic` view, and then calls `Initialize`.
 * If that fails, it shows the message and exits the application. If it succeeds, it sets a flag
 * and raises `Event_FormLoaded` for any COM caller waiting on startup. On close, `doc.Finalize`
 * runs only if that flag was set, so a failed start never finalizes a half-initialized document.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxvaLix;

namespace Clock_Programmer
{
    [ComVisible(false)]
    public class FormMain : Form
    {
        #region fields

        // note tlbexp.exe doesn't export public delegate or event in the assembly
        public delegate void SetFormLoadedStatus(); 
        public event SetFormLoadedStatus Event_FormLoaded;

        Document doc;
        bool fStartedAsCOM = false;
        /// <summary>
        /// Set only after `doc.Initialize` succeeds; `FormMain_FormClosed` reads it to decide
        /// whether `doc.Finalize` may run.
        /// </summary>
        bool fStartedSuccessfully = false;

        private IContainer components = null;
        public OpenFileDialog openFileDialog;
        public SaveFileDialog saveFileDialog;
        public SaveFileDialog saveJedecDialog;

		#endregion

		#region construction & init
        
        public FormMain()
        {
            InitializeComponent();
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormMain));
            this.openFileDialog = new OpenFileDialog();
            this.saveFileDialog = new SaveFileDialog();
            this.saveJedecDialog = new SaveFileDialog();
            this.SuspendLayout();
            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = "JEDEC files (*.jed)|*.jed|All files (*.*)|*.*";
            this.openFileDialog.Title = "Open JEDEC file";
            // 
            // saveFileDialog
            // 
            this.saveFileDialog.Filter = "TXT files (*.txt)|*.txt|All files (*.*)|*.*";
            this.saveFileDialog.Title = "Save Log As...";
            // 
            // saveJedecDialog
            // 
            this.saveJedecDialog.Filter = "JEDEC files (*.jed)|*.jed|All files (*.*)|*.*";
            this.saveJedecDialog.Title = "Save JEDEC As...";
            // 
            // FormMain
            // 
            this.ClientSize = new Size(336, 220);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new Size(0, 120);
            this.Name = "FormMain";
            this.Text = "Clock Programmer";
            this.FormClosed += new FormClosedEventHandler(this.FormMain_FormClosed);
            this.Shown += new EventHandler(this.FormMain_Shown);
            this.Load += new EventHandler(this.FormDoc_Load);
            this.ResumeLayout(false);
        }

		#endregion

  		#region VB Helper functions
        
        bool SUCCEEDED(int hr)
        {
  		    // HRESULT convention: any non-negative code counts as success, so 0 and 1 both pass
  		    // and any negative value fails.
  		    return hr >= 0;
  		}
  		
  		#endregion

		#region public methods

        // test hook for COM programmer
        public IDocument GetDocument()
        {
            return doc;
        }

        public void SetStartedAsCOM( bool mode )
        {
            fStartedAsCOM = mode;
        }
        
        #endregion
        
        private void FormDoc_Load(
            object sender,
            EventArgs e)
        {
            // The main form and the view are attached before `Initialize` is called, so
            // initialization runs with both already in place.
            doc = new Document();
            doc.SetMainForm(this);

            FormClassic frm = new FormClassic();
            doc.AddView(frm);

            string sMsg;
            int hr = doc.Initialize(out sMsg);
            if( !SUCCEEDED(hr) )
 		    {
 		        MessageBox.Show(sMsg,
 		            "Error!",
 		            MessageBoxButtons.OK,
 		            MessageBoxIcon.Error);
                // Returning here leaves `fStartedSuccessfully` false and skips `Event_FormLoaded`,
                // so the close handler will not call `doc.Finalize`.
                Application.Exit();
                return;
 		    }
 		    
 		    fStartedSuccessfully = true;
            if (Event_FormLoaded!=null)
            {
                // notify COM program flow, so it can close its dialog
                Event_FormLoaded();
            }
        }

        private void FormMain_FormClosed(
            object sender,
            FormClosedEventArgs e)
        {
            // `doc` may be null here if the form closes before `Load` has run, which this guard
            // also covers.
            if( fStartedSuccessfully )
            {
                doc.Finalize();
            }
        }

        private void FormMain_Shown(
            object sender,
            EventArgs e)
        {
            // force an update after loading column widths in doc.Initialize()
            Application.DoEvents();
        }
    }
}
