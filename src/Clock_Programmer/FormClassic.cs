/*
 * A FormView whose panel carries the whole classic layout. Its menu and toolbar handlers only
 * forward to the document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Clock_Programmer.Properties;

namespace Clock_Programmer
{
	//Classic view: menu, toolbar, file details, device list, log and status bar on one panel
	[System.Runtime.InteropServices.ComVisible(false)]
	public class FormClassic : FormView
	{
		private MenuStrip menuStrip;
		private ToolStripMenuItem miFile;
		private ToolStripMenuItem miOpenJedec;
		private ToolStripMenuItem miSaveJedec;
		private ToolStripMenuItem miExit;
		private ToolStripMenuItem miView;
		private ToolStripButton tbOpenJedec;
		private ToolStripButton tbSaveJedec;
		private Panel panelDetails;
		private GroupBox groupDetails;
		private DataGridViewTextBoxColumn colAction;
		private DataGridViewTextBoxColumn colResult;

		public FormClassic()
		{
			InitializeComponent();
			viewName = enumViews.CLASSIC;
		}
		//the whole view shows at this client size
		public override Size GetMinSize()
		{
			// Matches the designer's ClientSize, so Initialize sizes the main form to fit the
			// whole view.
			return new Size(640, 460);
		}
		public override void actEnableSave(bool state)
		{
			miSaveJedec.Enabled = state;
			tbSaveJedec.Enabled = state;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// panelView receives the log grid first and the menu strip last. Docking lays out the
		/// last-added control first, so the menu sits at the top and the grid fills what is left.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelView = new Panel();
			this.menuStrip = new MenuStrip();
			this.miFile = new ToolStripMenuItem();
			this.miOpenJedec = new ToolStripMenuItem();
			this.miSaveJedec = new ToolStripMenuItem();
			this.miExit = new ToolStripMenuItem();
			this.miView = new ToolStripMenuItem();
			this.x_miToolBarShow = new ToolStripMenuItem();
			this.x_miStatusBarShow = new ToolStripMenuItem();
			this.x_miViewClassic = new ToolStripMenuItem();
			this.x_ToolStrip = new ToolStrip();
			this.tbOpenJedec = new ToolStripButton();
			this.tbSaveJedec = new ToolStripButton();
			this.panelDetails = new Panel();
			this.x_DeviceList = new TreeView();
			this.groupDetails = new GroupBox();
			this.x_label1 = new Label();
			this.x_label2 = new Label();
			this.x_label4 = new Label();
			this.x_label6 = new Label();
			this.x_label7 = new Label();
			this.x_label8 = new Label();
			this.x_logGrid = new DataGridView();
			this.colAction = new DataGridViewTextBoxColumn();
			this.colResult = new DataGridViewTextBoxColumn();
			this.x_PopupMenu = new ContextMenuStrip();
			this.x_pmiClear = new ToolStripMenuItem();
			this.x_pmiCopy = new ToolStripMenuItem();
			this.x_pmiSave = new ToolStripMenuItem();
			this.x_pmiSaveAs = new ToolStripMenuItem();
			this.x_StatusStrip = new StatusStrip();
			this.x_tsConnected = new ToolStripStatusLabel();
			this.x_tsPower = new ToolStripStatusLabel();
			this.x_tsStatus = new ToolStripStatusLabel();
			this.SuspendLayout();
			// 
			// menuStrip
			// 
			this.menuStrip.Items.AddRange(new ToolStripItem[] { this.miFile, this.miView });
			this.menuStrip.Name = "menuStrip";
			// 
			// miFile
			// 
			this.miFile.DropDownItems.AddRange(new ToolStripItem[] { this.miOpenJedec, this.miSaveJedec, new ToolStripSeparator(), this.miExit });
			this.miFile.Name = "miFile";
			this.miFile.Text = "&File";
			this.miOpenJedec.Image = Resources.fileopen16;
			this.miOpenJedec.Name = "miOpenJedec";
			this.miOpenJedec.Text = "&Open JEDEC...";
			this.miOpenJedec.Click += new EventHandler(this.miOpenJedec_Click);
			this.miSaveJedec.Name = "miSaveJedec";
			this.miSaveJedec.Text = "&Save JEDEC As...";
			this.miSaveJedec.Click += new EventHandler(this.miSaveJedec_Click);
			this.miExit.Image = Resources.Exit;
			this.miExit.Name = "miExit";
			this.miExit.Text = "E&xit";
			this.miExit.Click += new EventHandler(this.miExit_Click);
			// 
			// miView
			// 
			this.miView.DropDownItems.AddRange(new ToolStripItem[] { this.x_miToolBarShow, this.x_miStatusBarShow, new ToolStripSeparator(), this.x_miViewClassic });
			this.miView.Name = "miView";
			this.miView.Text = "&View";
			this.x_miToolBarShow.Name = "x_miToolBarShow";
			this.x_miToolBarShow.Text = "&Toolbar";
			this.x_miToolBarShow.Click += new EventHandler(this.miToolBarShow_Click);
			this.x_miStatusBarShow.Name = "x_miStatusBarShow";
			this.x_miStatusBarShow.Text = "&Status Bar";
			this.x_miStatusBarShow.Click += new EventHandler(this.miStatusBarShow_Click);
			this.x_miViewClassic.Name = "x_miViewClassic";
			this.x_miViewClassic.Text = "&Classic";
			// 
			// x_ToolStrip
			// 
			this.x_ToolStrip.Items.AddRange(new ToolStripItem[] { this.tbOpenJedec, this.tbSaveJedec });
			this.x_ToolStrip.Name = "x_ToolStrip";
			this.tbOpenJedec.Image = Resources.fileopen32;
			this.tbOpenJedec.Name = "tbOpenJedec";
			this.tbOpenJedec.Text = "Open";
			this.tbOpenJedec.Click += new EventHandler(this.miOpenJedec_Click);
			this.tbSaveJedec.DisplayStyle = ToolStripItemDisplayStyle.Text;
			this.tbSaveJedec.Name = "tbSaveJedec";
			this.tbSaveJedec.Text = "Save JEDEC As";
			this.tbSaveJedec.Click += new EventHandler(this.miSaveJedec_Click);
			// 
			// panelDetails
			// 
			this.panelDetails.Controls.Add(this.groupDetails);
			this.panelDetails.Controls.Add(this.x_DeviceList);
			this.panelDetails.Dock = DockStyle.Top;
			this.panelDetails.Name = "panelDetails";
			this.panelDetails.Size = new Size(640, 150);
			// 
			// x_DeviceList
			// 
			this.x_DeviceList.Dock = DockStyle.Left;
			this.x_DeviceList.Name = "x_DeviceList";
			this.x_DeviceList.Size = new Size(200, 150);
			// 
			// groupDetails
			// 
			this.groupDetails.Controls.AddRange(new Control[] { this.x_label1, this.x_label2, this.x_label4, this.x_label6, this.x_label7, this.x_label8 });
			this.groupDetails.Dock = DockStyle.Fill;
			this.groupDetails.Name = "groupDetails";
			this.groupDetails.Text = "File Details";
			this.x_label1.AutoSize = true;
			this.x_label1.Location = new Point(10, 20);
			this.x_label1.Name = "x_label1";
			this.x_label1.Text = "File Name : ";
			this.x_label2.AutoSize = true;
			this.x_label2.Location = new Point(10, 40);
			this.x_label2.Name = "x_label2";
			this.x_label2.Text = "DB Type : ";
			this.x_label4.AutoSize = true;
			this.x_label4.Location = new Point(10, 60);
			this.x_label4.Name = "x_label4";
			this.x_label4.Text = "Checksum : ";
			this.x_label6.AutoSize = true;
			this.x_label6.Location = new Point(10, 80);
			this.x_label6.Name = "x_label6";
			this.x_label6.Text = "Device : ";
			this.x_label7.AutoSize = true;
			this.x_label7.Location = new Point(10, 100);
			this.x_label7.Name = "x_label7";
			this.x_label7.Text = "Package : ";
			this.x_label8.AutoSize = true;
			this.x_label8.Location = new Point(10, 120);
			this.x_label8.Name = "x_label8";
			this.x_label8.Text = "Supported Device : ";
			// 
			// x_logGrid
			// 
			this.x_logGrid.AllowUserToAddRows = false;
			this.x_logGrid.AllowUserToDeleteRows = false;
			this.x_logGrid.BackgroundColor = SystemColors.Window;
			this.x_logGrid.Columns.AddRange(new DataGridViewColumn[] { this.colAction, this.colResult });
			this.x_logGrid.ContextMenuStrip = this.x_PopupMenu;
			this.x_logGrid.Dock = DockStyle.Fill;
			this.x_logGrid.Name = "x_logGrid";
			this.x_logGrid.ReadOnly = true;
			this.x_logGrid.RowHeadersVisible = false;
			this.x_logGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.x_logGrid.MouseDown += new MouseEventHandler(this.logGrid_MouseDown);
			this.x_logGrid.ColumnWidthChanged += new DataGridViewColumnEventHandler(this.logGrid_ColumnWidthChanged);
			this.x_logGrid.SelectionChanged += new EventHandler(this.logGrid_SelectionChanged);
			this.colAction.HeaderText = "Action";
			this.colAction.Name = "colAction";
			this.colResult.HeaderText = "Result";
			this.colResult.Name = "colResult";
			// 
			// x_PopupMenu
			// 
			this.x_PopupMenu.Items.AddRange(new ToolStripItem[] { this.x_pmiClear, this.x_pmiCopy, this.x_pmiSave, this.x_pmiSaveAs });
			this.x_PopupMenu.Name = "x_PopupMenu";
			this.x_PopupMenu.Opening += new System.ComponentModel.CancelEventHandler(this.popupMenuLog_Opening);
			this.x_pmiClear.Name = "x_pmiClear";
			this.x_pmiClear.Text = "Clear";
			this.x_pmiClear.Click += new EventHandler(this.pmiClear_Click);
			this.x_pmiCopy.Name = "x_pmiCopy";
			this.x_pmiCopy.Text = "Copy";
			this.x_pmiCopy.Click += new EventHandler(this.pmiCopy_Click);
			this.x_pmiSave.Name = "x_pmiSave";
			this.x_pmiSave.Text = "Save";
			this.x_pmiSave.Click += new EventHandler(this.pmiSave_Click);
			this.x_pmiSaveAs.Name = "x_pmiSaveAs";
			this.x_pmiSaveAs.Text = "Save As...";
			this.x_pmiSaveAs.Click += new EventHandler(this.pmiSaveAs_Click);
			// 
			// x_StatusStrip
			// 
			this.x_StatusStrip.Items.AddRange(new ToolStripItem[] { this.x_tsConnected, this.x_tsPower, this.x_tsStatus });
			this.x_StatusStrip.Name = "x_StatusStrip";
			this.x_tsConnected.AutoSize = false;
			this.x_tsConnected.Name = "x_tsConnected";
			this.x_tsConnected.Size = new Size(130, 18);
			this.x_tsConnected.Paint += new PaintEventHandler(this.tsConnected_Paint);
			this.x_tsPower.AutoSize = false;
			this.x_tsPower.Name = "x_tsPower";
			this.x_tsPower.Size = new Size(130, 18);
			this.x_tsPower.Paint += new PaintEventHandler(this.tsPower_Paint);
			this.x_tsStatus.AutoSize = false;
			this.x_tsStatus.Name = "x_tsStatus";
			this.x_tsStatus.Size = new Size(80, 18);
			this.x_tsStatus.Paint += new PaintEventHandler(this.tsStatus_Paint);
			// 
			// panelView
			// 
			this.panelView.Controls.Add(this.x_logGrid);
			this.panelView.Controls.Add(this.panelDetails);
			this.panelView.Controls.Add(this.x_StatusStrip);
			this.panelView.Controls.Add(this.x_ToolStrip);
			this.panelView.Controls.Add(this.menuStrip);
			this.panelView.Dock = DockStyle.Fill;
			this.panelView.Name = "panelView";
			// 
			// FormClassic
			// 
			this.ClientSize = new Size(640, 460);
			this.Controls.Add(this.panelView);
			this.Name = "FormClassic";
			this.Text = "FormClassic";
			this.ResumeLayout(false);
		}
		#endregion
		//menu and toolbar commands go to the document
		private void miOpenJedec_Click(object sender, EventArgs e)
		{
			doc.actFileLoad();
		}
		private void miSaveJedec_Click(object sender, EventArgs e)
		{
			doc.actFileSave();
		}
		private void miExit_Click(object sender, EventArgs e)
		{
			doc.actExit();
		}
		private void miToolBarShow_Click(object sender, EventArgs e)
		{
			// Passes the opposite of the current check mark; the document then sets the new state
			// on every view.
			doc.actToolBarShow(!x_miToolBarShow.Checked);
		}
		private void miStatusBarShow_Click(object sender, EventArgs e)
		{
			doc.actStatusBarShow(!x_miStatusBarShow.Checked);
		}
	}
}
