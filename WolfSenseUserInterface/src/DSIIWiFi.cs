/*
 * A Windows Forms dialog that edits Wi-Fi settings held in its public fields. The caller sets the
 * fields, calls InitFields to copy them into the controls, and shows the dialog. On OK,
 * buttonOK_Click copies the controls back into the fields and checks the update rate, the SSID and
 * the URL, and sets DialogResult to OK only if all pass. The constructor builds and lays out the
 * controls and hides the advanced ones. The advanced checkbox shows or hides them, and
 * TheConnectedWiFiNetwork reads the current SSID from the WLAN interfaces to offer it in the
 * network combo box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;


using NativeWifi;

namespace com.PrineRex.WolfSenseUserInterface {
	/// <summary>
	/// Summary description for DSIIWiFi.
	/// </summary>
	public class DSIIWiFi:System.Windows.Forms.Form, IWolfDialog {

		//Preliminary defines for DSII
		public const int PROBEHEADER_PROBENAME_NUMBYTES 		= 100;
		public const int PROBEHEADER_WIFI_DATALEN				= 256;

#region Package Data

		private WolfCaptionBar			_wolfcaptionbar;

#endregion

#region Private Members

		/// <summary>
		/// The values being edited. They reach the controls only through InitFields, and
		/// buttonOK_Click overwrites them before any check, so after a rejected OK they already
		/// hold the edited text.
		/// </summary>
		public string					WIFI_SSID 			= "";		//Required
		public string					WIFI_PASSWORD		= "";		//Required
		public string					WIFI_TOKEN  		= "";		//Required
		public string					WIFI_URL			= "";		//Required
		public string					WIFI_MAC		    = "";
		public string					WIFI_CHKSUM			= "";
		/// <summary>
		/// The default send interval, in seconds. buttonOK_Click accepts only values from 5 to 250.
		/// </summary>
		public int						WIFI_UPDATE_RATE_SECS = 15;

		public string					WIFI_RADIUSID		= "";
		public string					WIFI_RADIUSPASSWORD = "";

		public string					WIFI_RADIUSANONYMOUS = "";
		public bool						WIFI_RADIUSCERTAUTH  = false;

		/// <summary>
		/// Parsed back from txtPORT on OK even while the port box is hidden, so txtPORT must hold a
		/// number.
		/// </summary>
		public int						WIFI_PORT			= 80;

#endregion

#region Windows Designer 
		private System.ComponentModel.IContainer 	components;

		#region Controls

		private System.Windows.Forms.Panel panelWolfDialog;

		private System.Windows.Forms.Label labelSSID;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.LinkLabel lnkInstructs;

		private System.Windows.Forms.TextBox txtPORT;
		private System.Windows.Forms.Label lblPORT;

		private System.Windows.Forms.TextBox txtURL;
		private System.Windows.Forms.Label lblURL;

		private System.Windows.Forms.TextBox txtTOKEN;
		private System.Windows.Forms.Label lblToken;

		private System.Windows.Forms.TextBox txtPASS;
		private System.Windows.Forms.Label lblPASS;

		private System.Windows.Forms.ComboBox comboSSID;
		private System.Windows.Forms.Label lblMAC;

		#endregion

		private System.Windows.Forms.CheckBox chkAdvancedFeature;
		private System.Windows.Forms.TextBox txtRADIUSpwd;
		private System.Windows.Forms.Label lblRADIUSpwd;
		private System.Windows.Forms.TextBox txtRADIUSIdentity;
		private System.Windows.Forms.Label lblRADIUSid;

		private System.Windows.Forms.TextBox txtRADIUSanonymous;
		private System.Windows.Forms.Label lblRADIUSanonymous;
		private System.Windows.Forms.CheckBox chkCertAuth;

		private System.Windows.Forms.Label lblHidden;
		private System.Windows.Forms.Label label24Ghz;
		private System.Windows.Forms.TextBox txtUpdateRate;		
		private System.Windows.Forms.Label lblUpdateRate;
		private System.Windows.Forms.Label lbl24Network;
#endregion	
	
#region Constructor, Dispose

		//Constructor
		public DSIIWiFi() {
			
			//
			// Required for Windows Forms Designer support
			//
			
			InitializeComponent();

			SetupWolfDialog();

			// Starts with every advanced control hidden, which matches the advanced checkbox's
			// default unchecked state. chkAdvancedFeature_CheckStateChanged shows them again when
			// it is checked.
			lblRADIUSpwd.Visible = txtRADIUSpwd.Visible = txtRADIUSIdentity.Visible = lblRADIUSid.Visible = txtRADIUSanonymous.Visible 
				= lblRADIUSanonymous.Visible = chkCertAuth.Visible = txtPORT.Visible = lblPORT.Visible = txtURL.Visible = lblURL.Visible = false;
		}

#endregion

		/// <summary>
		/// Must run after the public fields are set and before the dialog is shown, because the
		/// constructor leaves the text boxes empty. If it is skipped, txtPORT stays empty and OK
		/// fails to parse it.
		/// </summary>
		public void InitFields() {



			if (WIFI_SSID != null && WIFI_SSID.Length > 0) {
				comboSSID.Text = WIFI_SSID;
			}

			// The connected network is added as a list choice only. The combo box's text stays as
			// WIFI_SSID.
			string strWifi = TheConnectedWiFiNetwork();
			if (strWifi != null && strWifi.Length > 0)
			{
				comboSSID.Items.Add(strWifi);
			}

			txtRADIUSpwd.PasswordChar = '*';

			txtPASS.PasswordChar = '*';
			txtPASS.Text = WIFI_PASSWORD;			
			txtPORT.Text = WIFI_PORT.ToString();
			txtTOKEN.Text = WIFI_TOKEN;
			txtURL.Text = WIFI_URL;
			txtUpdateRate.Text = WIFI_UPDATE_RATE_SECS.ToString();


			txtRADIUSIdentity.Text = WIFI_RADIUSID;
			txtRADIUSpwd.Text = WIFI_RADIUSPASSWORD;

			txtRADIUSanonymous.Text = WIFI_RADIUSANONYMOUS;
			chkCertAuth.Checked = WIFI_RADIUSCERTAUTH;
			
			// Shows the MAC and checksum exactly as supplied. With both empty this reads "MAC
			// ADDRESS:  ()".
			lblMAC.Text = "MAC ADDRESS: " + WIFI_MAC + " (" + WIFI_CHKSUM + ")";

		}

		public void SetupWolfDialog() {
			// Styling and sizing run before the caption bar and the grid are created, so both use
			// the final client area.
			WolfFormStyles.SetStyle(this);

			WolfFormStyles.ExpandLaptopSize(this, WolfFormStyles.ExpandMode.WidenAndHeightenABit);
			WolfFormStyles.SetWorkingClientSize(this, panelWolfDialog, 3);

			//Create a Wolf Caption Bar
			_wolfcaptionbar = new WolfCaptionBar(this, panelWolfDialog, true, WolfCaptionBar.ButtonType.Ok);
			// Both the caption bar's button and the form's own buttons end up setting
			// DialogResult.
			_wolfcaptionbar.CaptionButtonClicked += new CaptionButtonClickedHandler(_wolfcaptionbar_CaptionButtonClicked);

			//Style the Form Buttons
			WolfFormStyles.SetButtonText(buttonOK,		WolfFormStyles.ButtonText.Ok,		false);
			WolfFormStyles.SetButtonText(buttonCancel,	WolfFormStyles.ButtonText.Cancel,	false);

			//Self Layout based on the created controls on the form
			LayoutGrid	layout	=	new LayoutGrid(this, panelWolfDialog, 15, 7);		//Rows, Columns

						// The buttons are registered before CreateLayoutGrid, which builds the
						// grid from them.
						layout.Buttons.AddButton(buttonCancel);
						layout.Buttons.AddButton(buttonOK);	

			//Create the layout grid
			layout.CreateLayoutGrid();

			// Each row's widths add up to the 7 grid columns: Three plus Four here, and Two plus
			// Five for the advanced rows.
			layout.PositionControl( labelSSID,						LayoutGrid.RowMode.StartRow, LayoutGrid.WidthMode.Three	);
			layout.PositionControl( comboSSID,						LayoutGrid.RowMode.SameRow,	 LayoutGrid.WidthMode.Four	);
			
			layout.PositionControl( label24Ghz,					    LayoutGrid.RowMode.NewRow,	 LayoutGrid.WidthMode.Fill	);

			layout.PositionControl( lblPASS,						LayoutGrid.RowMode.NewRow,	 LayoutGrid.WidthMode.Three	);
			layout.PositionControl( txtPASS,						LayoutGrid.RowMode.SameRow,	 LayoutGrid.WidthMode.Four	);			

			layout.PositionControl( lblToken,						LayoutGrid.RowMode.NewRow,	 LayoutGrid.WidthMode.Three	);
			layout.PositionControl( txtTOKEN,						LayoutGrid.RowMode.SameRow,	 LayoutGrid.WidthMode.Four	);

			layout.PositionControl( lblUpdateRate,				    LayoutGrid.RowMode.NewRow,	 LayoutGrid.WidthMode.Three	);
			layout.PositionControl( txtUpdateRate,				    LayoutGrid.RowMode.SameRow,	 LayoutGrid.WidthMode.Four	);

			// Advanced features row
			layout.PositionControl(chkAdvancedFeature,				LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);

			layout.PositionControl(lblURL,							LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			layout.PositionControl(txtURL,							LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);

			layout.PositionControl(lblPORT,							LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);
			layout.PositionControl(txtPORT,							LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);

			layout.PositionControl(lblRADIUSid,						LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);		
			layout.PositionControl(txtRADIUSIdentity,				LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);		

			layout.PositionControl(lblRADIUSpwd,					LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);		
			layout.PositionControl(txtRADIUSpwd,					LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);		

			layout.PositionControl(lblRADIUSanonymous,				LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);		
			layout.PositionControl(txtRADIUSanonymous,				LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five);		

			layout.PositionControl(lblHidden,						LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Two);		
			// lblHidden takes the two-column label slot so that the checkbox lands in the value
			// column beside the other inputs. The checkbox is then anchored to the top left.
			layout.PositionControl(chkCertAuth,						LayoutGrid.RowMode.SameRow, LayoutGrid.WidthMode.Five, LayoutGrid.HeightMode.Single, LayoutGrid.FontSizeMode.Leave,
				LayoutGrid.VertCenterMode.Top, LayoutGrid.HorizCenterMode.Left);		

			layout.PositionControl( lblMAC,							LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
			layout.PositionControl( lnkInstructs,					LayoutGrid.RowMode.NewRow, LayoutGrid.WidthMode.Fill);
		
			// lblHidden only reserves space, so it stays hidden after layout.
			lblHidden.Visible = false;
		}

#region Methods

		private void _wolfcaptionbar_CaptionButtonClicked(object sender, CaptionButtonArgs arg) {
			// Copies whatever result the caption button reports. Setting DialogResult to anything
			// other than None closes a modal form.
			DialogResult = arg.result;
		}

		private void lnkInstructs_Click(object sender, System.EventArgs e) {
			// Passes the topic key "wifisetup" and this form as the owner to Help.Show.
			Help.Show("wifisetup", this);
		}

		private void buttonOK_Click(object sender, System.EventArgs e) {
		
			try {	

				WIFI_SSID					= comboSSID.Text.Trim();
				WIFI_PASSWORD				= txtPASS.Text.Trim();
				WIFI_TOKEN					= txtTOKEN.Text.Trim();
				WIFI_URL					= txtURL.Text.Trim();
				WIFI_PORT					= int.Parse(txtPORT.Text);
				WIFI_RADIUSID				= txtRADIUSIdentity.Text.Trim();
				WIFI_RADIUSPASSWORD			= txtRADIUSpwd.Text.Trim();
				WIFI_RADIUSANONYMOUS		= txtRADIUSanonymous.Text.Trim();
				WIFI_RADIUSCERTAUTH			= chkCertAuth.Checked;
				// Starts at -1 so that unparsable text fails the range check below. For example,
				// "abc" gives -1 and "3" gives 3, and both show the range message and keep the
				// dialog open.
				WIFI_UPDATE_RATE_SECS		= -1;

				try {
					WIFI_UPDATE_RATE_SECS= int.Parse(txtUpdateRate.Text);
				} catch {
					WIFI_UPDATE_RATE_SECS = -1;
				}

				// Checked before the SSID and URL. A bad rate returns early with its own message
				// and does not reach the generic catch.
				if (WIFI_UPDATE_RATE_SECS < 5 || WIFI_UPDATE_RATE_SECS > 250) {
					WolfMessageBox.DisplayMessage(this, "Wi-Fi Update Rate must be between 5 and 250 seconds.",
						WolfMessageBox.GenericCaptions.Error, WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
					return;
				}

				// An empty SSID or URL throws into the outer catch, so the user sees the generic
				// message. An empty URL is rejected even while the URL box is hidden.
				if ((WIFI_SSID.Length == 0) || (WIFI_URL.Length == 0)) {
					throw new Exception("Missing Data");
				} else if (!ValidateSSID()) {
					// An invalid SSID shows its message and leaves DialogResult unset, so the
					// dialog stays open.
					WolfMessageBox.DisplayMessage(this, "Invalid Wi-Fi Network Name (SSID)", WolfMessageBox.GenericCaptions.Error, 
						WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK); 
				} else {
					DialogResult = System.Windows.Forms.DialogResult.OK;
				}
			}
			catch {
				// Catches parse failures from txtPORT as well as the "Missing Data" throw.
				WolfMessageBox.DisplayMessage(this, "Unable to save WiFi settings, please check all fields are valid.", WolfMessageBox.GenericCaptions.Error, 
					WolfMessageBox.MessageType.Error, WolfMessageBox.MessageButtons.OK);
			}
		}


		private void buttonCancel_Click(object sender, System.EventArgs e) {
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}

		/// <summary>
		/// Rejects an SSID containing '+', ']', '/', '"' or any control character. For example,
		/// "Lab/2" fails on '/'. An empty name passes, but buttonOK_Click has already rejected
		/// empty names before this is called.
		/// </summary>
		private bool ValidateSSID() {
			bool valid = true;
			string name = WIFI_SSID;
			foreach (char ch in name) {
				if (ch == '+' || ch == ']' || ch == '/' || ch == '\"' ||
				   Char.IsControl(ch)) {
					valid = false;
				break;
				}	
			}
			return valid;
		}

		/// <summary>
		/// Returns "" when there are no interfaces or when an error occurs before any SSID is read.
		/// An exception ends the loop but keeps any SSID already read.
		/// </summary>
		public static string TheConnectedWiFiNetwork()
		{
			string strWifi = "";

			try {
				WlanClient client = new WlanClient();
				// Each interface overwrites strWifi, so with several adapters the last one read
				// wins.
				foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
				{

					Wlan.Dot11Ssid ssid = wlanIface.CurrentConnection.wlanAssociationAttributes.dot11Ssid;
					// Decodes only the first SSIDLength bytes of the buffer as ASCII, and the rest
					// of the fixed-size array is ignored.
					strWifi = (new System.Text.ASCIIEncoding()).GetString(ssid.SSID,
						0, (int)ssid.SSIDLength);
				}
			} catch {
			}
			
			return strWifi;
		}

#endregion

#region Windows Designer generated code

		/// <summary>
		/// Every advanced control follows the checkbox's current state, so unchecking it hides them
		/// again. Their values are still saved on OK.
		/// </summary>
		private void chkAdvancedFeature_CheckStateChanged(object sender, System.EventArgs e) 
		{
			txtURL.Visible = chkAdvancedFeature.Checked;
			txtPORT.Visible = chkAdvancedFeature.Checked;
			lblPORT.Visible = chkAdvancedFeature.Checked;
			lblURL.Visible = chkAdvancedFeature.Checked;			
			txtRADIUSIdentity.Visible = chkAdvancedFeature.Checked;
			txtRADIUSpwd.Visible = chkAdvancedFeature.Checked;
			lblRADIUSid.Visible = chkAdvancedFeature.Checked;
			lblRADIUSpwd.Visible = chkAdvancedFeature.Checked;
			lblRADIUSanonymous.Visible = chkAdvancedFeature.Checked;
			txtRADIUSanonymous.Visible = chkAdvancedFeature.Checked;
			chkCertAuth.Visible = chkAdvancedFeature.Checked;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			// Disposes the designer's component container only on an explicit dispose, and not
			// when called from a finalizer.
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
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panelWolfDialog = new System.Windows.Forms.Panel();
			this.txtUpdateRate = new System.Windows.Forms.TextBox();
			this.lblUpdateRate = new System.Windows.Forms.Label();
			this.label24Ghz = new System.Windows.Forms.Label();
			this.lblHidden = new System.Windows.Forms.Label();
			this.chkCertAuth = new System.Windows.Forms.CheckBox();
			this.txtRADIUSanonymous = new System.Windows.Forms.TextBox();
			this.lblRADIUSanonymous = new System.Windows.Forms.Label();
			this.txtRADIUSpwd = new System.Windows.Forms.TextBox();
			this.lblRADIUSpwd = new System.Windows.Forms.Label();
			this.txtRADIUSIdentity = new System.Windows.Forms.TextBox();
			this.lblRADIUSid = new System.Windows.Forms.Label();
			this.chkAdvancedFeature = new System.Windows.Forms.CheckBox();
			this.lblMAC = new System.Windows.Forms.Label();
			this.comboSSID = new System.Windows.Forms.ComboBox();
			this.lnkInstructs = new System.Windows.Forms.LinkLabel();
			this.txtPORT = new System.Windows.Forms.TextBox();
			this.lblPORT = new System.Windows.Forms.Label();
			this.txtURL = new System.Windows.Forms.TextBox();
			this.lblURL = new System.Windows.Forms.Label();
			this.txtTOKEN = new System.Windows.Forms.TextBox();
			this.lblToken = new System.Windows.Forms.Label();
			this.txtPASS = new System.Windows.Forms.TextBox();
			this.lblPASS = new System.Windows.Forms.Label();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.labelSSID = new System.Windows.Forms.Label();
			this.panelWolfDialog.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelWolfDialog
			// 
			this.panelWolfDialog.Controls.Add(this.txtUpdateRate);
			this.panelWolfDialog.Controls.Add(this.lblUpdateRate);
			this.panelWolfDialog.Controls.Add(this.label24Ghz);
			this.panelWolfDialog.Controls.Add(this.lblHidden);
			this.panelWolfDialog.Controls.Add(this.chkCertAuth);
			this.panelWolfDialog.Controls.Add(this.txtRADIUSanonymous);
			this.panelWolfDialog.Controls.Add(this.lblRADIUSanonymous);
			this.panelWolfDialog.Controls.Add(this.txtRADIUSpwd);
			this.panelWolfDialog.Controls.Add(this.lblRADIUSpwd);
			this.panelWolfDialog.Controls.Add(this.txtRADIUSIdentity);
			this.panelWolfDialog.Controls.Add(this.lblRADIUSid);
			this.panelWolfDialog.Controls.Add(this.chkAdvancedFeature);
			this.panelWolfDialog.Controls.Add(this.lblMAC);
			this.panelWolfDialog.Controls.Add(this.comboSSID);
			this.panelWolfDialog.Controls.Add(this.lnkInstructs);
			this.panelWolfDialog.Controls.Add(this.txtPORT);
			this.panelWolfDialog.Controls.Add(this.lblPORT);
			this.panelWolfDialog.Controls.Add(this.txtURL);
			this.panelWolfDialog.Controls.Add(this.lblURL);
			this.panelWolfDialog.Controls.Add(this.txtTOKEN);
			this.panelWolfDialog.Controls.Add(this.lblToken);
			this.panelWolfDialog.Controls.Add(this.txtPASS);
			this.panelWolfDialog.Controls.Add(this.lblPASS);
			this.panelWolfDialog.Controls.Add(this.buttonCancel);
			this.panelWolfDialog.Controls.Add(this.buttonOK);
			this.panelWolfDialog.Controls.Add(this.labelSSID);
			this.panelWolfDialog.Location = new System.Drawing.Point(10, 10);
			this.panelWolfDialog.Margin = new System.Windows.Forms.Padding(4);
			this.panelWolfDialog.Name = "panelWolfDialog";
			this.panelWolfDialog.Size = new System.Drawing.Size(588, 726);
			this.panelWolfDialog.TabIndex = 0;
			// 
			// txtUpdateRate
			// 
			this.txtUpdateRate.Location = new System.Drawing.Point(198, 175);
			this.txtUpdateRate.Margin = new System.Windows.Forms.Padding(4);
			this.txtUpdateRate.Name = "txtUpdateRate";
			this.txtUpdateRate.Size = new System.Drawing.Size(329, 22);
			this.txtUpdateRate.TabIndex = 3;
			// 
			// lblUpdateRate
			// 
			this.lblUpdateRate.Location = new System.Drawing.Point(14, 178);
			this.lblUpdateRate.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblUpdateRate.Name = "lblUpdateRate";
			this.lblUpdateRate.Size = new System.Drawing.Size(156, 49);
			this.lblUpdateRate.TabIndex = 57;
			this.lblUpdateRate.Text = "Send rate (secs)";
			// 
			// label24Ghz
			// 
			this.label24Ghz.Location = new System.Drawing.Point(14, 72);
			this.label24Ghz.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label24Ghz.Name = "label24Ghz";
			this.label24Ghz.Size = new System.Drawing.Size(156, 24);
			this.label24Ghz.TabIndex = 55;
			this.label24Ghz.Text = "2.4 GHz Network Required";
			// 
			// lblHidden
			// 
			this.lblHidden.AutoSize = true;
			this.lblHidden.Location = new System.Drawing.Point(31, 670);
			this.lblHidden.Name = "lblHidden";
			this.lblHidden.Size = new System.Drawing.Size(56, 17);
			this.lblHidden.TabIndex = 54;
			this.lblHidden.Text = "Hideme";
			this.lblHidden.Visible = false;
			// 
			// chkCertAuth
			// 
			this.chkCertAuth.Location = new System.Drawing.Point(198, 438);
			this.chkCertAuth.Margin = new System.Windows.Forms.Padding(4);
			this.chkCertAuth.Name = "chkCertAuth";
			this.chkCertAuth.Size = new System.Drawing.Size(375, 26);
			this.chkCertAuth.TabIndex = 8;
			this.chkCertAuth.Text = "Certificate Authentication";
			// 
			// txtRADIUSanonymous
			// 
			this.txtRADIUSanonymous.Location = new System.Drawing.Point(199, 408);
			this.txtRADIUSanonymous.Margin = new System.Windows.Forms.Padding(4);
			this.txtRADIUSanonymous.Name = "txtRADIUSanonymous";
			this.txtRADIUSanonymous.Size = new System.Drawing.Size(329, 22);
			this.txtRADIUSanonymous.TabIndex = 7;
			// 
			// lblRADIUSanonymous
			// 
			this.lblRADIUSanonymous.Location = new System.Drawing.Point(15, 408);
			this.lblRADIUSanonymous.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblRADIUSanonymous.Name = "lblRADIUSanonymous";
			this.lblRADIUSanonymous.Size = new System.Drawing.Size(156, 49);
			this.lblRADIUSanonymous.TabIndex = 52;
			this.lblRADIUSanonymous.Text = "Anonymous Login:";
			// 
			// txtRADIUSpwd
			// 
			this.txtRADIUSpwd.Location = new System.Drawing.Point(199, 375);
			this.txtRADIUSpwd.Margin = new System.Windows.Forms.Padding(4);
			this.txtRADIUSpwd.Name = "txtRADIUSpwd";
			this.txtRADIUSpwd.Size = new System.Drawing.Size(329, 22);
			this.txtRADIUSpwd.TabIndex = 6;
			// 
			// lblRADIUSpwd
			// 
			this.lblRADIUSpwd.Location = new System.Drawing.Point(15, 375);
			this.lblRADIUSpwd.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblRADIUSpwd.Name = "lblRADIUSpwd";
			this.lblRADIUSpwd.Size = new System.Drawing.Size(156, 49);
			this.lblRADIUSpwd.TabIndex = 50;
			this.lblRADIUSpwd.Text = "RADIUS Pass:";
			// 
			// txtRADIUSIdentity
			// 
			this.txtRADIUSIdentity.Location = new System.Drawing.Point(199, 338);
			this.txtRADIUSIdentity.Margin = new System.Windows.Forms.Padding(4);
			this.txtRADIUSIdentity.Name = "txtRADIUSIdentity";
			this.txtRADIUSIdentity.Size = new System.Drawing.Size(329, 22);
			this.txtRADIUSIdentity.TabIndex = 5;
			// 
			// lblRADIUSid
			// 
			this.lblRADIUSid.Location = new System.Drawing.Point(15, 338);
			this.lblRADIUSid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblRADIUSid.Name = "lblRADIUSid";
			this.lblRADIUSid.Size = new System.Drawing.Size(156, 49);
			this.lblRADIUSid.TabIndex = 12;
			this.lblRADIUSid.Text = "RADIUS ID:";
			// 
			// chkAdvancedFeature
			// 
			this.chkAdvancedFeature.Location = new System.Drawing.Point(18, 254);
			this.chkAdvancedFeature.Margin = new System.Windows.Forms.Padding(4);
			this.chkAdvancedFeature.Name = "chkAdvancedFeature";
			this.chkAdvancedFeature.Size = new System.Drawing.Size(375, 26);
			this.chkAdvancedFeature.TabIndex = 3;
			this.chkAdvancedFeature.Text = "Advanced Configuration Options";
			this.chkAdvancedFeature.CheckStateChanged += new System.EventHandler(this.chkAdvancedFeature_CheckStateChanged);
			// 
			// lblMAC
			// 
			this.lblMAC.Location = new System.Drawing.Point(197, 506);
			this.lblMAC.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblMAC.Name = "lblMAC";
			this.lblMAC.Size = new System.Drawing.Size(330, 49);
			this.lblMAC.TabIndex = 10;
			this.lblMAC.Text = "MAC Address";
			// 
			// comboSSID
			// 
			this.comboSSID.Location = new System.Drawing.Point(198, 38);
			this.comboSSID.Margin = new System.Windows.Forms.Padding(4);
			this.comboSSID.Name = "comboSSID";
			this.comboSSID.Size = new System.Drawing.Size(329, 24);
			this.comboSSID.TabIndex = 0;
			// 
			// lnkInstructs
			// 
			this.lnkInstructs.Location = new System.Drawing.Point(332, 574);
			this.lnkInstructs.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lnkInstructs.Name = "lnkInstructs";
			this.lnkInstructs.Size = new System.Drawing.Size(195, 39);
			this.lnkInstructs.TabIndex = 11;
			this.lnkInstructs.TabStop = true;
			this.lnkInstructs.Text = "Instructions";
			this.lnkInstructs.Click += new System.EventHandler(this.lnkInstructs_Click);
			// 
			// txtPORT
			// 
			this.txtPORT.Location = new System.Drawing.Point(198, 469);
			this.txtPORT.Margin = new System.Windows.Forms.Padding(4);
			this.txtPORT.Name = "txtPORT";
			this.txtPORT.Size = new System.Drawing.Size(329, 22);
			this.txtPORT.TabIndex = 9;
			// 
			// lblPORT
			// 
			this.lblPORT.Location = new System.Drawing.Point(14, 469);
			this.lblPORT.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblPORT.Name = "lblPORT";
			this.lblPORT.Size = new System.Drawing.Size(156, 49);
			this.lblPORT.TabIndex = 42;
			this.lblPORT.Text = "Port:";
			// 
			// txtURL
			// 
			this.txtURL.Location = new System.Drawing.Point(198, 301);
			this.txtURL.Margin = new System.Windows.Forms.Padding(4);
			this.txtURL.Name = "txtURL";
			this.txtURL.Size = new System.Drawing.Size(329, 22);
			this.txtURL.TabIndex = 4;
			// 
			// lblURL
			// 
			this.lblURL.Location = new System.Drawing.Point(14, 301);
			this.lblURL.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblURL.Name = "lblURL";
			this.lblURL.Size = new System.Drawing.Size(156, 49);
			this.lblURL.TabIndex = 43;
			this.lblURL.Text = "URL:";
			// 
			// txtTOKEN
			// 
			this.txtTOKEN.Location = new System.Drawing.Point(198, 148);
			this.txtTOKEN.Margin = new System.Windows.Forms.Padding(4);
			this.txtTOKEN.Name = "txtTOKEN";
			this.txtTOKEN.Size = new System.Drawing.Size(329, 22);
			this.txtTOKEN.TabIndex = 2;
			// 
			// lblToken
			// 
			this.lblToken.Location = new System.Drawing.Point(14, 148);
			this.lblToken.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblToken.Name = "lblToken";
			this.lblToken.Size = new System.Drawing.Size(156, 49);
			this.lblToken.TabIndex = 44;
			this.lblToken.Text = "VELMELIX Email:";
			// 
			// txtPASS
			// 
			this.txtPASS.Location = new System.Drawing.Point(198, 110);
			this.txtPASS.Margin = new System.Windows.Forms.Padding(4);
			this.txtPASS.Name = "txtPASS";
			this.txtPASS.Size = new System.Drawing.Size(329, 22);
			this.txtPASS.TabIndex = 1;
			// 
			// lblPASS
			// 
			this.lblPASS.Location = new System.Drawing.Point(14, 110);
			this.lblPASS.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.lblPASS.Name = "lblPASS";
			this.lblPASS.Size = new System.Drawing.Size(176, 28);
			this.lblPASS.TabIndex = 45;
			this.lblPASS.Text = "Wi-Fi Password:";
			// 
			// buttonCancel
			// 
			this.buttonCancel.Location = new System.Drawing.Point(218, 649);
			this.buttonCancel.Margin = new System.Windows.Forms.Padding(4);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(175, 78);
			this.buttonCancel.TabIndex = 12;
			this.buttonCancel.Text = "Cancel";
			this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(405, 649);
			this.buttonOK.Margin = new System.Windows.Forms.Padding(4);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(175, 75);
			this.buttonOK.TabIndex = 13;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// labelSSID
			// 
			this.labelSSID.Location = new System.Drawing.Point(14, 38);
			this.labelSSID.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelSSID.Name = "labelSSID";
			this.labelSSID.Size = new System.Drawing.Size(156, 49);
			this.labelSSID.TabIndex = 46;
			this.labelSSID.Text = "Wi-Fi Network:";
			// 
			// DSIIWiFi
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(606, 744);
			this.ControlBox = false;
			this.Controls.Add(this.panelWolfDialog);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DSIIWiFi";
			this.Text = "DSII Probe";
			this.panelWolfDialog.ResumeLayout(false);
			this.panelWolfDialog.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
			#endregion
		}
	}
