using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Localizing;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using ThemeHelper = ScanMasterDesigner.Framework.ThemeHelper;

namespace ScanMasterDesigner
{
    public partial class App : Application
    {
        private static MainframeApplication applicationViewModel;
        private static View.MainWindow mainView;

        static App()
        {
            LoadAssemblyNet35();
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            Exception startupException = null;

            try
            {
                ApplicationInformation.ApplicationName = ApplicationConstants.ApplicationName;

                RequestAdmin();

                SetAppDomainData();

                DeviceConnectionMonitor.Instance.Initialize();

                base.OnStartup(e);

                Dispatcher.Thread.Name = ApplicationConstants.MainThreadName;

                try
                {
                    InitializeApplication();

                    if (InstanceWatcher.EnsureSignleInstance(new EventHandler<InstanceCallbackEventArgs>(SingleInstanceCallback), e.Args)
                        && AuthenticateUser())
                    {
                        applicationViewModel = MainframeApplication.Instance;
                        mainView = new View.MainWindow();
                        mainView.DataContext = applicationViewModel;
                        applicationViewModel.MainWindow = mainView;
                        MainWindow = mainView;
                        mainView.ShowDialog();
                    }
                    else
                    {
                        Shutdown();
                    }
                }
                catch (Exception exc)
                {
                    startupException = exc;
                    if (!ExceptionUtility.RethrowExceptions)
                    {
                        ExceptionUtility.Log(applicationViewModel, startupException);
                        Shutdown();
                    }
                    else
                        throw;
                }
            }
            catch(Exception exc){
                    Framework.ExceptionUtility.Log(exc, this, e, startupException);
                    throw;
            }
        }

        private static void SingleInstanceCallback(object sender, InstanceCallbackEventArgs args)
        {
            try
            {
                if (args != null && applicationViewModel != null)
                {
                    InstanceWatcher.BringToFront(args, mainView, applicationViewModel);
                }
            }
            catch (Exception exc)
            {
                Framework.ExceptionUtility.Log(exc, sender, args);
                throw;
            }
        }

        private static void RequestAdmin()
        {
            System.Diagnostics.ProcessStartInfo startInfo = null;

            try
            {
                if (Framework.UsersAndGroups.UserManager.IsFirstTime() && !Framework.UsersAndGroups.UacHelper.IsProcessElevated())
                {
                    var result = MessageBoxUtil.ShowInfo(ApplicationConstants.AccessDeniedAsStandardWarning);

                    startInfo = new System.Diagnostics.ProcessStartInfo
                    {
                        UseShellExecute = true,
                        WorkingDirectory = Environment.CurrentDirectory,
                        FileName = System.Windows.Forms.Application.ExecutablePath,
                        Verb = ApplicationConstants.RunAsAdminVerb,
                    };

                    try
                    {
                        var process = Process.Start(startInfo);
                    }
                    catch (System.InvalidOperationException)
                    {
                    }
                    catch (System.ArgumentNullException)
                    {
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                    }
                    catch (System.IO.FileNotFoundException)
                    {
                    }

                    Environment.Exit(0);
                }
            }
            catch (Exception exc)
            {
                Framework.ExceptionUtility.Log(exc, startInfo);
                throw;
            }
        }

        private static void InitializeApplication()
        {
            try
            {
                DispatcherHelper.Initialize();

                ConfigureWPFApplication();

                RegisterGlobalExceptionHandlers();

                ApplicationFolders.Initialize();

                ApplicationCulture.Setup();
            }
            catch (Exception exc)
            {
                Framework.ExceptionUtility.Log(exc);
                throw;
            }
        }

        private static bool AuthenticateUser()
        {
            bool _valueReturn = false;

            try
            {
                try{
                    var dummy = Framework.UsersAndGroups.UserManagerHelper.CreateMD5Hash("me");
                }catch(Exception exc)
                {
                    var msg = exc.Message;
                    var result = MessageBoxUtil.ShowInfo(UserCreateMassage.MSG0);
                    return false;
                }
                if (!Framework.UsersAndGroups.UserManager.Initialize())
                    return false;
                else
                    return true;
            }
            catch(Exception exc)
            {
                Framework.ExceptionUtility.Log(exc, _valueReturn);
                throw;
            }
        }

        /// <summary>
        /// Event to catch the global exception
        /// </summary>
        static void ExceptionHandler_ExceptionThrown(object sender, ExceptionThrownEventArgs e)
        {
            try
            {
                ExceptionUtility.Log(applicationViewModel, e.ExceptionThrown);
                e.Handled = false;
            }
            catch(Exception exc){
                    Framework.ExceptionUtility.Log(exc, sender, e);
                    throw;
            }
        }

        private static void ConfigureWPFApplication()
        {
            try
            {
                Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;

                DispatcherHelper.Initialize();

                ThemeHelper.Initialize();
            }
            catch (Exception exc)
            {
                Framework.ExceptionUtility.Log(exc);
                throw;
            }
        }

        /// <summary>
        /// Loads an embedded runtime library assembly into the application domain.
        /// </summary>
        private static void LoadAssemblyNet35()
        {
            string resourceName = "ScanMasterDesigner.Resources.Runtime.SystemWeb.dll";
            byte[] buffer = null;

            try
            {
                using (System.IO.Stream stream = typeof(ScanMasterDesigner.App)
                       .Assembly.GetManifestResourceStream(resourceName))
                {
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    Assembly _assembly = Assembly.Load(buffer);
                }
            }
            catch (Exception exc)
            {
                Framework.ExceptionUtility.Log(exc, resourceName, buffer);
                throw;
            }
        }

        /// <summary>
        /// Sets the application base directory environment variables.
        /// </summary>
        private static void SetAppDomainData()
        {
            var _applicationDirectory = @"";

            try
            {
                _applicationDirectory = System.Windows.Forms.Application.StartupPath + "\\..";
                Environment.SetEnvironmentVariable("APPBASE", _applicationDirectory);
                Environment.SetEnvironmentVariable("AppDomain.CurrentDomain.BaseDirectory", _applicationDirectory);
            }
            catch (Exception exc)
            {
                Framework.ExceptionUtility.Log(exc, _applicationDirectory);
                throw;
            }
        }

        /// <summary>
        ///     Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [STAThread]
        public static void Main()
        {
            try
            {
                App app = new App();
                global::System.Int32 result = app.Run();
            }
            catch (Exception exc)
            {
                Framework.ExceptionUtility.Log(exc);
                throw;
            }
        }
    }
}
