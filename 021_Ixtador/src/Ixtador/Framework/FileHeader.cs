namespace Ixtador.Framework
{
	/// <summary>
	/// Header of the framework's binary files: the version documents are written in.
	/// </summary>
	public static class FileHeader
	{
		public static float Version
		{
			get { return IxtadorVersion.LatestVersion; }
		}
	}
}
