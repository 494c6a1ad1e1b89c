/*
 * Builds a coloured title strip across the top of a form, above a dialog panel, with a title
 * label, an optional OK or Close picture button and a keyboard button. Init must run before the
 * members that touch the strip's own controls, because it calls InitializeComponent, sizes the
 * strip to the screen's working area and moves the dialog panel just below it. Pressing the OK or
 * Close button raises CaptionButtonClicked with the DialogResult chosen in Init. The constructors
 * can also put a small keyboard button in the dialog panel's bottom-left corner that opens or
 * closes an on-screen keyboard.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using com.PrineRex.Utilities;

namespace com.PrineRex.WolfSenseUserInterface
{
    public partial class WolfCaptionBar : UserControl
    {
        public enum ButtonType
        {
            None,
            Ok,
            Close,
        }

        public enum KeyboardMode
        {
            None,
            Auto,
            Dual,
        }

        /// <summary>
        /// Keyboard button placed on the dialog panel by the constructors, separate from the one
        /// inside the strip.
        /// </summary>
        private PictureButton LapTopKeyboard = new PictureButton();
        private LapKeyboardControl _lapkeycontrol = new LapKeyboardControl();

        /// <summary>
        /// Strip height in pixels; Init puts the dialog panel one pixel below it.
        /// </summary>
        public const int CaptionHeight = 23;

        /// <summary>
        /// Result reported by CaptionButtonClicked: Init sets it to OK for an OK button and Cancel
        /// for a Close button.
        /// </summary>
        private DialogResult _result = DialogResult.OK;

        private Panel _wolfdialogpanel;
        private UniversalInputPanel inputPanel1;

        public event SIPButtonClickedHandler SIPButtonClicked;
        public event CaptionButtonClickedHandler CaptionButtonClicked;

        private ButtonType _buttontype = ButtonType.None;
        private KeyboardMode _keyboardmode = KeyboardMode.None;

        /// <summary>
        /// Turns on the parent form's control box for OK and Close buttons and, for any keyboard
        /// mode other than None, adds the 16 by 12 keyboard button to the dialog panel. The strip
        /// itself is built by Init.
        /// </summary>
        public WolfCaptionBar(Form parentwindow, Panel wolfdialogpanel, KeyboardMode kmode, ButtonType bt, UniversalInputPanel.KeyboardType keytype)
        {
            string appname = new WolfApplicationInfo().AppName;

            _wolfdialogpanel = wolfdialogpanel;

            if(bt == ButtonType.Close || bt == ButtonType.Ok)
                parentwindow.ControlBox = true;
        
            if(kmode != KeyboardMode.None)
            {
                wolfdialogpanel.Resize += new EventHandler(wolfdialogpanel_Resize);
                LapTopKeyboard.Size = new Size(16, 12);
                LapTopKeyboard.PictureResource = "KEYBOARD";

                wolfdialogpanel.Controls.Add(LapTopKeyboard);
                LapTopKeyboard.PictureButtonClicked += new PictureButtonClickedHandler(LapTopKeyboard_PictureButtonClicked);
                // Height - 15 leaves 3 pixels under the 12-pixel button; the Resize handler keeps
                // this offset when the panel changes size.
                LapTopKeyboard.Location = new Point(1, _wolfdialogpanel.Height - 15);
            }
        }
        
        /// <summary>
        /// Works like the other constructor, with a flag in place of the keyboard mode.
        /// </summary>
        public WolfCaptionBar(Form parentwindow, Panel wolfdialogpanel, bool input, ButtonType bt)
        {
            _wolfdialogpanel = wolfdialogpanel;

            if(bt == ButtonType.Close || bt == ButtonType.Ok)
                parentwindow.ControlBox = true;

            if(input == true)
            {
                wolfdialogpanel.Resize += new EventHandler(wolfdialogpanel_Resize);
                LapTopKeyboard.Size = new Size(16, 12);
                LapTopKeyboard.PictureResource = "KEYBOARD";

                wolfdialogpanel.Controls.Add(LapTopKeyboard);
                LapTopKeyboard.PictureButtonClicked += new PictureButtonClickedHandler(LapTopKeyboard_PictureButtonClicked);
                LapTopKeyboard.Location = new Point(1, _wolfdialogpanel.Height - 15);
            }
        }

        /// <summary>
        /// Toggles the on-screen keyboard and, when it is open after the toggle, moves focus to a
        /// text box in the dialog panel, passed by reference.
        /// </summary>
        void LapTopKeyboard_PictureButtonClicked(object sender, PictureButtonArgs arg)
        {
            _lapkeycontrol.ToggleInput();
            if (_lapkeycontrol.IsOSKOpen())
            {
                _lapkeycontrol.FocusInTextBox(ref _wolfdialogpanel);
            }
        }

        void wolfdialogpanel_Resize(object sender, EventArgs e)
        {
            LapTopKeyboard.Location = new Point(1, _wolfdialogpanel.Height - 15);
        }

        /// <summary>
        /// Stores the button and keyboard modes, creates the designer controls and then overrides
        /// their layout. Auto mode gets a default input panel; every other mode, None included,
        /// gets a dual-mode one with keytype.
        /// </summary>
        public void Init(Form parentwindow, Panel wolfdialogpanel, string caption, KeyboardMode input, ButtonType bt, UniversalInputPanel.KeyboardType keytype)
        {
            _wolfdialogpanel = wolfdialogpanel;

            _buttontype = bt;
            _keyboardmode = input;

            InitializeComponent();

            if(input == KeyboardMode.Auto)
            {
                inputPanel1 = new UniversalInputPanel(parentwindow);
            }
            else
            {
                inputPanel1 = new UniversalInputPanel(parentwindow, UniversalInputPanel.KeyboardMode.Dual, keytype);
            }

            int offset = 0;
            int bottomoffset = 3;
            Rectangle rect = Screen.PrimaryScreen.WorkingArea;

            // The strip spans the working area's full width.
            this.Size = new Size(rect.Width - offset, CaptionHeight);

            //This caption bar is assuming it is immediately followed by a panel, as such let's setup the panel for it automatically
            if (wolfdialogpanel != null)
            {
                wolfdialogpanel.Location = new Point(0, CaptionHeight+1);
                // Example: a 240 by 294 working area gives a panel at y 24 that is 240 by 268,
                // since 294 - 23 - 3 = 268.
                wolfdialogpanel.Size = new Size(rect.Width - offset, rect.Height - CaptionHeight - bottomoffset);
            }

            label1.Text = caption;

            if (bt == ButtonType.Ok)
            {
                _result = DialogResult.OK;
                pictureButtonOKClose.PictureResource = "OK";
            }

            if(bt == ButtonType.Close)
            {
                _result = DialogResult.Cancel;
                pictureButtonOKClose.PictureResource = "CLOSE";
            }
            
            // With no button the image is hidden and _result keeps its OK default.
            if (bt == ButtonType.None)
            {
                pictureButtonOKClose.Visible = false;
            }

            pictureButtonKeyboard.PictureResource = "KEYBOARD";

            Size sz = this.Size;

            // The right-hand group is 40 pixels wide, holding a 20-pixel input panel docked left
            // and a 20-pixel button panel docked right; the caption panel takes the rest.
            panelControls.Size = new Size(20 + 20, CaptionHeight);
            panelCaption.Size = new Size(sz.Width - 40, CaptionHeight);

            panelCaption.Dock = DockStyle.Left;
            panelControls.Dock = DockStyle.Right;

            Color captioncolor = new ThemeManager().WolfCaptionColor;

            this.BackColor = captioncolor;
            panelControls.BackColor = captioncolor;
            panelButton.BackColor = captioncolor;
            panelCaption.BackColor = captioncolor;
            panelInput.BackColor = captioncolor;
            label1.BackColor = captioncolor;

            label1.ForeColor = Color.White;
            label1.TextAlign = ContentAlignment.TopLeft;
            label1.Dock = DockStyle.None;
            label1.Size = new Size (100, 15);
            label1.Location = new Point (3, 4);
            label1.Font = FontManager.GetBoldFont(FontManager.FontSize.Regular);
            
            pictureButtonKeyboard.Dock = DockStyle.None;
            pictureButtonOKClose.Dock = DockStyle.None;

            panelInput.Size = new Size(20, CaptionHeight);
            panelInput.Dock = DockStyle.Left;

            panelButton.Dock = DockStyle.Right;
            panelButton.Size = new Size(20, CaptionHeight);

            panelButton.Size = new Size(20, CaptionHeight);
            pictureButtonOKClose.Size = new Size(16, 16);
            pictureButtonKeyboard.Size = new Size(16, 12);

            // Offsets 3 and 5 roughly centre the 16-high and 12-high images in the 23-pixel strip.
            pictureButtonOKClose.Location = new Point(0,3);
            pictureButtonKeyboard.Location = new Point(0,5);
            pictureButtonKeyboard.Visible = (input != KeyboardMode.None);

            parentwindow.Controls.Add(this);
        }

        /// <summary>
        /// Zero until Init has created the input panel.
        /// </summary>
        public int SIPHeight()
        {
            if(inputPanel1 == null)
                return 0;
            else 
                return inputPanel1.SIPHeight;
        }

        public void StartInput()
        {
        }

        public void StartInputAuto()
        {
        }

        public void StartInput(bool siprepos)
        {
        }

        public void StartInputCE()
        {
        }

        public void EndInput()
        {
                _lapkeycontrol.EndInput();
        }

        public void ToggleInput()
        {
        }

        /// <summary>
        /// Needs Init to have run, since inputPanel1 is only created there.
        /// </summary>
        public void ShutdownSIP()
        {
            inputPanel1.HideSIP();
            inputPanel1.ShutDown();
        }

        private void pictureButtonKeyboard_PictureButtonClicked(object sender, PictureButtonArgs arg)
        {
            ToggleInput();
        }

        /// <summary>
        /// Reports OK or Cancel as set in Init; nothing happens when no handler is attached.
        /// </summary>
        private void pictureButtonOKClose_PictureButtonClicked(object sender, PictureButtonArgs arg)
        {
            if (CaptionButtonClicked != null)
                CaptionButtonClicked(this, new CaptionButtonArgs(_result));
        }

        //Helper functions

        /// <summary>
        /// Given a control, adjust the control to the standard width 
        /// and position given by the caption bar. 
        /// </summary>
        /// <param name="cont"></param>
        public void AutoSetControlWidth(Control cont)
        {
            // Combo boxes, matched by a type name containing "combo" in any case, get the
            // extra-extra-large font when the UI "bigfonts" setting is on.
            if (cont.GetType().ToString().ToLower().Contains("combo") &&
                new WolfRegistry("UI").GetRegistryBool("bigfonts", false))
            {
                cont.Font = FontManager.GetFont(FontManager.FontSize.XXLarge);
            }
            
            if (_wolfdialogpanel != null)
            {
                // Leaves 4 pixels on each side of the panel width and keeps the control's Y.
                cont.Width = _wolfdialogpanel.Width - 8;
                cont.Location = new Point(4, cont.Location.Y);
            }
        }

        /// <summary>
        /// Given a control, center the control horizontally in the 
        /// window provide by the caption bar.
        /// </summary>
        /// <param name="cont"></param>
        public void CenterControl(Control cont)
        {
            // Centres by halves: a 100-wide control in a 240-wide panel goes to x = 120 - 50 = 70,
            // and a control wider than the panel gets a negative x. Exceptions are swallowed and
            // leave the control where it was.
            if(_wolfdialogpanel != null)
            {
                try
                {
                    int controlwidthover2 = cont.Width / 2;
                    int paneloverwidth = _wolfdialogpanel.Width / 2;

                    cont.Location = new Point(paneloverwidth - controlwidthover2, cont.Location.Y);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Replaces the title set by Init, which must have created the label first.
        /// </summary>
        public void OverrideTitle(String s)
        {
            label1.Text = s;
        }
    }
}
