using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using Ixtador.Framework.Native;

namespace A
{
	internal static class NativeLibraryPreloader
	{
		public static void InitializeInBackground()
		{
			try
			{
				// Initialize runs on a thread-pool thread, so InitializeInBackground returns at once; this catch only
				// sees a failure to queue the work, not errors inside Initialize.
				ThreadPool.QueueUserWorkItem(delegate(object state)
				{
					NativeLibraryPreloader.Initialize();
				});
			}
			catch (Exception ex)
			{
				OKK.C(ex);
				throw;
			}
		}

		private static void Initialize()
		{
			try
			{
			}
			catch (Exception ex)
			{
				OKK.C(ex);
				throw;
			}
		}

		private static void LoadLibrary(string fileName)
		{
			try
			{
				IntPtr ptr = Kernel32NativeMethods.LoadLibrary(Path.Combine(Application.StartupPath, fileName));
			}
			catch (Exception ex)
			{
				OKK.A(ex, fileName);
				throw;
			}
		}
	}
}
