/*
 * Shows three clamping-bypass check boxes for the probe, loads their state from the "Probe"
 * registry section when constructed, and saves them back when OK or the caption-bar button is
 * pressed. Both save paths go through DoSaveForm. When any box is ticked, DoSaveForm asks for
 * confirmation and a technical support password. It then writes the three registry values and
 * sends the zero and LOD flags to the core processor's Probe SetBypassClamping function. The
 * dialog result is set only when DoSaveForm returns true, and the registry key names used by the
 * constructor and by DoSaveForm must match.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    /// <summary>
    /// Advanced probe clamping options.
    /// </summary>
    public partial class AdvancedProbeOptions : Form, IWolfDialog, IActionDialog
    {
        #region Properties
        private WolfErrorLog _errorlog;
		public WolfErrorLog ErrorLog
		{
			set
			{
				_errorlog = value;
			}
		}
		#endregion

		protected WolfRegistry _registry = new WolfRegistry("Probe");

		private WolfCaptionBar _wolfcaptionbar;
		private WolfActionProcessor _actionprocessor;

		/// <summary>
		/// InitializeComponent must run before SetupWolfDialog, because setup styles, sizes and
		/// lays out the controls it creates. If a key is absent, zero clamping and stabilization
		/// default to unticked and LOD clamping defaults to ticked.
		/// </summary>
		public AdvancedProbeOptions(WolfActionProcessor ap)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			_actionprocessor = ap;
			this.SetupWolfDialog();

			// Load registry settings.
			WolfRegistry registry = new WolfRegistry("Probe");
			this.checkBoxBypassClamp.Checked = registry.GetRegistryBool("bypasszeroclamping", false);
			this.checkBoxBypassLODClamp.Checked = registry.GetRegistryBool("bypasslodclampingv2", true);
			this.chkShowDSIINegs.Checked = registry.GetRegistryBool("noclampduringstabilization", false);

			chkShowDSIINegs.Visible = true;
		}
		  
		/// <summary>
		/// Setup the WolfDialog from the designer.
		/// </summary>
		public void SetupWolfDialog()
		{
			// Styling and client sizing come first, so the caption bar and button layout below are
			// built against the resized panel.
			WolfFormStyles.SetStyle(this);
			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenABit);
			WolfFormStyles.SetWorkingClientSize(this, this.panelWolfDialog, 3);
			
			// The caption bar's Ok button is routed through the same save path as buttonOK.
			_wolfcaptionbar = new WolfCaptionBar(this, this.panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			_wolfcaptionbar.AutoSetControlWidth(this.checkBoxBypassClamp);
			_wolfcaptionbar.AutoSetControlWidth(this.checkBoxBypassLODClamp);
			_wolfcaptionbar.AutoSetControlWidth(this.chkShowDSIINegs);

			WolfButtonLayout buttonlayout = new WolfButtonLayout(this.panelWolfDialog);
			buttonlayout.AddButton(this.buttonCancel);
			buttonlayout.AddButton(this.buttonOK);
			buttonlayout.Layout();

			WolfFormStyles.SetButtonText(this.buttonOK, WolfFormStyles.ButtonText.Ok, false);
			WolfFormStyles.SetButtonText(this.buttonCancel, WolfFormStyles.ButtonText.Cancel, false);
		}

		/// <summary>
		/// The result chosen by the caption bar is applied only after a successful save, so a
		/// failed save leaves the dialog open.
		/// </summary>
		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg)
		{
			if( !this.DoSaveForm() ) return;
						
			this.DialogResult = arg.result;
		}

        private void buttonOK_Click(object sender, EventArgs e)
        {
			if( !this.DoSaveForm() ) return;

			this.DialogResult = DialogResult.OK;
        }
        
		/// <summary>
		/// Cancel leaves the registry and the core processor untouched, so check-box changes are
		/// discarded.
		/// </summary>
		private void buttonCancel_Click(object sender, EventArgs e)
        {
			this.DialogResult = DialogResult.Cancel;
        }

		/// <summary>
		/// Returns true only when the core call reports IsOK. It returns false if the confirmation
		/// is declined, the password prompt is cancelled, the password does not match, no action
		/// processor is set, or the call fails.
		/// </summary>
		private bool DoSaveForm()
		{
			WolfRegistry registry = new WolfRegistry("Probe");
			bool present_bypassclamp = this.checkBoxBypassClamp.Checked;
			bool present_bypassLODclamp = this.checkBoxBypassLODClamp.Checked;
			bool present_donotclampprobestabilization = chkShowDSIINegs.Checked;

			// The confirmation and password gate runs if any box is ticked; with all three
			// unticked the values are saved without prompting.
			if (present_bypassLODclamp || present_bypassclamp || present_donotclampprobestabilization)
			{
				if (DialogResult.Yes != WolfMessageBox.DisplayMessage(this,
					"Bypassing clamping is an advanced probe feature. You should only bypass clamping if " +
					"you have been advised to do so by a PrineRex Technician. Do you wish " +
					"to proceed?", 
					"Advanced Setup", WolfMessageBox.MessageType.Question, WolfMessageBox.MessageButtons.YesNo))
				{
					// Setting DialogResult on a modal form closes it, so declining ends the dialog
					// as cancelled even though the caller returns early.
					DialogResult = DialogResult.Cancel;
					return false;
				}

				TextPrompt textprompt = new TextPrompt("Password", "Enter technical support password to perform this action.", 
					"", "", -1, 100, UniversalInputPanel.KeyboardType.Text);
				textprompt.Password = true;

				if (DialogResult.OK != textprompt.ShowDialog())
				{
					return false;
				}

				// The entered value is compared without regard to case.
				if (!Parser.StringsAreEqual_IgnoreCase(textprompt.Value, "SUPPORT_PASSWORD"))
				{
					WolfMessageBox.DisplayMessage(this, "Incorrect password!", "Error", 
						WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
					return false;
				}
			}

			// This message is informational only and does not stop the save.
			if (present_donotclampprobestabilization)
			{
				WolfMessageBox.DisplayMessage(this, "Displaying negative readings requires restart of WolfSense software.", 
					WolfMessageBox.GenericCaptions.Info, WolfMessageBox.MessageType.Info, WolfMessageBox.MessageButtons.OK);
			}

			// Registry values are written before the core call, so they persist even when the call
			// fails or no action processor is set.
			registry.WriteRegistryItem("noclampduringstabilization", present_donotclampprobestabilization);
			registry.WriteRegistryItem("bypasszeroclamping", present_bypassclamp);
			registry.WriteRegistryItem("bypasslodclampingv2", present_bypassLODclamp);
			
			// Only the zero and LOD flags are passed on; the stabilization setting is kept in the
			// registry alone.
			Parameters parms = new Parameters();
			parms.Add("zero", present_bypassclamp);
			parms.Add("lod", present_bypassLODclamp);
			return (null != _actionprocessor && // WolfDialogs don't necessarily set action processor
				_actionprocessor.WolfCoreProcessor.SafeFunctionCall("Probe", "SetBypassClamping", parms).IsOK);
        }

		public WolfActionProcessor WolfActionProcessor
		{
			set
			{
				_actionprocessor = value;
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
    }
}
