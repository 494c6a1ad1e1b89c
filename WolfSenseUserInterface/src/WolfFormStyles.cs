using System;
using System.Windows.Forms;
using System.Drawing;
using com.PrineRex.Utilities;
using static com.PrineRex.Utilities.GlobalResources;
using System.Linq;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// This class holds the styles we use throughout the application.
	/// </summary>
	public class WolfFormStyles
	{
		/// <summary>
		/// Our possible buttons. We encapsulate this so we can replace all
		/// instances of 'Back' with '<< back'
		/// </summary>
		public enum ButtonText
			{
			/// <summary>
			/// Button
			/// </summary>
			Ok,

			/// <summary>
			/// Button
			/// </summary>
			Cancel, 

			/// <summary>
			/// Button
			/// </summary>
			Close,

			/// <summary>
			/// Button
			/// </summary>
			Back, 

			/// <summary>
			/// Button
			/// </summary>
			Next,

			/// <summary>
			/// Button
			/// </summary>
			Delete,

			/// <summary>
			/// Button
			/// </summary>
			Clear,

			/// <summary>
			/// Button
			/// </summary>
			Apply, 

			/// <summary>
			/// Button
			/// </summary>
			Yes, 

			/// <summary>
			/// Button
			/// </summary>
			No,

			/// <summary>
			/// Button
			/// </summary>
			Continue,

			/// <summary>
			/// Button
			/// </summary>
			Done, 

			/// <summary>
			/// Button -- help openener
			/// </summary>
			Help,

			/// <summary>
			/// Button -- help openener (?)
			/// </summary>
			HelpSymbol
			}

		/// <summary>
		/// Stanard timeout
		/// </summary>
		public const int STANDARDAUTOKILL_MS = 60000;

		public WolfFormStyles()
		{
		}

		/// <summary>
		/// This applies the standard SAS2010 style to this form.
		/// </summary>
		/// <param name="form">The form to affect</param>
        public static void SetStyle(Form form, bool sizeable)
		{
		    if (sizeable)
		    {
                // A sizable border is used only when the caller asks for it. The form never has a
                // control box, so it can only be closed by the form's own buttons.
                form.FormBorderStyle = FormBorderStyle.Sizable;
            }
            else
            {
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
			form.WindowState = FormWindowState.Normal;
			form.ControlBox = false;
			form.StartPosition = FormStartPosition.CenterParent;
            form.Font = FontManager.GetFont(FontManager.FontSize.Regular);
		}

	    public static void SetStyle(Form form)
	    {
	        SetStyle(form, false);
	    }


	    /// <summary>
		/// Sets the given button to have the given action text
		/// </summary>
		/// <param name="b">The button</param>
		/// <param name="bt">The action enum</param>
		public static void SetButtonText(Control b, ButtonText bt) { SetButtonText(b, bt, false); }

		public static void SetButtonText(Control b, ButtonText bt, bool action)
		{
			// Any ButtonText value without a case here leaves the button reading "Error". Help and
			// HelpSymbol are fixed strings that bypass the resource lookup.
			String buttontext = "Error";
			switch (bt)
			{
				case ButtonText.Back:
					buttontext = "<< " + Resource.ButtonLookup("BACK", "Back");
					break;
				case ButtonText.Next:
					buttontext = Resource.ButtonLookup("NEXT", "Next") + " >>";
					break;
				case ButtonText.Cancel:
					buttontext = Resource.ButtonLookup("CANCEL", "Cancel");
					break;
				case ButtonText.Close:
					buttontext = Resource.ButtonLookup("CLOSE", "Close");
					break;
				case ButtonText.Ok:
					buttontext = Resource.ButtonLookup("OK", "OK");
					break;
				case ButtonText.Delete:
					buttontext = Resource.ButtonLookup("DELETE", "Delete");
					break;
				case ButtonText.Clear:
					buttontext = Resource.ButtonLookup("CLEAR", "Clear");
					break;
				case ButtonText.Apply:
					buttontext = Resource.ButtonLookup("APPLY", "Apply");
					break;
				case ButtonText.Yes:
					buttontext = Resource.ButtonLookup("YES", "Yes");
					break;
				case ButtonText.No:
					buttontext = Resource.ButtonLookup("NO", "No");
					break;
				case ButtonText.Continue:
					buttontext = Resource.ButtonLookup("CONTINUE", "Continue");
					break;
				case ButtonText.Done:
					buttontext = Resource.ButtonLookup("DONE", "Done");
					break;
				case ButtonText.Help:
					buttontext = "Help";
					break;
				case ButtonText.HelpSymbol:
					buttontext = "?";
					break;
			}
			b.Text = buttontext;
		}

		/// <summary>
		/// Sets the given panel to be the size that we want to work inside (based on our padding)
		/// </summary>
		/// <param name="f">The Form</param>
		/// <param name="wd">The Working Panel</param>
		/// <param name="padding">The Padding we want to avoid</param>
		public static void SetWorkingClientSize(Form f, Panel wd, int padding)
		{
			// calculate interior client area.
			Size sz = f.ClientSize;

			// chop off our padding from these edges
			sz.Width -= padding * 2;
			sz.Height -= padding * 2;

			// set the working panel inside this work area.
			wd.Size = sz;

			// start it at our padding.
			wd.Location = new Point(padding, padding);
		    // On every platform except WolfSenseHH the panel is pushed 23 pixels lower and made 23
		    // pixels shorter, leaving room for a caption strip across the top. With padding 3 on a
		    // 378x431 client area, the panel is 372x402 at (3,26). On the handheld it is 372x425
		    // at (3,3).
		    if (WolfSensePlatform.Platform != Platform.WolfSenseHH)
		    {
                sz.Height -= 23;
            
		        wd.Size = sz;

		        // start it below the caption area.
		        wd.Location = new Point(padding, padding + 23);
		    }
		}

		/// <summary>
		/// The working-area choices some dialogs pass instead of a padding (the caption buttons, the
		/// caption sets of a splash, the screen work area or a dialog, the directions it may grow):
		/// each gets the standard padding of 3, whose panel already fills the client area.
		/// </summary>
		public enum FormButtonType { Ok }
		public enum ClientAreaOptions { LeftAndBottomCaptionSets_Splash }
		public enum WorkingAreaSetting { WorkArea, Dialog }
		public static void SetWorkingClientSize(Form f, Panel wd, FormButtonType option) { SetWorkingClientSize(f, wd, 3); }
		public static void SetWorkingClientSize(Form f, Panel wd, ClientAreaOptions option) { SetWorkingClientSize(f, wd, 3); }
		public static void SetWorkingClientSize(Form f, Panel wd, WorkingAreaSetting option) { SetWorkingClientSize(f, wd, 3); }
		public static void SetWorkingClientSize(Form f, Panel wd, WorkingSizeFlags option) { SetWorkingClientSize(f, wd, 3); }

		/// <summary>
		/// This lets us expand the form to take up more laptop area if this is a laptop.
		/// </summary>
		/// <param name="f">The form to expand</param>
		/// <param name="exmode">How to expand it</param>
		public static void ExpandLaptopSize(Form f, ExpandMode exmode)
		{
			// true if the screen is taller than it is wide
			bool isLandscape = false;

			// If the screen height > width, this is a laptop or tablet of some kind
			if (Screen.PrimaryScreen.WorkingArea.Height > Screen.PrimaryScreen.WorkingArea.Width)
				isLandscape = true;

			// The screen is measured with the primary screen's working area, so the taskbar is not
			// counted. The form only ever grows here: if the target is smaller than the current
			// size, the current size is kept.
			if (exmode == ExpandMode.AutoBig)
			{
				int w = (int)(Screen.PrimaryScreen.WorkingArea.Width * 0.8);
				int h = (int)(Screen.PrimaryScreen.WorkingArea.Height * 0.8);
				// A screen taller than it is wide gets 95% of the working area instead of 80%. For
				// example, a 1080x1920 area gives 1026x1824.
				if (isLandscape)
				{
					w = (int)(Screen.PrimaryScreen.WorkingArea.Width * 0.95);
					h = (int)(Screen.PrimaryScreen.WorkingArea.Height * 0.95);
				}

				if (w < f.Width)
					w = f.Width;
				if (h < f.Height)
					h = f.Height;

				f.Width = w;
				f.Height = h;
			}
			else if (exmode == ExpandMode.AutoWidthScreen)
			{
				// The form is stretched to half the working width, or 70% on a tall screen. Its
				// height is left alone, and it is never made narrower than it already is.
				int targwidth = (int)(Screen.PrimaryScreen.WorkingArea.Width * 0.5);
				if (isLandscape)
					targwidth = (int)(Screen.PrimaryScreen.WorkingArea.Width * 0.7);
				if (targwidth < f.Width)
					targwidth = f.Width;
				f.Width = targwidth;
			}
			else
			{
				// Widening adds one eleventh of the screen width and heightening adds one fifth of
				// the screen height. On a tall screen the two fractions swap. For example, a
				// 1920x1080 area adds 174 to the width and 216 to the height.
				int widen = Screen.PrimaryScreen.WorkingArea.Width / 11;
				int heighten = Screen.PrimaryScreen.WorkingArea.Height / 5;
				if (isLandscape)
				{
					widen = Screen.PrimaryScreen.WorkingArea.Width / 5;
					heighten = Screen.PrimaryScreen.WorkingArea.Height / 11;
				}

				int wideninch = 0, heightenwby = 0;

				if (exmode == ExpandMode.WidenABit || exmode == ExpandMode.WidenAndHeightenABit)
					wideninch = widen;

				if (exmode == ExpandMode.HeightenABit || exmode == ExpandMode.WidenAndHeightenABit)
					heightenwby = heighten;

				// This mode widens by twice the normal amount. Any buttons already placed keep
				// their X positions, so they should be arranged before this is called.
				if (exmode == ExpandMode.WidenMoreAndHeightenABit)
				{
					wideninch = widen + widen;
					heightenwby = heighten;
				}

				f.Size = new Size(f.Size.Width + wideninch, f.Size.Height + heightenwby);
			}
		}

		/// <summary>
		/// This enum lets us control different options
		/// </summary>
		public enum ExpandMode
		{
			/// <summary>
			/// We want to autosize, and fit to the screen
			/// </summary>
			AutoWidthScreen,

			/// <summary>
			/// We want to widen the screen only
			/// </summary>
			WidenABit,

			/// <summary>
			/// We want to heighten the screen only
			/// </summary>
			HeightenABit,

			/// <summary>
			/// only a slight increase
			/// </summary>
			WidenAndHeightenABit,
            
			/// <summary>
			/// try to make it big but not full screen
			/// </summary>
			AutoBig,
			/// <summary>
			/// This pulls toward the buttons, but keeps the buttons under relatively.
			/// If you use this, arrange your buttons first left to right (or right to left) before you do this.
			/// </summary>
			WidenMoreAndHeightenABit

			}

		/// <summary>
		/// This lets us take a bunch of link labels on a form, and arrange them in 2 dimensions starting at a location in a natural way.
		/// </summary>
		/// <param name="startx">The left edge to begin at</param>
		/// <param name="starty">The top edge to begin at</param>
		/// <param name="links">An array of link labels to arrange</param>
		/// <param name="f">The form we are arranging them on (we will call form.CreateGraphics()</param>
		public static void SpaceOutLinkLabels(int startx, int starty, object[] links, Form f)
		{
			// get our graphics
			Graphics g = f.CreateGraphics();
			SpaceOutLinkLabels(startx, starty, links, g, f.Font);
			g.Dispose();
			g = null;
		}

		/// <summary>
		/// This lets us take a bunch of link labels on a form, and arrange them in 2 dimensions starting at a location in a natural way.
		/// </summary>
		/// <param name="startx">The left edge to begin at</param>
		/// <param name="starty">The top edge to begin at</param>
		/// <param name="links">An array of link labels to arrange</param>
		/// <param name="g">The graphics the we are using to calculate LinkLabel size ( graphics = CreateGraphics() )</param>
		public static void SpaceOutLinkLabels(int startx, int starty, object[] links, Graphics g, Font f)
		{
			int starticky = starty;
			int tickx = startx;
			int paddingx = 6;
			// The padding that is actually used is 18; the 6 on the line above is overwritten.
			// Each label's width is its measured text width plus 17.
			paddingx = 18;
			for (int jj = 0; jj < links.Length; jj ++)
			{
				LinkLabel l = (LinkLabel)links[jj];
				try
				{
					String txt = l.Text;
					SizeF nourcensizef = g.MeasureString(txt, f);

					// A negative starty means the first label's current Y is used for the whole
					// row. That value is captured once and then reused for every later label.
					if (starticky < 0)
						starticky = l.Location.Y;
					l.Location = new Point(tickx, starticky);
					Size s = new Size((int)nourcensizef.Width + paddingx - 1, l.Height);
					tickx += s.Width;
					l.Size = s;	
				}
				catch (Exception)
				{
					l.Location = new Point(tickx, starticky);
					tickx += 50;
				}

			}
		}

		/// <summary>
		/// Have all our controls fill our form width except for padding
		/// </summary>
		/// <param name="c">The control we are modifying</param>
		/// <param name="width">The form width</param>
		/// <param name="pad">The padding around the form</param>
		public static void AutoFillWidth(Control c, int width, int pad)
		{
			// The padding is taken off both sides. A form 350 wide with padding 10 gives a control
			// width of 330.
			c.Width = width - pad - pad;
		}

		/// <summary>
		/// Arrange some controls across the width of the form. For instance, 2 buttons.
		/// </summary>
		/// <param name="c">The array of controls to arrange</param>
		/// <param name="width">The width of the form</param>
		/// <param name="padding">The lateral padding</param>
		/// <param name="center">True if you awnt to center them, else they will be justified</param>
		public static void ArrangeCenter(Control[] c, int width, int padding, bool center)
		{
			int totalwidth = 0;
			for (int jj = 0; jj < c.Length; jj ++)
			{
				totalwidth += c[jj].Width;
				// When centering, padding is counted only between controls. When left-justifying,
				// padding is added after every control. For example, two 94-wide buttons with
				// padding 10 centered on a width of 350 total 198 and start at x 76.
				if (!center || ((center) && jj < c.Length - 1))
					totalwidth += padding;
			}

			// Only X is changed; each control keeps its own Y. An empty array changes nothing.
			int start = padding;
			if (center)
				start = width / 2 - totalwidth / 2;

			for (int jj = 0; jj < c.Length; jj ++)
			{
				c[jj].Location = new Point(start, c[jj].Location.Y);
				start += c[jj].Width;
				start += padding;
			}
		}

	}
}
