using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// class for managing the soft input panel.
	/// </summary>
	public class UniversalInputPanel
	{
		#region CLASSMGMT
		/// <summary>
		/// Selects which soft keyboard ShowSIP uses.
		/// </summary>
		public enum KeyboardMode
		{
			/// <summary>
			/// automatically choose best keyboard for the platform
			/// </summary>
			Auto = 0,
			/// <summary>
			/// force ce keyboard
			/// </summary>
			ForceCE = 1,
			/// <summary>
			/// force both if numeric and ce keyboard
			/// </summary>
			Dual = 2
		};

		public enum KeyboardPosition
		{
			/// <summary>
			/// don't move the form, the keyboard will cover the bottom buttons
			/// you usually don't want this, but this is the default
			/// </summary>
			FormBottom = 0,
			/// <summary>
			/// move the form so that the bottom of the form is above the keyboard
			/// </summary>
			AboveButtons = 1
		}

		public enum KeyboardType
		{
			/// <summary>
			/// for entering standard text
			/// </summary>
			Text =  0,
			/// <summary>
			/// for entering numbers
			/// </summary>
			Numeric = 1 
		}
		
		KeyboardType _keyboardtype = KeyboardType.Text;
		/// <summary>
		/// Always 0 here, so callers reserve no space for a keyboard.
		/// </summary>
		public int SIPHeight
		{
			get
			{
				return 0;
			}
		}

		public UniversalInputPanel(Form f)
		{
			Init(f, KeyboardMode.Auto, KeyboardType.Text);
		}

		public UniversalInputPanel(Form f, KeyboardMode mode, KeyboardType type)
		{
			Init(f, mode, type);
		}
		#endregion

		#region DISPLAYCONTROL
		/// <summary>
		/// Only the keyboard type is stored; the form and mode are not kept.
		/// </summary>
		protected void Init(Form f, KeyboardMode mode, KeyboardType type)
		{
			_keyboardtype = type;
		}

		public void ShowSIP()
		{
			ShowSIP(KeyboardMode.Auto, KeyboardPosition.FormBottom);
		}

		/// <summary>
		/// Does nothing, so neither mode nor position has any effect.
		/// </summary>
		public void ShowSIP(KeyboardMode mode, KeyboardPosition pos)
		{
		}

		public void HideSIP()
		{
		}

		/// <summary>
		/// Always false, since ShowSIP never shows a panel.
		/// </summary>
		public bool IsSIPShown
		{
			get
			{
				return false;
			}
		}
		#endregion

		#region SHUTDOWN

		public void ShutDown()
		{
		}
		#endregion
	}//class
}//ns
