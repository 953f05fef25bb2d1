using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Clock_Programmer
{
	//This class contains GUI for StatusBar, ToolBar, Log & TreeView
	[System.Runtime.InteropServices.ComVisible(false)]
	public class FormView : System.Windows.Forms.Form, IView, IActions
	{
		/// <summary>
		/// These controls are never created here; derived views assign them, and most methods do
		/// nothing when one is null.
		/// </summary>
		protected DataGridView x_logGrid;
		protected TreeView x_DeviceList;
		protected StatusStrip x_StatusStrip;
		protected ToolStripProgressBar x_ProgressBar;
		protected ToolStripStatusLabel x_tsConnected;
		protected ToolStripStatusLabel x_tsPower;
		protected ToolStripStatusLabel x_tsStatus;
		protected RadioButton x_AcquirePowerCycle;
		protected RadioButton x_AcquireReset;
		protected CheckBox x_VerificationOption;
		protected ContextMenuStrip x_PopupMenu;
		protected ToolStripMenuItem x_pmiClear;
		protected ToolStripMenuItem x_pmiCopy;
		protected ToolStripMenuItem x_pmiSave;
		protected ToolStripMenuItem x_pmiSaveAs;
		protected ToolStrip x_ToolStrip;
		protected ToolStripMenuItem x_miToolBarShow;
		protected ToolStripMenuItem x_miStatusBarShow;
		protected ToolStripMenuItem x_miViewClassic;
		protected ToolStripMenuItem x_miViewModern;
		protected ToolStripMenuItem x_miViewSimple;
		protected Label x_label1;
		protected Label x_label2;
		protected Label x_label4;
		protected Label x_label6;
		protected Label x_label7;
		protected Label x_label8;

		/// <summary>
		/// Set through SetDoc; the paint handlers, the selection handler and the menu clicks use it
		/// without a null check.
		/// </summary>
		protected IDocument doc;
		protected enumViews viewName = enumViews.NONE;
		protected Panel panelView;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Border colours for the painted status indicators: top-left edge, then bottom-right edge.
		/// </summary>
		private Color colorTL = Color.FromArgb(172,168,153);
		private Color colorRB = Color.White;
		
		public FormView()
		{
			InitializeComponent();
		}
		//standard method of IView [do not Touch]
		public void SetDoc(IDocument doc)
		{
			this.doc = doc;
		}
		//standard method of IView [do not Touch]
		public bool IsViewActive()
		{
			// Compares references, so it is true only for this exact instance. SetDoc must be
			// called first.
			return (this == doc.GetActiveView());
		}
		//standard method of IView [do not Touch]
		public enumViews GetViewName()
		{
			return viewName;
		}
		//standard method of IView [do not Touch]
		public void ConnectViewToForm(Form x)
		{
			// Moves the view's panel onto the host form, which takes it off this form.
			panelView.Parent = x;
		}
		//standard method of IView [do not Touch]
		public Form GetNativeForm()
		{
			return this;
		}
		//standard method of IView [do not Touch]
		public virtual Size GetMinSize()
		{
			return new Size(400,120);
		}
		//standard method of IView [do not Touch]
		public bool IsSizeable()
		{
			FormBorderStyle style = GetNativeForm().FormBorderStyle;
			// Only the two sizable border styles count; fixed and none styles do not.
			return (style == FormBorderStyle.Sizable) || (style == FormBorderStyle.SizableToolWindow);
		}
		//standard method of IView [do not Touch]
		public void RepaintStatusBar()
		{
			if(x_StatusStrip == null)
			{
				return;
			}
			x_StatusStrip.Invalidate();
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actLoadDeviceList(String[] list)
		{
			if(x_DeviceList == null)
			{
				return;
			}
			x_DeviceList.Nodes.Clear();
			// The device list always has a single root node with the devices beneath it.
			TreeNode a = x_DeviceList.Nodes.Add("Device List");
			for(int i = list.GetLowerBound(0); i < list.GetLength(0); i++)
			{
				a.Nodes.Add(list[i]);
			}
			x_DeviceList.ExpandAll();
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetActiveDevice(String device)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetActivePort(String port)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetLogData(String Actions, String Results, bool ShowTime)
		{
			if(x_logGrid == null)
			{
				return;
			}
			if(ShowTime)
			{
				Actions += " at " + System.DateTime.Now.ToLongTimeString();
			}
			String[] row = {Actions, Results};
			// Row 0 is the top, so the newest entry always appears first.
			x_logGrid.Rows.Insert(0, row);
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetLogRange(String[][] rows)
		{
			if(x_logGrid == null)
			{
				return;
			}
			//remove any selection from log lines to be initialised
			int FirstLine = 0;
			foreach(DataGridViewRow dgvr in x_logGrid.SelectedRows)
			{
				if(dgvr.Index >= FirstLine)
				{
					dgvr.Selected = false;
				}
			}
			// Only entries holding exactly two strings are built into rows; any other entry is
			// skipped.
			DataGridViewRow[] InitLines = new DataGridViewRow[rows.GetLength(0)];
			for(int i = 0;i<rows.GetLength(0);i++)
			{
				if(rows[i].GetLength(0) == 2)
				{
					InitLines[i] = new DataGridViewRow();
					InitLines[i].Height = x_logGrid.RowTemplate.Height;
					Object[] row = {rows[i][0], rows[i][1]};
					InitLines[i].CreateCells(x_logGrid,row);
				}
			}
			x_logGrid.Rows.InsertRange(FirstLine, Array.FindAll(InitLines, line => line != null));
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetlabel1(string data)
		{
			// Only the part after the last backslash or slash is shown; a string without either is
			// shown whole.
			String[] name = data.Split('\\', '/');
			data = name[name.Length-1]; //extracts filename only
			if(data.Length > 34)
			{
				// Names longer than 34 characters keep their first 31 and gain "...", so the shown
				// name is never over 34. A 40-character name becomes 31 + 3 = 34.
				data = data.Substring(0,31) + "...";
			}
			x_label1.Text = "File Name : "+ data;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetlabel2(string data)
		{
			x_label2.Text = "DB Type : " + data;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetlabel4(string data)
		{
			x_label4.Text = "Checksum : " + data;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetlabel6(string data)
		{
			x_label6.Text = "Device : " + data;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetlabel7(string data)
		{
			x_label7.Text = "Package : " + data;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetlabel8(string data)
		{
			x_label8.Text = "Supported Device : " + data;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actDisconnect()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actFileLoad()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actFileSave()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actUpgradeFirmware()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actChecksum()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actRead()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actVerify()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actProgram()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actConnect()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actCheckForUpdate()
		{	
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actCheckForJEDEC(){	}
		//action method of IActions Interface [do not Touch]
		public virtual void actHelp()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actAboutBox()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actExit()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actToolBarShow(bool state)
		{
			// When the menu item is missing the toolbar is left untouched as well.
			if(x_miToolBarShow == null)
			{
				return;
			}
			x_miToolBarShow.Checked = state;
			if(x_ToolStrip == null)
			{
				return;
			}
			x_ToolStrip.Visible = state;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actStatusBarShow(bool state)
		{
			// When the menu item is missing the status bar is left untouched as well.
			if(x_miStatusBarShow == null)
			{
				return;
			}
			x_miStatusBarShow.Checked = state;
			if(x_StatusStrip == null)
			{
				return;
			}
			x_StatusStrip.Visible = state;
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetView(enumViews view)
		{
			// All three items are unchecked first so that at most one stays checked; NONE or any
			// other value leaves none checked.
			if(x_miViewClassic != null)
			{
				x_miViewClassic.Checked = false;
			}
			if(x_miViewModern != null)
			{
				x_miViewModern.Checked = false;
			}
			if(x_miViewSimple != null)
			{
				x_miViewSimple.Checked = false;
			}
			switch(view)
			{
				case enumViews.CLASSIC:	if(x_miViewClassic != null) x_miViewClassic.Checked = true;	break;		
				case enumViews.MODERN:	if(x_miViewModern != null) x_miViewModern.Checked = true;	break;
				case enumViews.SIMPLE: if(x_miViewSimple != null) x_miViewSimple.Checked = true; break;
			}
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actShowExecutionTime(int time)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actShowPowerStatus(String status)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actUpdateReminder()
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actUpdateReminderMsg(String msg)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actSetLogColumnWidth(int column, int width)
		{
			if(x_logGrid == null)
			{
				return;
			}
			// An invalid column index is ignored instead of raised.
			try
			{
				x_logGrid.Columns[column].Width = width;
			}
			catch
			{
				//suppress any exceptions
			}
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actLogGridSetSelection(int[] rows)
		{
			if(x_logGrid == null)
			{
				return;
			}
			x_logGrid.ClearSelection();
			for(int i = 0; i < rows.Length; i++)
			{
				// Indices at or past the row count are skipped.
				if(rows[i] < x_logGrid.Rows.Count)
				{
					x_logGrid.Rows[rows[i]].Selected = true;
				}
			}
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actLogGridClear()
		{
			if(x_logGrid == null)
			{
				return;
			}
			x_logGrid.Rows.Clear();
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actLogGridCopy(string str)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actLogGridSave(string str)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actLogGridSaveAs(string str)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableSave(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableProgram(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableRead(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableChecksum(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableVerify(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableFileLoad(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableConnect(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableDisconnect(bool state)
		{
		}
		//action method of IActions Interface [do not Touch]
		public virtual void actEnableDeviceList(bool state)
		{
		}
		//dispose method of Form [do not Touch]
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		//initialise the component [do not Delete]
		private void InitializeComponent()
		{
			this.SuspendLayout();

			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(236, 165);
			this.Name = "FormView";
			this.Text = "FormView";
			this.ResumeLayout(false);
		}
		#endregion
		//clip rectangle of ToolStripStatusLabel sender
		private Rectangle GetRepaintRectangleOfSB(object sender, Rectangle clipRect)
		{
			Rectangle repaintRect;
			//calculate rectangle
			try
			{
				//toolstrip status label
				int w = (sender as ToolStripStatusLabel).Size.Width;
				int h = (sender as ToolStripStatusLabel).Size.Height;
				// The rectangle sits at the label's own origin and takes its full size, so the
				// whole indicator is repainted and not just the clipped part.
				repaintRect = new Rectangle(0, 0, w, h);
			}
			catch
			{
				//if exception occurs entire form is cliped as rectangle solid fill
				//will erase entire screen.
				repaintRect = clipRect; 	//return provided rectangle
			}
			return repaintRect;
		}
		//Status strip button drawing function
		private void DrawStatusBarButton(Graphics g, Rectangle r, Color c, Font f, String text)
		{
			//paint fill color
			SolidBrush solidBrush = new SolidBrush(c);
			g.FillRectangle(solidBrush, 0, 0, r.Right, r.Bottom);
			solidBrush.Dispose();
			//apply text
			SolidBrush solidBrushText = new SolidBrush(Color.Black);
			StringFormat strFormat = new StringFormat();
			strFormat.Alignment = StringAlignment.Center;
			strFormat.LineAlignment = StringAlignment.Center;
			g.DrawString(text, f, solidBrushText, r, strFormat);
			solidBrushText.Dispose();
			strFormat.Dispose();
			//apply borders
			Pen borderPen = new Pen(colorTL);
			g.DrawLine(borderPen, 0, 0, r.Right, 0);
			g.DrawLine(borderPen, 0, 0, 0, r.Bottom);
			borderPen.Dispose();
			borderPen = new Pen(colorRB);
			g.DrawLine(borderPen, r.Right-1, r.Bottom-1, 0, r.Bottom-1);
			g.DrawLine(borderPen, r.Right-1, r.Bottom-1, r.Right-1, 0);
			borderPen.Dispose();
		}
		//paint() of connect art [do not Delete]
		protected void tsConnected_Paint(Object sender, PaintEventArgs e)
		{
			Color connectColor;
			String text;
			if(doc.GetStatus(enumStatusBar.CONNECTED))		
			{
				connectColor = Color.Lime;
				text = "Connected";
			}
			else
			{
				connectColor = Color.Red;
				text = "Not Connected";
			}
			Rectangle repaintRect = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
			DrawStatusBarButton(e.Graphics, repaintRect, connectColor, x_tsConnected.Font, text);
		}
		//paint() of power art [do not Delete]
		protected void tsPower_Paint(Object sender, PaintEventArgs e)
		{
			Color powerColor;
			String text;
			// POWERED is tested first, so a powered device shows as connected even when
			// POWER_DISABLED is also set.
			if(doc.GetStatus(enumStatusBar.POWERED))		
			{
				powerColor = Color.Lime;
				text = "Connected";
			}
			else if(doc.GetStatus(enumStatusBar.POWER_DISABLED))		
			{
				powerColor = Color.White;
				text = "----------------";
			}
			else
			{
				powerColor = Color.Red;
				text = "Not Connected";
			}
			Rectangle repaintRect = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
			DrawStatusBarButton(e.Graphics, repaintRect, powerColor, x_tsPower.Font, text);
		}
		//paint() of status art [do not Delete]
		protected void tsStatus_Paint(Object sender, PaintEventArgs e)
		{
			Color statusColor;
			String text;
			// Checks run PASS, BUSY, FAIL in that order, so only the first set flag is shown; none
			// set gives a neutral white box.
			if(doc.GetStatus(enumStatusBar.PASS))			
			{
				statusColor = Color.Lime;
				text = "PASS";
			}
			else if(doc.GetStatus(enumStatusBar.BUSY))		
			{
				statusColor = Color.Yellow;
				text = "BUSY";
			}
			else if(doc.GetStatus(enumStatusBar.FAIL))		
			{
				statusColor = Color.Red;
				text = "FAIL";
			}
			else
			{
				statusColor = Color.White;
				text = "--------";
			}
			Rectangle repaintRect = GetRepaintRectangleOfSB(sender, e.ClipRectangle);
			DrawStatusBarButton(e.Graphics, repaintRect, statusColor, x_tsStatus.Font, text);
		}
		//mouse down on log [do not Delete]
		protected void logGrid_MouseDown(object sender, MouseEventArgs e)
		{ 
			if(e.Button == MouseButtons.Right)
			{
				//get log window context
				DataGridView.HitTestInfo logGridRecord = x_logGrid.HitTest(e.X, e.Y);
				if(logGridRecord.RowIndex >= 0)
				{
					//clear possible previously selected row and select this row
					if(!x_logGrid.Rows[logGridRecord.RowIndex].Selected)
					{
						//clear previously selected row(s)
						x_logGrid.ClearSelection();
						//highlight this row
						x_logGrid.Rows[logGridRecord.RowIndex].Selected = true;
					}
				}
				else
				{
					//clicked outside any row, clear all selection.
					x_logGrid.ClearSelection();
				}
			}
		}
		//column width adjust event
		protected void logGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
		{
			if(doc == null)			return;
			// While the document is active it is itself pushing widths back through
			// actSetLogColumnWidth, so forwarding the change here would bounce it back again.
			if(doc.IsDocActive())	return; //self begotten event  

			doc.actSetLogColumnWidth(e.Column.Index, e.Column.Width);
		}		
		//log grid row selection has changed
		protected void logGrid_SelectionChanged(object sender, EventArgs e)
		{
			//self begotten event
			if(doc.IsDocActive())	return; //ignore self begotten message
			
			// Collects the indices of all selected rows and passes them to the document.
			int RowCount = x_logGrid.SelectedRows.Count;
			int[] rows = new int[RowCount];
			for(int i = 0;i<RowCount;i++)
			{
				rows[i] = x_logGrid.SelectedRows[i].Index;
			}
			doc.actLogGridSetSelection(rows);
		}		
		//opening menu item [do not Delete]
		protected void popupMenuLog_Opening(object sender, CancelEventArgs e)
		{
			// An exception leaves the remaining menu items as they were last time.
			try
			{
				//if there no rows in the message window don't make clear option active 
				if(x_logGrid.Rows.Count > 0)
				{
					x_pmiClear.Enabled = true;
				}
				else
				{
					x_pmiClear.Enabled = false;
				}
				//check if text in messages, make copy option active. 
				if(x_logGrid.SelectedRows.Count > 0)
				{
					x_pmiCopy.Enabled = true;
				}
				else
				{
					x_pmiCopy.Enabled = false;
				}
				//if text in message box make save option active
				if(x_logGrid.Rows.Count > 0)
				{
					// Save needs both rows and an existing log file; Save As needs only rows.
					if(File.Exists(doc.GetLogFile()))
					{
						x_pmiSave.Enabled = true;
					}
					else
					{
						x_pmiSave.Enabled = false;
					}
				}
				else
				{
					x_pmiSave.Enabled = false;
				}
				//if text in message box make save as option active
				if(x_logGrid.Rows.Count > 0)
				{
					x_pmiSaveAs.Enabled = true;
				}
				else
				{
					x_pmiSaveAs.Enabled = false;
				}
			}
			catch
			{
			}
		}

		//clear all selected text option [do not Delete]
		protected void pmiClear_Click(object sender, System.EventArgs e)
		{
			doc.actLogGridClear();
		}
		//copy selected text to clipboard option [do not Delete]
		protected void pmiCopy_Click(object sender, System.EventArgs e)
		{
			doc.actLogGridCopy(GetFormattedLog(true));
		}
		//save text to file [do not Delete]
		protected void pmiSave_Click(object sender, System.EventArgs e)
		{
			doc.actLogGridSave(GetFormattedLog(false));
		}
		//save text to file [do not Delete]
		protected void pmiSaveAs_Click(object sender, System.EventArgs e)
		{
			doc.actLogGridSaveAs(GetFormattedLog(false));
		}
		//get maximum possible length of text in a row
		private long GetRowMaxLength()
		{
			long RowLength = 0;
			long RowMaxLength = 0;

			// Measures the action column (cell 0) only, since only that column is padded.
			for(int counter = 0; counter < x_logGrid.Rows.Count; counter++)
			{
				RowLength = x_logGrid.Rows[counter].Cells[0].Value.ToString().Length;
				if(RowMaxLength <= RowLength)
				{
					RowMaxLength = RowLength;
				}
			}
			return RowMaxLength;
		}
		//add number of spaces between string
		private String AddSpaces(long SpacesCount)
		{
			String Spaces = "";
			
			// A count of zero or less yields an empty string.
			for(int counter = 1; counter <= SpacesCount; counter++)
			{
				Spaces += " ";
			}
			return Spaces;
		}
		//format log for view
		private String GetFormattedLog(bool SelectedOnly)
		{
			long MaxStringLength = GetRowMaxLength();
			long StringLength = 0;
			// Starts as null, so the method returns null when no row is included, such as a copy
			// with nothing selected.
			String FormattedText = null;
			String RowToLog = null;

			for(int Count = 0; Count < x_logGrid.Rows.Count; Count++)
			{
				StringLength = x_logGrid.Rows[Count].Cells[0].Value.ToString().Length;
				// Each row becomes the action text padded with spaces to the widest action, then a
				// tab, "| " and the result, ending in CRLF. With actions of 5 and 9 characters,
				// the shorter gets 4 spaces so the bars line up.
				RowToLog = x_logGrid.Rows[Count].Cells[0].Value.ToString() +this.AddSpaces(MaxStringLength - StringLength) + "\t| "+ x_logGrid.Rows[Count].Cells[1].Value.ToString() + "\r\n";
				// When SelectedOnly is true only selected rows go into the text, as for the clipboard;
				// otherwise every row is written, as for saving.
				if(SelectedOnly)
				{
					if(x_logGrid.Rows[Count].Selected)
					{
						FormattedText += RowToLog;	
					}
				}
				else
				{
					FormattedText += RowToLog;
				}
			}
			return FormattedText;
		}
	}
}
