using System;

namespace ILOG.Diagrammer.Util
{
	/// <summary>
	/// A set of boolean options held as the bits of one integer.
	/// </summary>
	[Serializable]
	internal struct Flags
	{
		private int _value;

		internal Flags(int value)
		{
			_value = value;
		}

		internal bool GetFlag(int flag)
		{
			return (_value & flag) != 0;
		}

		internal void SetFlag(int flag, bool value)
		{
			if (value)
				_value |= flag;
			else
				_value &= ~flag;
		}
	}
}
