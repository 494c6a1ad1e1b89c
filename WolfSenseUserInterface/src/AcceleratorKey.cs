using System.Windows.Forms;

namespace com.PrineRex.WolfSenseUserInterface
{
	/// <summary>
	/// A key with its modifiers, as the key of the main window's accelerator table: two
	/// AcceleratorKeys of the same keys are equal and hash alike, so a key press looks up the
	/// entry a registration stored.
	/// </summary>
	public class AcceleratorKey
	{
		private Keys _keys;

		public AcceleratorKey(Keys keys)
		{
			_keys = keys;
		}

		public Keys Keys
		{
			get { return _keys; }
		}

		public override bool Equals(object obj)
		{
			AcceleratorKey other = obj as AcceleratorKey;
			return other != null && other._keys == _keys;
		}

		public override int GetHashCode()
		{
			return _keys.GetHashCode();
		}

		public override string ToString()
		{
			return _keys.ToString();
		}
	}
}
