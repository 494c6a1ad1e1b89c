/*
 * Provides a resizable dialog for keeping a list of timestamped text entries tied to a path. The
 * user can add an entry, delete the selected one, and save the list on close. The constructor
 * builds the Events table, binds it to a grid with a two-column style and restores the saved
 * window size. It then starts a timer that either shows the help first and then focuses the text
 * box, or focuses it directly. Add and delete change the table and then rebind the grid. The Close
 * button or caption button saves the table, and FormClosing writes the window size back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	public class EventNote : System.Windows.Forms.Form, IWolfDialog, IResizableDialog
	{
		/// <summary>
		/// Every add and delete edits this object's Table, and buttonClose_Click writes it out
		/// through Save.
		/// </summary>
		private Events _events = null;
		private DataGridTableStyle _tablestyle = null;
		private DataGridTextBoxColumn _eventdetailscol = null;
		private DataGridTextBoxColumn _datedetailscol = null;
		private WolfCaptionBar _wolfcaptionbar = null;
		/// <summary>
		/// Windows Forms timers tick on the UI thread after the constructor returns, so help and
		/// focus happen once the form is running.
		/// </summary>
		private System.Windows.Forms.Timer _showhelp = new System.Windows.Forms.Timer();
		private System.Windows.Forms.Timer _setfocus = new System.Windows.Forms.Timer();

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TextBox textBoxEventText;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemDelete;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.LinkLabel linkLabelAdd;
		private System.Windows.Forms.DataGrid dataGridEvents;
		private System.Windows.Forms.LinkLabel linkLabelDelete;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.LinkLabel linkLabelHelp;
		private string _filepath = "";


		public EventNote(string title, string fp)
		{
			
			InitializeComponent();
			SetupWolfDialog();
			
			
			_showhelp.Enabled = false;

			buttonClose.BackColor = Color.LightGray;

			_filepath = fp;

			Text = title;
			
			_events = new Events(fp);
					
			///setup table style, for showing data in datagrid
			_tablestyle = new DataGridTableStyle();		
			// A table style only applies when its MappingName matches the name of the bound table.
			_tablestyle.MappingName = _events.Table.TableName;	

			///setup date detail column
			_datedetailscol = new DataGridTextBoxColumn();
			// Both MappingNames must match the table's column names; AddClicked supplies the time
			// first and the text second.
			_datedetailscol.MappingName = "Date/Time";
			_datedetailscol.HeaderText = "Date/Time";
			_datedetailscol.Width = 120;        
			// The second assignment wins, so the date column is 200 wide; LayoutSize subtracts
			// this width when sizing the event column.
			_datedetailscol.Width = 200;
			_tablestyle.GridColumnStyles.Add(_datedetailscol);	

			///setup event detail column
			_eventdetailscol = new DataGridTextBoxColumn();
			_eventdetailscol.MappingName = "Event";
			_eventdetailscol.HeaderText = "Event";
			_eventdetailscol.Width = 200;
			_tablestyle.GridColumnStyles.Add(_eventdetailscol);
		
			dataGridEvents.DataSource = _events.Table;			
			// Clearing first leaves exactly one style, so repeated binding never stacks
			// duplicates.
			dataGridEvents.TableStyles.Clear();
			dataGridEvents.TableStyles.Add(_tablestyle);
			
			// Editing happens only through the text box and the Add and Delete links; sorting
			// stays off so grid rows keep table order.
			dataGridEvents.ReadOnly = true;
			dataGridEvents.AllowNavigation = false;
			dataGridEvents.AllowDrop = false;
			dataGridEvents.AllowSorting = false;

			textBoxEventText.KeyDown += new KeyEventHandler(textBoxEventText_KeyDown);
			textBoxEventText.Text = "";
			dataGridEvents.Focus();
			dataGridEvents.RowHeadersVisible = false;
			dataGridEvents.ColumnHeadersVisible = true;

			WolfRegistry reg = new WolfRegistry("UI");
			// Falls back to 550 by 350 when no size has been stored yet.
			int x = (int)reg.GetRegistryItem("EventEditX",550);
			int y = (int)reg.GetRegistryItem("EventEditY",350);

			this.Size = new System.Drawing.Size(x,y);			
			this.FormBorderStyle = FormBorderStyle.Sizable;


			this.ControlBox = false;
			LayoutSize(this.ClientSize);
			this.FormClosing += new FormClosingEventHandler(EventNote_FormClosing);
			this.Resize += new EventHandler(EventNote_Resize);			
			LayoutSize(this.ClientSize);

			_setfocus.Interval = 50;
			_setfocus.Tick += new EventHandler(_setfocus_Tick);

			// Either way the text box receives focus: directly after 50 ms, or after the help tick
			// at 100 ms has finished its message.
			if(WolfMessageBox.CanShow("EVENTHELP") == true)
			{
				_showhelp.Interval = 100;
				_showhelp.Tick += new EventHandler(_showhelp_Tick);
				_showhelp.Enabled = true;
			}
			else
			{
				_setfocus.Enabled = true;
			}

		}

		/// <summary>
		/// Disabling the timer first makes it fire only once.
		/// </summary>
		private void _setfocus_Tick(object sender, System.EventArgs e)
		{
			_setfocus.Enabled = false;
			textBoxEventText.Focus();
		}

		private void _showhelp_Tick(object sender, System.EventArgs e)
		{
			_showhelp.Enabled = false;
			DoHelp(false);
			_setfocus.Enabled = true;
		}


		private void textBoxEventText_KeyDown(object sender, KeyEventArgs e)
		{		
			// Return adds the typed text, so entries can be entered one after another without the
			// mouse.
			if(e.KeyCode == Keys.Return)
			{
				AddClicked();
			}
		}

		private void EventNote_FormClosing(object sender, FormClosingEventArgs e)
		{
			WolfRegistry reg = new WolfRegistry("UI");
			// Stores the outer Size, matching the constructor, which restores this.Size rather
			// than ClientSize.
			reg.WriteRegistryItem("EventEditX",this.Size.Width);
			reg.WriteRegistryItem("EventEditY",this.Size.Height);
		}


		private void EventNote_Resize(object sender, EventArgs e)
		{
			LayoutSize(this.ClientSize);
		}


		public void SetupWolfDialog()
		{
			

			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 8); 
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			WolfFormStyles.SetButtonText(buttonClose, WolfFormStyles.ButtonText.Close, false);
			WolfFormStyles.SetButtonText(linkLabelHelp, WolfFormStyles.ButtonText.HelpSymbol, false);
			LayoutSize(this.Size);
		}
	

		/// <summary>
		/// Adds any text still in the box before saving, so a typed but unadded entry is kept.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{							
		
			AddClicked();
			buttonClose_Click(this, null);
	
		}

		private void textBoxEventText_GotFocus(object sender, System.EventArgs e)
		{
			_wolfcaptionbar.StartInput();
		}

		private void textBoxEventText_LostFocus(object sender, System.EventArgs e)
		{
			_wolfcaptionbar.EndInput();
		}

		private void menuItemDelete_Click(object sender, System.EventArgs e)
		{
			DoDelete();
		}

		private void DoDelete()
		{
			// CurrentRowIndex is negative when no row is current, which makes delete do nothing.
			// With sorting off, the grid index is used directly as the index into Rows.
			int cur = dataGridEvents.CurrentRowIndex;
			if(cur >= 0)
			{
				///remove from table
				_events.Table.Rows.RemoveAt(cur);
				///reset bindings to refresh
				dataGridEvents.TableStyles.Clear();				
				dataGridEvents.TableStyles.Add(_tablestyle);			
				
				// Re-setting DataSource after restoring the style makes the grid show the changed
				// table.
				dataGridEvents.DataSource = _events.Table;			
				
			}
		}

		private void linkLabelAdd_Click(object sender, System.EventArgs e)
		{
			AddClicked();
		}
		
		private void AddClicked()
		{
			// Whitespace-only input is dropped by the Trim and length check.
			DateTime now = DateTime.Now;
			string txt = textBoxEventText.Text;
			txt = txt.Trim();

			if(txt.Length > 0)
			{
			
				object[] values = new object[2];
				values[0] = now;
				values[1] = txt;

				_events.Table.Rows.Add(values);

				///reset bindings
				dataGridEvents.TableStyles.Clear();				
				dataGridEvents.TableStyles.Add(_tablestyle);			
				
				dataGridEvents.DataSource = _events.Table;		
		
				// Cleared only after a successful add, so rejected input stays in the box.
				textBoxEventText.Text = "";	 
			}
		}


		private void EventNote_Closing(object sender, CancelEventArgs e)
		{
			
			// Pairs with the GotFocus handler so caption input mode ends even if the text box
			// never lost focus.
			_wolfcaptionbar.EndInput();
		}

		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			/// save it
			try
			{
				// If the save fails, the user can stay in the dialog to try again or close it with Cancel.
				_events.Save();
			}
			catch(Exception ex)
			{
				if(MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
				{
					return;
				}
				this.DialogResult = DialogResult.Cancel;
				return;
			}
			// Reached only when Save did not throw.
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// The result comes from the form and grid sizes read inside, not from sz. The text box and
		/// Add link share the first row, and the grid spans six rows below. Delete and help sit
		/// left and right on the next row, and Close goes to the layout's button area.
		/// </summary>
		public void LayoutSize(Size sz)
		{
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

			LayoutGrid l= new LayoutGrid(this, panelWolfDialog, 9, 5);

			l.Buttons.AddButton(buttonClose);
			l.CreateLayoutGrid();        

			l.PositionControl(textBoxEventText, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Three, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);
		
			l.PositionControl(linkLabelAdd, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal);

			l.PositionControl(dataGridEvents, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Sextuple, LayoutGrid.FontSizeMode.Normal);
			l.PositionControl(linkLabelDelete, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);			
			l.PositionControl(linkLabelHelp, LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Two, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Right);


			///adjust table style
			if(_datedetailscol != null && _eventdetailscol != null)
			{
				// The null check matters because SetupWolfDialog calls this from the constructor
				// before the columns exist. Example: grid width 400, date 200, padding 0, row
				// header width 35 gives 400 - 200 - 0 - 35 - 5 = 160 for the event column.
				int rowheaderwidth = this.dataGridEvents.RowHeaderWidth;
				_eventdetailscol.Width = this.dataGridEvents.Width - _datedetailscol.Width - dataGridEvents.Padding.Horizontal - rowheaderwidth - 5;
			}
		}

		private void linkLabelDelete_Click(object sender, System.EventArgs e)
		{
			DoDelete();
		}

		private void linkLabelHelp_Click(object sender, System.EventArgs e)
		{
			DoHelp(true);
		}

		private void DoHelp(bool showalways)
		{
			// A null or empty help text shows nothing.
			string txt = Help.Get("EventNotes");
			if(txt != null && txt.Length > 0)
			{
				if(showalways == true)
				{
					WolfMessageBox.DisplayMessage(this, txt, WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
				}
				else
				{
					// Uses the same "EVENTHELP" key that the constructor checks with CanShow
					// before scheduling automatic help.
					WolfMessageBox.TryToDisplayMessage(this, txt, WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK, "EVENTHELP");
				}
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The positions and sizes set here are replaced by LayoutSize, and the placeholder text
		/// box content is cleared in the constructor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxEventText = new System.Windows.Forms.TextBox();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemDelete = new System.Windows.Forms.MenuItem();
			this.buttonClose = new System.Windows.Forms.Button();
			this.linkLabelAdd = new System.Windows.Forms.LinkLabel();
			this.dataGridEvents = new System.Windows.Forms.DataGrid();
			this.linkLabelDelete = new System.Windows.Forms.LinkLabel();
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.linkLabelHelp = new System.Windows.Forms.LinkLabel();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// textBoxEventText
			// 
			this.textBoxEventText.Location = new System.Drawing.Point(8, 3);
			this.textBoxEventText.Name = "textBoxEventText";
			this.textBoxEventText.Size = new System.Drawing.Size(157, 27);
			this.textBoxEventText.TabIndex = 1;
			this.textBoxEventText.Text = "textBox1";
			this.textBoxEventText.GotFocus += new System.EventHandler(this.textBoxEventText_GotFocus);
			this.textBoxEventText.LostFocus += new System.EventHandler(this.textBoxEventText_LostFocus);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.Add(this.menuItemDelete);
			// 
			// menuItemDelete
			// 
			this.menuItemDelete.Text = "Delete";
			this.menuItemDelete.Click += new System.EventHandler(this.menuItemDelete_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.Location = new System.Drawing.Point(158, 183);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(67, 42);
			this.buttonClose.TabIndex = 3;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// linkLabelAdd
			// 
			this.linkLabelAdd.Location = new System.Drawing.Point(171, 6);
			this.linkLabelAdd.Name = "linkLabelAdd";
			this.linkLabelAdd.Size = new System.Drawing.Size(41, 20);
			this.linkLabelAdd.TabIndex = 4;
			this.linkLabelAdd.Text = "Add";
			this.linkLabelAdd.Click += new System.EventHandler(this.linkLabelAdd_Click);
			// 
			// dataGridEvents
			// 
			this.dataGridEvents.BackgroundColor = System.Drawing.Color.FromArgb(128, 128, 128);
			this.dataGridEvents.ContextMenu = this.contextMenu1;
			this.dataGridEvents.Location = new System.Drawing.Point(3, 29);
			this.dataGridEvents.Name = "dataGridEvents";
			this.dataGridEvents.RowHeadersVisible = false;
			this.dataGridEvents.Size = new System.Drawing.Size(222, 148);
			this.dataGridEvents.TabIndex = 5;
			// 
			// linkLabelDelete
			// 
			this.linkLabelDelete.Location = new System.Drawing.Point(14, 194);
			this.linkLabelDelete.Name = "linkLabelDelete";
			this.linkLabelDelete.Size = new System.Drawing.Size(54, 20);
			this.linkLabelDelete.TabIndex = 6;
			this.linkLabelDelete.Text = "Delete";
			this.linkLabelDelete.Click += new System.EventHandler(this.linkLabelDelete_Click);
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.linkLabelHelp);
			this.panelWolfDialog.Controls.Add(this.dataGridEvents);
			this.panelWolfDialog.Controls.Add(this.linkLabelDelete);
			this.panelWolfDialog.Controls.Add(this.textBoxEventText);
			this.panelWolfDialog.Controls.Add(this.buttonClose);
			this.panelWolfDialog.Controls.Add(this.linkLabelAdd);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(228, 231);
			// 
			// linkLabelHelp
			// 
			this.linkLabelHelp.Location = new System.Drawing.Point(87, 193);
			this.linkLabelHelp.Name = "linkLabelHelp";
			this.linkLabelHelp.Size = new System.Drawing.Size(47, 20);
			this.linkLabelHelp.TabIndex = 7;
			this.linkLabelHelp.Text = "?";
			this.linkLabelHelp.Click += new System.EventHandler(this.linkLabelHelp_Click);
			// 
			// EventNote
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(234, 238);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EventNote";
			this.Text = "EventNote";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EventNote_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}

}
