namespace IxtadorDotNet.Forms
{
	using System.Security;
	using System.Security.Permissions;

	/// <summary>The code access permissions the camera capture needs</summary>
	internal enum PermissionFlag
	{
		/// <summary>Unrestricted security permission, which calling DirectShow through COM needs</summary>
		SecurityPermission
	}

	/// <summary>Checks the code access permissions of the camera capture</summary>
	internal static class Permissions
	{
		/// <summary>Whether the calling code holds the permission</summary>
		internal static bool Check(PermissionFlag flag)
		{
			try
			{
				new SecurityPermission(PermissionState.Unrestricted).Demand();
				return true;
			}
			catch (SecurityException)
			{
				return false;
			}
		}
	}
}
