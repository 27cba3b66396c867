// Stand-in for the Anti-Cheat Toolkit (CodeStage.AntiCheat.ObscuredTypes.ObscuredInt): an int that the
// real package hides in memory. Here it simply holds the int.
namespace CodeStage.AntiCheat.ObscuredTypes
{
	public struct ObscuredInt
	{
		private readonly int m_value;

		private ObscuredInt(int value)
		{
			m_value = value;
		}

		public static implicit operator ObscuredInt(int value)
		{
			return new ObscuredInt(value);
		}

		public static implicit operator int(ObscuredInt value)
		{
			return value.m_value;
		}

		public override string ToString()
		{
			return m_value.ToString();
		}
	}
}
