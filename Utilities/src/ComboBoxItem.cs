using System;
using System.Windows.Forms;

namespace com.PrineRex.Utilities
{
	/// <summary>
	/// A special class to help combo boxes store an Id with their Value 
	/// </summary>
	public class ComboBoxItem
	{
		/// <summary>
		/// A constructor to help initialize the combo box item
		/// </summary>
		/// <param name="name">The Display text of the combo box item</param>
		/// <param name="val">The Id of the object</param>
		public ComboBoxItem(string name, int val)
		{
			Name = name;
			Value = val;
		}

		/// <summary>
		/// Allows you to override what the name contains
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// Method to setup the combo box automatically by Value (Id)
		/// </summary>
		/// <param name="box">The combo box</param>
		/// <param name="value">The Value (id) of the object selected</param>
		public static void PreselectComboBoxItem(ref ComboBox box, int value)
		{
			
			// if we are initializing, don't bother
			if(box == null)
				return;

			try 
			{
				// Any negative id clears the selection; a value that is not found leaves the
				// current selection unchanged.
				if(value < 0) 
				{
					box.SelectedIndex = -1;
					return;
				}

				int index=-1;
				// When several items share a Value, the last one wins because the loop keeps
				// overwriting index.
				for(int n=0;n<box.Items.Count;n++) 
				{
					// Any item that is not a ComboBoxItem throws, and the empty catch then leaves
					// the selection unchanged.
					if( ((ComboBoxItem)box.Items[n]).Value == value	)
						index = n;
				}

				if(index >= 0)
					box.SelectedIndex = index;
			}

			catch {	}
		}

		/// <summary>
		/// Method to setup the combo box automatically by Name
		/// </summary>
		/// <param name="box">The combo box</param>
		/// <param name="value">The Name of the item selected</param>
		public static void PreselectComboBoxItem(ref ComboBox box, string value)
		{
			// if we are initializing, don't bother
			if(box == null)
				return;

			try 
			{
				if(value == null || value.Length == 0) 
				{
					box.SelectedIndex = -1;
					return;
				}

				int index=-1;
				for(int n=0;n<box.Items.Count;n++) 
				{
					// CompareTo is culture-sensitive, so names are matched by culture ordering
					// rules, not by exact ordinal equality.
					if( ((ComboBoxItem)box.Items[n]).Name.CompareTo(value) == 0	)
						index = n;
				}

				if(index >= 0)
					box.SelectedIndex = index;
			}

			catch {	}
		}

		/// <summary>
		/// Static utility method to get the selected combo value
		/// </summary>
		/// <param name="box">The combo box</param>
		/// <returns>The Value (Id) that is associated with the item chosen</returns>
		public static int GetSelectedValue(ref ComboBox box)
		{
			if(box == null)
				return -1;

			// -1 is the "nothing selected" result, so ids must not use -1.
			if(box.SelectedIndex < 0) //none selected
				return -1;

			try
			{
				return ((ComboBoxItem)box.SelectedItem).Value;
			}
			catch {}
			return -1;
		}
		
		/// <summary>
		/// Static utility method to get the selected combo item name
		/// </summary>
		/// <param name="box">The combo box</param>
		/// <returns>The Name of the selected item</returns>
		public static string GetSelectedName(ref ComboBox box)
		{
			if(box == null)
				return "";

			if(box.SelectedIndex < 0) //none selected
				return "";

			try
			{
				// Returns an empty string, not null, for no selection or a foreign item type.
				return ((ComboBoxItem)box.SelectedItem).Name;
			}
			catch {}
			return "";
		}

		/// <summary>
		/// The display text
		/// </summary>
		public string Name = "";

		/// <summary>
		/// The the Value (ie: the id) of the item
		/// </summary>
		public int Value = -1;
	}
}
