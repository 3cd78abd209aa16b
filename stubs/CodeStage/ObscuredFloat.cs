// Stand-in for the Anti-Cheat Toolkit's ObscuredFloat (Code Stage); not the vendor's code.
// Holds a plain float and converts to and from float both ways, so arithmetic and comparisons work as on float.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	[System.Serializable]
	public struct ObscuredFloat
	{
		private float _value;

		private ObscuredFloat(float value)
		{
			_value = value;
		}

		public static implicit operator ObscuredFloat(float value)
		{
			return new ObscuredFloat(value);
		}

		public static implicit operator float(ObscuredFloat value)
		{
			return value._value;
		}

		public override string ToString()
		{
			return _value.ToString();
		}
	}
}
