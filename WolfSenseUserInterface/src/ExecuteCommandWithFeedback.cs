using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;
using System.Threading;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// This class is a dialog for sending commands to the protocol and showing a message for a certain amount of time.
	/// It is also able to do a backup.
	/// 
	/// It works best if you can send it the command without showing the dialog, and then need to keep the user waiting later.	
	/// </summary>
	public class ExecuteCommandWithFeedback : System.Windows.Forms.Form, IActionDialog, IWolfDialog
	{

		public enum CommandTypes{WolfCoreCommand, DoBackup};

		private VoiceOver.VoiceOverTypes _voiceover;
		private Thread _commandthread = null; 
		private CommandTypes _command = CommandTypes.WolfCoreCommand;
		private BackupManager _backup = null;
		private string _wccommand = null; 
		private WolfActionProcessor _actionprocessor = null;
		private WolfCaptionBar _wolfcaptionbar = null;
		private Response _response = null;
		private bool _commandcomplete = false;
		private int _loopbuster = 0;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelWolfDialog;
		private System.Windows.Forms.Timer timerGo;
		private System.Windows.Forms.Timer timerClose;
		private RunWolfRun runWolfRun1;
		private MultiPlatformTextDisplay multiPlatformTextDisplay1;


		/// <summary>
		/// Create it and show information.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="caption"></param>
		public ExecuteCommandWithFeedback(string info, string caption)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			multiPlatformTextDisplay1.Text = info;
			this.Text = caption;
			multiPlatformTextDisplay1.Center = true;

			SetupWolfDialog();


		
			// The 100 ms delay lets the dialog be shown before the work starts. The constructor
			// sets this value, replacing the designer's 200.
			timerGo.Interval = 100;
			timerGo.Enabled = true;
			// The first completion check comes this long after the start. CloseTiming can change
			// it.
			timerClose.Interval = 2500;

			runWolfRun1.RunInPlace = true;
			runWolfRun1.ControlBackgroundColor = this.BackColor;
			
		}

		private void ExecuteCommandWithFeedback_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			timerGo.Enabled = false;
			timerClose.Enabled = false;
			// Timers are stopped before being disposed so that no tick runs on a closing form.
			runWolfRun1.Kill();

			
			timerGo.Dispose();
			timerClose.Dispose();
		}

		/// <summary>
		/// Voice over played when the command starts.
		/// </summary>
		public VoiceOver.VoiceOverTypes AudioQ
		{
			set
			{
				_voiceover = value;
			}

		}

		/// <summary>
		/// Allows you to set the time that it closes AFTER command execution.
		/// </summary>
		public int CloseTiming
		{
			set
			{
				if(this.timerClose != null)
				{
					this.timerClose.Interval = value;
				}
			}
		}
		/// <summary>
		/// Must be set befor showdialog if desired
		/// </summary>
		public CommandTypes CommandType
		{
			set{_command = value;}
		}

		/// <summary>
		/// Must be set before showdialog if CommandType = DoBackup.
		/// </summary>
		public BackupManager Backup
		{
			set{_backup = value;}
		}

		/// <summary>
		/// Must be set before showdialog if CommandType = WolfCoreCommand.
		/// </summary>
		public string WolfCoreCommand
		{
			set{_wccommand = value;}
		}
	
		/// <summary>
		/// Must be set before showdialog if CommandType = WolfCoreCommand.
		/// </summary>
		public WolfActionProcessor WolfActionProcessor
		{
			set{_actionprocessor = value;}
		}

		/// <summary>
		/// Do not call yourself. Will be called by constructor.
		/// </summary>
		public void SetupWolfDialog()
		{


			WolfFormStyles.SetStyle(this);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3); 
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, false, WolfCaptionBar.ButtonType.None);
			
			_wolfcaptionbar.AutoSetControlWidth(this.multiPlatformTextDisplay1);

			LayoutGrid l= new LayoutGrid(this,panelWolfDialog,3,1);
			l.CreateLayoutGrid();        
			l.PositionControl(multiPlatformTextDisplay1, LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Fill,LayoutGrid.HeightMode.Double, LayoutGrid.FontSizeMode.AutoScale, LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Center);
			l.PositionControl(runWolfRun1, LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Normal, LayoutGrid.VertCenterMode.Center, LayoutGrid.HorizCenterMode.Center);

		}

		/// <summary>
		/// Returns a Response object from the command. This will only be valid after the CloseTiming time. Will always return some kind of response.
		/// Do not call before DialogResult has been recived.
		/// </summary>
		public Response CommandResponse
		{
			get
			{
				// Null while the work is unfinished, when a WolfCore command had no command or
				// processor set, or after a wait that timed out.
				if(_response == null)
				{
					return new Response("CommandResponse error!",true);
				}

				return _response;
			}
		}

		/// <summary>
		/// Executes the command in a seperate thread.
		/// </summary>
		protected void CommandThread()
		{	

			
			try
			{
			if(_command == CommandTypes.WolfCoreCommand)
			{
				// If either value is missing, _commandcomplete is never set and the dialog only
				// closes through the _loopbuster limit.
				if(_wccommand!=null && _actionprocessor != null)
				{
					_response = _actionprocessor.WolfCoreProcessor.SafeFunctionCall(_wccommand);
					// Set after _response, so a completed flag seen by the UI thread comes with a
					// response already stored.
					_commandcomplete = true;
				}
			}
			
			if(_command == CommandTypes.DoBackup)
			{
				if(_backup != null)
				{
					if(_backup.BackupMostRecentFile(0)== true)
					{
						_response = Response.GenericOKResponse("Backup");
						// Set before backups 1 and 2 run, so the dialog may close while they are
						// still running. Their results are not checked.
						_commandcomplete = true;

						_backup.BackupMostRecentFile(1);
						_backup.BackupMostRecentFile(2);
					}
					else
					{
						// A failed backup does not set _commandcomplete, so the dialog waits for
						// the _loopbuster limit before closing.
						_response = new Response("Unable to create backup!",true);
					}
				}
				else
				{
					_response = new Response("No backup system defined.", true);
				}

			}	
			}
			catch
			{
				_response = new Response("Fatal error while executing command!", true);
				_commandcomplete = true;
				
			}
			


			
		}

		private void timerGo_Tick(object sender, System.EventArgs e)
		{
			timerGo.Enabled = false;
			// The close timer starts before the thread, so CloseTiming is counted from the start
			// of the work.
			timerClose.Enabled = true;

			_commandthread = new Thread(new ThreadStart(CommandThread));
			_commandthread.Priority = ThreadPriority.Normal;
			// Marked as background so that a command still running does not keep the process
			// alive.
			_commandthread.IsBackground = true;
			_commandthread.Start();

			VoiceOver.PlayAndWait(_voiceover, false);
			
		}

		private void timerClose_Tick(object sender, System.EventArgs e)
		{

			timerClose.Enabled = false;
			if(_commandcomplete == true)
			{
				
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				_loopbuster++;
				// This caps the wait. With the default 2500 ms, the 41st poll falls at 2500 + 40 ×
				// 250 = 12500 ms, and the dialog closes on the next tick at about 12750 ms.
				if(_loopbuster > 40)
				{
					_commandcomplete = true;
				}
				///voiceover should speak only once so reset to a fixed time.
				timerClose.Interval = 250;
				timerClose.Enabled = true;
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

		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.multiPlatformTextDisplay1 = new MultiPlatformTextDisplay();
			this.runWolfRun1 = new RunWolfRun();
			this.timerGo = new System.Windows.Forms.Timer();
			this.timerClose = new System.Windows.Forms.Timer();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.multiPlatformTextDisplay1);
			this.panelWolfDialog.Controls.Add(this.runWolfRun1);
			this.panelWolfDialog.Location = new System.Drawing.Point(4, 4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(208, 215);
			// 
			// multiPlatformTextDisplay1
			// 
			this.multiPlatformTextDisplay1.Location = new System.Drawing.Point(3, 3);
			this.multiPlatformTextDisplay1.Name = "multiPlatformTextDisplay1";
			this.multiPlatformTextDisplay1.Size = new System.Drawing.Size(202, 87);
			this.multiPlatformTextDisplay1.TabIndex = 4;
			// 
			// runWolfRun1
			// 
			this.runWolfRun1.Location = new System.Drawing.Point(64, 96);
			this.runWolfRun1.Name = "runWolfRun1";
			this.runWolfRun1.Size = new System.Drawing.Size(80, 38);
			this.runWolfRun1.TabIndex = 3;
			// 
			// timerGo
			// 
			this.timerGo.Interval = 200;
			this.timerGo.Tick += new System.EventHandler(this.timerGo_Tick);
			// 
			// timerClose
			// 
			this.timerClose.Interval = 600;
			this.timerClose.Tick += new System.EventHandler(this.timerClose_Tick);
			// 
			// ExecuteCommandWithFeedback
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(212, 219);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.Name = "ExecuteCommandWithFeedback";
			this.Text = "Execute";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ExecuteCommandWithFeedback_Closing);
			this.panelWolfDialog.ResumeLayout(false);
			this.ResumeLayout(false);
		}

}
}
