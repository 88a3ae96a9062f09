/*
 * Keeps one lazily created instance that opens a splash window bound to a new view model, loads
 * the device driver while the window is showing, and later closes and disposes that window.
 */
using ScanMasterDesigner.View;
using ScanMasterDesigner.ViewModel;
using System;

namespace A
{
	internal class SplashScreenManager
	{
		private static SplashScreenManager instance;

		private SplashScreenView splashScreenView;

		public static SplashScreenManager Instance
		{
			get
			{
				try
				{
					if (instance == null)
					{
						instance = new SplashScreenManager();
					}
					return instance;
				}
				catch (Exception ex)
				{
					CBL.C(ex);
					throw;
				}
			}
		}

		public void ShowSplashScreen()
		{
			// Declared before the try so the catch can pass it on, and it is null if construction
			// failed.
			SplashScreenVM splashScreenVM = default(SplashScreenVM);
			try
			{
				splashScreenVM = new SplashScreenVM();
				splashScreenView = new SplashScreenView
				{
					DataContext = splashScreenVM
				};
				splashScreenView.Show();
				// Show is called first, so the window is already open while the driver loads on
				// this same thread.
				DeviceDriverLoader.LoadDeviceDriver();
			}
			catch (Exception ex)
			{
				CBL.D(ex, this, splashScreenVM);
				throw;
			}
		}

		public void CloseSplashScreen()
		{
			try
			{
				if (splashScreenView != null)
				{
					splashScreenView.Close();
					if (splashScreenView is IDisposable)
					{
						(splashScreenView as IDisposable).Dispose();
					}
				}
				// Clearing the field makes a second close do nothing and lets a later
				// ShowSplashScreen open a new window.
				splashScreenView = null;
			}
			catch (Exception ex)
			{
				CBL.A(ex, this);
				throw;
			}
		}
	}
}
