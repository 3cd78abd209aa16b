// Stand-in for the Anti-Cheat Toolkit's ObscuredInt (Code Stage); not the vendor's code.
// Holds a plain int and converts to and from int both ways, so arithmetic and comparisons work as on int.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	[System.Serializable]
	public struct ObscuredInt
	{
		private int _value;

		private ObscuredInt(int value)
		{
			_value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value._value;
		}

		public override string ToString()
		{
			return _value.ToString();
		}
	}
}
