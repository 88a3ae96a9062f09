namespace Ixtador.Framework
{
	/// <summary>
	/// Save versions of the simple text's binary record: the framework's own versions
	/// (IxtadorVersion), the first framework version and the one after it, so a document saved
	/// at FileHeader.Version writes the current layout.
	/// </summary>
	public static class IxtadorVersions
	{
		public const float FIRST = IxtadorVersion.Version1000;
		public const float TEXT_STRING = IxtadorVersion.Version1001;
	}
}
