/*
 * Lists every probe reading as a row with a checkbox. Each row shows the parameter, probe ID and
 * probe name. Checking or unchecking a row raises ReadingEnableStateChanged with that row's
 * channel and ID. Init must be called with the readings XML before the list holds anything.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using System.Xml;

using com.PrineRex.Utilities;


namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Summary description for ViewReadingsBar.
	/// </summary>
	public class ViewReadingsBar : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.ListView listViewParams;
		/// <summary>
		/// Holds the decoded arrays; a row's index in the list matches its index in each array.
		/// </summary>
		private com.PrineRex.Utilities.ProbeChannelsDecode _decode;
		
		private System.Windows.Forms.ColumnHeader colParameter;
		private System.Windows.Forms.ColumnHeader colID;
		private System.Windows.Forms.ColumnHeader colProbeType;
	
		/// <summary>
		/// Public delegate field; while it is null, check changes are not forwarded.
		/// </summary>
		public ReadingEnableStateChangedHandler ReadingEnableStateChanged;


		private System.ComponentModel.Container components = null;

		public ViewReadingsBar()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}


		/// <summary>
		/// Replaces the designer columns with wider ones. The arrays are read as parallel, so each
		/// must be at least as long as Parameters. ItemCheck is hooked only after all rows are
		/// added, so the initial Checked values raise no events.
		/// </summary>
		public void Init(XmlNode structnode)
		{
			_decode = new ProbeChannelsDecode(structnode,true);
			listViewParams.Font = FontManager.GetScalableFont();
			listViewParams.Columns.Clear();
			listViewParams.Columns.Add("Param",320,HorizontalAlignment.Left);
			listViewParams.Columns.Add("ID",110,HorizontalAlignment.Left);
			listViewParams.Columns.Add("Probe",160);
			string[] parms = _decode.Parameters;
			bool[] enab = _decode.Enabled;
			int[] ids = _decode.Ids;
			string[] names = _decode.ProbeNames;
			for(int i=0;i<parms.Length;i++)
			{
				ListViewItem item = new ListViewItem();
				item.Text = parms[i];
				item.Checked = enab[i];
				ListViewItem.ListViewSubItem subitem = new ListViewItem.ListViewSubItem();

				subitem.Text = ids[i].ToString();
				item.SubItems.Add(subitem);
				subitem = new ListViewItem.ListViewSubItem();
				subitem.Text = names[i];
				item.SubItems.Add(subitem);

				listViewParams.Items.Add(item);
			}
			listViewParams.ItemCheck += new ItemCheckEventHandler(listViewParams_ItemCheck);
		}

		/// <summary>
		/// ItemCheck fires before the check state changes, so the new state is taken from
		/// e.NewValue rather than from the item. Any exception while raising the event is caught
		/// and dropped, and the check still changes.
		/// </summary>
		private void listViewParams_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
		{
			try
			{
				if(ReadingEnableStateChanged != null)
				{
					int id = _decode.Ids[e.Index];
					int chan = _decode.Channels[e.Index];
					bool enabled = false;
					if(e.NewValue == CheckState.Checked)
						enabled = true;
					ReadingEnableStateChanged(this,new ReadingEnableStateChangedArgs(chan,id,enabled));
				}
			}
			catch
			{
			}

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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

		#region Component Designer generated code
		private void InitializeComponent()
		{
			this.listViewParams = new System.Windows.Forms.ListView();
			this.colParameter = new System.Windows.Forms.ColumnHeader();
			this.colID = new System.Windows.Forms.ColumnHeader();
			this.colProbeType = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// listViewParams
			// 
			this.listViewParams.CheckBoxes = true;
			this.listViewParams.Columns.Add(this.colParameter);
			this.listViewParams.Columns.Add(this.colID);
			this.listViewParams.Columns.Add(this.colProbeType);
			this.listViewParams.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listViewParams.FullRowSelect = true;
			this.listViewParams.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewParams.Location = new System.Drawing.Point(0, 0);
			this.listViewParams.Name = "listViewParams";
			this.listViewParams.Size = new System.Drawing.Size(208, 192);
			this.listViewParams.TabIndex = 0;
			this.listViewParams.View = System.Windows.Forms.View.Details;
			// 
			// colParameter
			// 
			this.colParameter.Text = "Param";
			this.colParameter.Width = 90;
			// 
			// colID
			// 
			this.colID.Text = "ID";
			this.colID.Width = 40;
			// 
			// colProbeType
			// 
			this.colProbeType.Text = "Probe";
			this.colProbeType.Width = 60;
			// 
			// ViewReadingsBar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.listViewParams);
			this.Name = "ViewReadingsBar";
			this.Size = new System.Drawing.Size(208, 192);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
