namespace Ixtador.Framework.Serialize
{
	/// <summary>
	/// Binary record versions at which shapes added fields, as the serialize version floats that
	/// readers compare against: major, then minor and patch as two digits each.
	/// </summary>
	public static class IxtadorCurrentBinaryVersion
	{
		public const float v1_8_2 = 1.0802f;
		public const float v1_10_3 = 1.1003f;
	}
}
