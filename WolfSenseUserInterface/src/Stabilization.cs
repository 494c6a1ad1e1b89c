/*
 * A modal WinForms dialog that shows a stabilization countdown for each smart sensor, driven
 * entirely by one timer. The constructor disables the panel and starts timerUpdate at 50 ms, and
 * timerInit_Tick does all the loading and redrawing. It fetches probe status through the action
 * processor only when no decode was passed in, and it periodically calls RefreshData to discard
 * everything and reload. The three collections _keys, _displayname and _whenstabilized are filled
 * together and cleared together, keyed by sensor serial.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// Provides a dialog showing the stabilization status of the attached smart sensors.
	/// </summary>
	public class Stabilization : Form, IWolfDialog, IActionDialog
	{
		private ProbeStatusDecode _decode=null;
		private const int DS1_STYLE_STABILIZATION=0;
		private const int DS2_STYLE_STABILIZATION=1;

		/// <summary>
		/// Fixed at construction; any tick that runs more than three minutes later ends the dialog
		/// with Cancel.
		/// </summary>
		private DateTime _closeat=DateTime.Now.AddMinutes(3.0);

		/// <summary>
		/// Maps each serial to the DateTime its warm-up ends, computed once per load and not
		/// re-queried between reloads.
		/// </summary>
		private Hashtable _whenstabilized=new Hashtable();
		private Hashtable _displayname=new Hashtable();
		/// <summary>
		/// Keeps serials in the order found, probe by probe, so the displayed lines keep a stable
		/// order; Hashtable.Add throws if a serial repeats.
		/// </summary>
		private ArrayList _keys=new ArrayList();

		private bool		_autoinvoked;
		/// <summary>
		/// Static, so it is shared by every instance; it is set in the constructor and cleared by
		/// the Closing handler, and OKtoShow reads it.
		/// </summary>
		public  static bool	_showing;

		public static bool OKtoShow()
		{
			return !_showing; // we don't want more than one going at a time.
		}
		
		private WolfActionProcessor		_actionprocessor;
		private WolfCaptionBar			_wolfcaptionbar;
		/// <summary>
		/// Provides a dialog showing the stabilization status of the attached smart sensors.
		/// </summary>
		public Stabilization(WolfActionProcessor ap,bool autoinvoked,ProbeStatusDecode decode)
		{
			_decode=decode;
			_autoinvoked=autoinvoked;
			_actionprocessor=ap;
			InitializeComponent();
			labelInfo.Text="Loading info, please wait...";
			panelWolfDialog.Enabled=false;
			SetupWolfDialog();
			_showing=true;

			if (!_autoinvoked)
			{
				// The don't-show option is offered only when the dialog was opened automatically.
				checkBoxDontShow.Visible=false;
			}
			
			buttonBypass.BackColor=System.Drawing.Color.Orange;
			buttonOK.BackColor=System.Drawing.Color.Green;

			// A short first interval makes the initial load happen almost at once after the form
			// appears.
			timerUpdate.Interval=50;
			timerUpdate.Enabled=true;

			Closing+=new CancelEventHandler(Stabilization_Closing);
		}

		private void Stabilization_Closing(object sender, CancelEventArgs e)
		{
			_showing=false;
		}
		
		public WolfActionProcessor WolfActionProcessor
		{
			set{_actionprocessor=value;}
		}

		private void _wolfcaptionbar_CaptionButtonClicked(object sender,CaptionButtonArgs arg)
		{
			// Stopping the timer before setting the result keeps a pending tick from replacing
			// this result with its own.
			timerUpdate.Enabled=false;
			this.DialogResult=arg.result;
		}

		private void timerInit_Tick(object sender, System.EventArgs e)
		{
			string displayit="";
			// The timer is off while the tick runs, so a slow status call cannot cause overlapping
			// ticks. Returns that set a DialogResult leave it off; the no-probes and all-ready
			// paths re-enable it at 300 ms, and the normal path restarts it at 1000 ms.
			timerUpdate.Enabled=false;
			timerUpdate.Interval=300;
			try
			{
				// Starts at 15, so the first reload comes on the 16th tick, then every 31 ticks
				// after being reset to 30. RefreshData nulls _decode, so status is fetched again
				// and the deadlines are recomputed.
				if(--_checknewprobesadded<0)
				{
					_checknewprobesadded=30;
					RefreshData(false);
					return;
				}
				if(DateTime.Now>_closeat)
				{
					this.DialogResult=DialogResult.Cancel;
					return;
				}
				if(_keys.Count==0)
				{
					// A decode handed to the constructor is used for the first load; a fetch
					// happens only when there is none or after a reload.
					if(_decode==null)
					{ 
						// load stuff..
						string command=Function.Encode("Probe","GetStatus",null);
						Response r=_actionprocessor.WolfCoreProcessor.SafeFunctionCall(command);
						if(r.IsOK)
						{
							_decode=new ProbeStatusDecode(r.StructuredData);
						}
					}

					if(_decode!=null)
					{ 
						// we have something to display...
						_keys.Clear();
						_displayname.Clear();
						_whenstabilized.Clear();
						int probecount=_decode.Probes.Length;
						if(probecount==0)
						{
							if(_autoinvoked)
							{
								this.DialogResult=DialogResult.OK;
								return;
							}
							else
							{
								timerUpdate.Enabled=true;
								labelInfo.Text="No probes are attached.";
								panelWolfDialog.Enabled=true;
								return;
							}
						}
						// The keys stay empty here, so every 300 ms tick repeats this branch from
						// the cached decode until the next reload.
						if(_decode.AllProbesReady && !_autoinvoked)
						{
							labelInfo.Text="All sensors are stabilized.";
							panelWolfDialog.Enabled=true;
							timerUpdate.Enabled=true;
							return;
						}
						for(int p=0;p<probecount;p++)
						{ 
							// look for smart sensors...
							DSIIDecode dd=_decode.DSIIDecode[p];
							if(dd!=null)
							{ 
								// we have a smart sensor for this probe
								long[] serials=dd.Serials;
								int svcount=serials.Length;
								for(int sv=0;sv<svcount;sv++)
								{ 
									// find the current info.
									long s=serials[sv];

									_keys.Add(s);
									_displayname.Add(s,dd.SensorName(s));
									// WarmUpRequired is treated as seconds; for example, 90 gives
									// a deadline 90 s after this load.
									double secstostab=1.0*(dd.WarmUpRequired(s));
									DateTime then=DateTime.Now.AddSeconds(secstostab);
									_whenstabilized.Add(s,then);

								} // end we have a smart sensor on this probe
							} // end we have stuff to query...
						}
					}
					// With probes present but no smart sensors, an automatic dialog cancels; a
					// manual one shows the message and keeps ticking.
					if(_keys.Count==0)
					{
						if(_autoinvoked)
						{
							this.DialogResult=DialogResult.Cancel;
							return;
						}
						else
						{ 
							// no data to display message...
							labelInfo.Text="No data to display.";
							panelWolfDialog.Enabled=true;
						}
					}
				}
				// if here, we have stuff to display
				if(_keys.Count>0)
				{ 
					// we have stuff to display.
					int remain=0;
					for(int k=0;k<_keys.Count;k++)
					{
						long serial=(long)_keys[k];
						DateTime theend=(DateTime) _whenstabilized[serial];
						if(DateTime.Now<theend)
						{ 
							// still not stabilized.
							remain++;
							string s=(string)  _displayname[serial];
							// Pending sensors show the aux label, while stabilized ones below are
							// renamed to plain CO2.
							s=s.Replace("CO2_RATIO","CO2 Aux");
							s=s.Replace("CO2_THERMISTOR","CO2 Aux");
							TimeSpan ts=theend-DateTime.Now;
							s+=" remaining stabilization ";
							s+=com.PrineRex.Utilities.StringRelated.FormatSpan(ts,false);

							displayit=displayit+s;
							displayit+="\r\n";
						}
						else
						{ 
							//sensor is stable.
							string s=(string)_displayname[serial];
							s=s.Replace("CO2_RATIO","CO2");
							s=s.Replace("CO2_THERMISTOR","CO2");
							s+=" stabilized.";

							displayit=displayit+s;
							displayit+="\r\n";
						}
					}
					// An automatic dialog closes on the first tick where every sensor is stable.
					// _autoclosecount is never reset, so a manual one closes on the fourth such
					// tick, about four seconds at the 1000 ms interval.
					if(remain==0)
					{
						if(_autoinvoked)
						{
							this.DialogResult=DialogResult.Cancel;
							return;
						}
						else if(++_autoclosecount>3)
						{
							this.DialogResult=DialogResult.Cancel;
							return;
						}
					}
					if(displayit.Length==0)
					{
						displayit="There is no smart sensor information to display.";
					}
					labelInfo.Text=displayit;
					panelWolfDialog.Enabled=true;
				}
			}
			catch
			{
			}
			// The empty catch swallows any failure in the tick, and the timer then resumes at 1000
			// ms.
			timerUpdate.Enabled=true;
			timerUpdate.Interval=1000;
		}

		private void buttonBypass_Click(object sender, System.EventArgs e)
		{
			timerUpdate.Enabled=false;
			this.DialogResult=DialogResult.No;
		}

		private void btnDetails_Click(object sender,EventArgs e)
		{
			this.DialogResult=DialogResult.Yes;
			timerUpdate.Enabled=false;
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			timerUpdate.Enabled=false;
			this.DialogResult=DialogResult.OK;
		}
		/// <summary>
		/// Schedules a tick 10 ms later to rebuild from fresh status. With blank false, as in the
		/// call above, the old text stays visible until then.
		/// </summary>
		private void RefreshData(bool blank)
		{
			_decode=null;
			_keys.Clear();
			_whenstabilized.Clear();
			_displayname.Clear();
			if(blank)
			{ 
				labelInfo.Text="Loading info, please wait...";
				panelWolfDialog.Enabled=false;
			}
			timerUpdate.Interval=10;
			timerUpdate.Enabled=true;
		}
		private int _checknewprobesadded=15;
		private int _autoclosecount=0;

		private void checkBoxDontShow_CheckedChanged(object sender, EventArgs e)
		{
			if(checkBoxDontShow.Checked)
			{
				WolfMessageBox.SetNoShow("STABTIMES",true);
			}	
			else
			{
				WolfMessageBox.ClearNoShow("STABTIMES");
			}
		}

		/// <summary>
		/// Only this handler is wired to the checkbox; checking it stores the no-show setting under
		/// "STABTIMES", and unchecking clears it.
		/// </summary>
		private void checkBoxDontShow_CheckStateChanged(object sender, EventArgs e)
		{
			if(checkBoxDontShow.Checked)
			{
				WolfMessageBox.SetNoShow("STABTIMES",true);
			}	
			else
			{
				WolfMessageBox.ClearNoShow("STABTIMES");
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		
		private System.ComponentModel.IContainer components;
		
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.CheckBox checkBoxDontShow;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonBypass;
		private System.Windows.Forms.Timer timerUpdate;
		private System.Windows.Forms.Label labelInfo;
		private System.Windows.Forms.Button btnDetails;


		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.btnDetails = new System.Windows.Forms.Button();
			this.labelInfo = new System.Windows.Forms.Label();
			this.buttonBypass = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.checkBoxDontShow = new System.Windows.Forms.CheckBox();
			this.timerUpdate = new System.Windows.Forms.Timer();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.btnDetails);
			this.panelWolfDialog.Controls.Add(this.labelInfo);
			this.panelWolfDialog.Controls.Add(this.buttonBypass);
			this.panelWolfDialog.Controls.Add(this.buttonOK);
			this.panelWolfDialog.Controls.Add(this.checkBoxDontShow);
			this.panelWolfDialog.Location = new System.Drawing.Point(6, 6);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(267, 315);
			// 
			// btnDetails
			// 
			this.btnDetails.Location = new System.Drawing.Point(88, 212);
			this.btnDetails.Name = "btnDetails";
			this.btnDetails.Size = new System.Drawing.Size(79, 45);
			this.btnDetails.TabIndex = 13;
			this.btnDetails.Text = "Details";
			this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
			// 
			// labelInfo
			// 
			this.labelInfo.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.labelInfo.Location = new System.Drawing.Point(6, 4);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(225, 175);
			this.labelInfo.Text = "Standby....";
			// 
			// buttonBypass
			// 
			this.buttonBypass.Location = new System.Drawing.Point(1, 212);
			this.buttonBypass.Name = "buttonBypass";
			this.buttonBypass.Size = new System.Drawing.Size(83, 45);
			this.buttonBypass.TabIndex = 12;
			this.buttonBypass.Text = "Bypass";
			this.buttonBypass.Click += new System.EventHandler(this.buttonBypass_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(171, 212);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(63, 45);
			this.buttonOK.TabIndex = 11;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// checkBoxDontShow
			// 
			this.checkBoxDontShow.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular);
			this.checkBoxDontShow.Location = new System.Drawing.Point(12, 186);
			this.checkBoxDontShow.Name = "checkBoxDontShow";
			this.checkBoxDontShow.Size = new System.Drawing.Size(219, 24);
			this.checkBoxDontShow.TabIndex = 9;
			this.checkBoxDontShow.Text = "Don\'t Show Again";
			this.checkBoxDontShow.CheckStateChanged += new System.EventHandler(this.checkBoxDontShow_CheckStateChanged);
			// 
			// timerUpdate
			// 
			this.timerUpdate.Interval = 900;
			this.timerUpdate.Tick += new System.EventHandler(this.timerInit_Tick);
			// 
			// Stabilization
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(282, 321);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Stabilization";
			this.Text = "DSII Probe";
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion


		/// <summary>
		/// The layout grid is created after the caption bar and places the buttons in the order
		/// Details, Bypass, OK. The label then fills seven rows and the checkbox one row beneath
		/// it.
		/// </summary>
		public void SetupWolfDialog()
		{
			//
			// NOTE:  it is important that the setstyle and expand be called before captionbar and layoutgrid.
			//
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this,WolfFormStyles.ExpandMode.WidenAndHeightenABit);

			// then make sure the mainpanel is centered...
			WolfFormStyles.SetWorkingClientSize(this,this.panelWolfDialog,3);
			_wolfcaptionbar=new WolfCaptionBar(this,this.panelWolfDialog,
				false,		// no maximize feature
				WolfCaptionBar.ButtonType.Close);
			_wolfcaptionbar.CaptionButtonClicked+=new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			// now create a layout grid.  we want 9 rows, with 3 columns
			LayoutGrid lg=new LayoutGrid(this,panelWolfDialog,9,3);
			lg.Buttons.AddButton(this.btnDetails);
			lg.Buttons.AddButton(this.buttonBypass);
			lg.Buttons.AddButton(this.buttonOK);
			lg.CreateLayoutGrid(); 
			
			lg.PositionControl(this.labelInfo,
				LayoutGrid.RowMode.StartRow,
				LayoutGrid.WidthMode.Fill,
				LayoutGrid.HeightMode.Septuple,
				LayoutGrid.FontSizeMode.Bigger);
			lg.PositionControl(this.checkBoxDontShow,
				LayoutGrid.RowMode.NewRow,
				LayoutGrid.WidthMode.Fill,
				LayoutGrid.HeightMode.Single,
				LayoutGrid.FontSizeMode.AutoScale);
		}
	}
}
