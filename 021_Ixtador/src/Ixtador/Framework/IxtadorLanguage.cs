namespace Ixtador.Framework
{
	/// <summary>
	/// Texts the shapes use in their names and descriptions.
	/// </summary>
	public static class IxtadorLanguage
	{
		public static class RC600Language
		{
			public const string WPort_Single = "Write Port ";
			public const string fn_WriteIo_Bit = "Write IO Bit";
			public const string fn_ReadIo_Pin = "Read IO Pin";
			public const string fn_WaitOnOff_Pulse = "Pulse";
		}

		public static class DxfCommand
		{
			public const string POINT = "POINT";
		}

		public static class CoordinateDescription
		{
			public const string Position = "Position ";
		}

		public static class IxtadorMarkType
		{
			public const string IXTADOR_DISCRIPTION_MOTION_HOVER_ON = "Hover on ";
		}
	}
}
