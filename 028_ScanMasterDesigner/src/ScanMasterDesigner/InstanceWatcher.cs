/*
 * Keeps the application to one running copy per machine using a named mutex, a named auto-reset
 * event and an IPC remoting service. EnsureSignleInstance runs its startup check while holding the
 * mutex. The first copy creates the event, registers CheckInstanceEvent as a thread-pool wait on
 * it and hosts an InstanceProxy singleton. A later copy sends its command line to that proxy,
 * signals the event, raises the existing window and exits. The callback builds its arguments from
 * InstanceProxy's static fields, and BringToFront activates the main window and opens the passed
 * files.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Security;
using ScanMasterDesigner.Framework;
using System.Security.Permissions;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Framework;
using Ixtador.Framework.Native;

using ScanMasterDesigner.View;


namespace ScanMasterDesigner
{
    internal static class InstanceWatcher
    {
        /// <summary>
        /// Win32 imports used to find the running copy's top-level window by its title and restore
        /// it.
        /// </summary>
        [DllImport("user32", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32")]
        internal static extern IntPtr SetForegroundWindow(IntPtr hwnd);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32")]
        internal static extern bool IsIconic(IntPtr hWnd);

        /// <summary>
        /// Returns true when this process becomes the first instance. Otherwise it hands its
        /// arguments to the first instance and ends the process. The event check and creation below
        /// run while this copy owns the mutex, and the mutex is released near the end.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        public static bool EnsureSignleInstance(EventHandler<InstanceCallbackEventArgs> instanceCallback, string[] args)
        {
            Mutex mutex = null;
            EventWaitHandle processEvent = null;
            string instanceEventName = null;
            bool isfirstInstance = false;

            try
            {
                try
                {
                    // WaitOne with no timeout blocks until this process owns the mutex; a false
                    // result makes the method return false at once.
                    mutex = Mutex.OpenExisting(Constants.GLOBAL_MUTEX_NAME);
                    isfirstInstance = mutex.WaitOne() == false;
                    if (isfirstInstance)
                    {
                        return false;
                    }
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex means an earlier holder ended without releasing it. A new
                    // handle to the same name is taken with initial ownership requested, and that
                    // handle is the one released at the end.
                    mutex = new Mutex(true, Constants.GLOBAL_MUTEX_NAME);
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    // No copy had created the mutex yet. It is created already owned, so this copy
                    // holds it until the release below. If another copy created it in the meantime,
                    // this copy waits for it like any later copy.
                    bool createdNew;
                    mutex = new Mutex(true, Constants.GLOBAL_MUTEX_NAME, out createdNew);
                    if (!createdNew)
                    {
                        try
                        {
                            mutex.WaitOne();
                        }
                        catch (AbandonedMutexException)
                        {
                        }
                    }
                }

                foreach (var parameter in args)
                {
                    var v = parameter.StartsWith(Constants.DEVICE, StringComparison.OrdinalIgnoreCase);
                    if (v)
                    {
                        // Text after the prefix is parsed as a process id, so the prefix followed
                        // by "1234" gives 1234. A non-numeric tail throws here, outside the inner
                        // try, and reaches the outer catch, which logs and rethrows.
                        var prevProcessId = int.Parse(parameter.Substring(Constants.DEVICE.Length, parameter.Length - Constants.DEVICE.Length), CultureInfo.InvariantCulture);

                        try
                        {
                            // Waits at most 200 ms for that process to exit. An id that no longer
                            // runs makes GetProcessById throw an ArgumentException, which the
                            // SystemException catch swallows.
                            var processById = Process.GetProcessById(prevProcessId);
                            var b = processById.WaitForExit(200);
                        }
                        catch (SystemException)
                        {
                        }
                    }
                }

                processEvent = null;

                instanceEventName = string.Format(CultureInfo.InvariantCulture, Constants.INSTANCE_NAME, Environment.MachineName, Constants.INSTANCE_EVENT_NAME);

                // These static fields carry this copy's state for the remoting call and the
                // callback. CommandLineArgs comes from Environment, so its first element is the
                // program path, not args.
                InstanceProxy.IsFirstInstance = false;
                InstanceProxy.CommandLineArgs = Environment.GetCommandLineArgs();
                try
                {
                    processEvent = EventWaitHandle.OpenExisting(instanceEventName);
                }
                catch (WaitHandleCannotBeOpenedException)
                {
                    InstanceProxy.IsFirstInstance = true;
                }

                if (InstanceProxy.IsFirstInstance)
                {
                    // The event starts signaled, so the wait fires once right away. Because
                    // executeOnlyOnce is false, it fires again at every later Set from another
                    // copy. With the -1 timeout, CheckInstanceEvent never gets timedOut as true.
                    processEvent = new EventWaitHandle(true, EventResetMode.AutoReset, instanceEventName);
                    var eventHandler2 = ThreadPool.RegisterWaitForSingleObject(processEvent, CheckInstanceEvent, instanceCallback, -1, false);
                    processEvent.Close();
                    CreateInstanceProxy(Constants.INSTANCE_EVENT_NAME);
                }
                else
                {
                    // The arguments go to the first copy's proxy before the event is set, so the
                    // callback the event triggers runs after that call.
                    ActiveOwnerInstance(Constants.INSTANCE_EVENT_NAME);

                    if (processEvent != null)
                    {
                        var b = processEvent.Set();
                    }

                    InstanceBringToFront(Constants.APPLICATION_NAME);
                    // The process ends here while it still holds the mutex, so the release below
                    // is skipped and the mutex is left abandoned. The next copy to start then
                    // takes the AbandonedMutexException branch above.
                    Environment.Exit(0);
                }

                mutex.ReleaseMutex();

                // Reached only on the first-instance path, since the other path exits the process,
                // so this returns true.
                return InstanceProxy.IsFirstInstance;
            }
            catch (Exception ex)
            {
                ExceptionLogging.TraceExceptionAndSave(ex, instanceCallback, args, mutex, processEvent, instanceEventName, isfirstInstance);
                throw;
            }
        }

        /// <summary>
        /// Acts only on a window whose title matches exactly; if none is found, nothing happens. 9
        /// is SW_RESTORE, so a minimized window is restored after being made the foreground window.
        /// </summary>
        private static void InstanceBringToFront(string title)
        {
            IntPtr windownHwnd = IntPtr.Zero;
            bool minimized = false;

            try
            {
                windownHwnd = FindWindow(null, title);
                if (windownHwnd != IntPtr.Zero)
                {
                    SetForegroundWindow(windownHwnd);
                    minimized = IsIconic(windownHwnd);
                    if (minimized)
                    {
                        var d = ShowWindow(windownHwnd, 9);
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.TraceExceptionAndSave(ex, title, windownHwnd, minimized);
                throw;
            }
        }

        /// <summary>
        /// Queues activation of the main window and polls until IsLoggedOff is false. It then waits
        /// until no window of this process passes the style test below, and only then queues the
        /// opening of the files in args. All waiting sleeps the calling thread, so running this on
        /// the UI thread would block that thread.
        /// </summary>
        public static void BringToFront(InstanceCallbackEventArgs args, MainWindow window, MainframeApplication mainViewModel)
        {
            var completed = false;
            IEnumerable<IntPtr> windowHandles = null;
            IEnumerator<IntPtr> enumerator = null;
            IntPtr hwnd = IntPtr.Zero;
            uint threadId = 0;
            uint processId = 0;
            bool found = false;
            bool isMainInstance;
            bool flag;
            bool flag2;
            bool flag3;

            try
            {
                DispatcherHelper.BeginInvokeOnMain(new Action(delegate
                {
                    try
                    {
                        var isBroughtTpFront = window.Activate();
                    }
                    catch (Exception exception)
                    {
                        ExceptionLogging.TraceExceptionAndSave(exception);
                        throw;
                    }
                }));
                
                // Polls every 50 ms with no time limit.
                while (!completed)
                {
                    if (mainViewModel.UserAccountManager.IsLoggedOff == false)
                    {
                        completed = true;
                    }
                    Thread.Sleep(50);
                }

                found = true;
                // Each pass stops at the first window that belongs to this process and passes the
                // style test; a match means sleep 100 ms and scan again. A pass with no match
                // queues OpenCommandLineArgFiles, sleeps once more and ends the loop. For example,
                // a match on pass one and none on pass two gives exactly one queued call.
                while (found)
                {
                    found = false;
                    windowHandles = WindowHelper.GetChildWindows(IntPtr.Zero);
                    enumerator = windowHandles.GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            hwnd = enumerator.Current;
                            // A zero thread id means the handle could not be resolved, so that
                            // window is skipped.
                            threadId = User32NativeMethods.GetWindowThreadProcessId(hwnd, out processId);
                            flag = threadId >= 1;
                            if (flag)
                            {
                                isMainInstance = Process.GetCurrentProcess().Id == processId;
                                if (isMainInstance)
                                {
                                    // -16 is GWL_STYLE; the window counts when its style bits
                                    // under Constants.LSP equal Constants.PART.
                                    flag2 = ((long)User32NativeMethods.GetWindowLong(hwnd, -16) & Constants.LSP) == Constants.PART;
                                    flag3 = flag2;
                                    if (flag3)
                                    {
                                        found = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Disposing in finally releases the enumerator on the break as well as at
                        // the normal end.
                        if (enumerator != null) enumerator.Dispose();
                    }

                    if (found == false)
                    {
                        DispatcherHelper.BeginInvokeOnMain(new Action(delegate
                        {
                            try
                            {
                                mainViewModel.ProjectEditorManager.OpenCommandLineArgFiles(args.CommandLineArgs);
                            }
                            catch (Exception exception)
                            {
                                ExceptionLogging.TraceExceptionAndSave(exception);
                                throw;
                            }
                        }));
                    }
                    Thread.Sleep(100);
                }
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, args, window, mainViewModel, completed, found, windowHandles, enumerator, hwnd, threadId, processId);
                throw;
            }
        }

        /// <summary>
        /// Activator.GetObject only builds a proxy, and SetCommandLineArgs is the actual remote
        /// call. For it to arrive, the URL from Constants.CURRENT_SYSTEM_NAME must name the port
        /// and URI that CreateInstanceProxy registers. Remoting and security exceptions are
        /// swallowed, and startup goes on to set the event.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.RemotingConfiguration)]
        private static void ActiveOwnerInstance(string instance)
        {
            IpcClientChannel serverChannel = null;
            InstanceProxy instProxy = null;

            bool flag = false;

            try
            {
                try
                {
                    serverChannel = new IpcClientChannel();
                    ChannelServices.RegisterChannel(serverChannel, true);
                    instProxy = Activator.GetObject(typeof(InstanceProxy), string.Format(CultureInfo.InvariantCulture, Constants.CURRENT_SYSTEM_NAME, Environment.MachineName, instance)) as InstanceProxy;

                    flag = instProxy != null;
                    if (flag)
                    {
                        instProxy.SetCommandLineArgs(InstanceProxy.IsFirstInstance, InstanceProxy.CommandLineArgs);
                    }

                    ChannelServices.UnregisterChannel(serverChannel);
                }
                catch (RemotingException)
                {
                }
                catch (SecurityException)
                {
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.TraceExceptionAndSave(ex, instance, serverChannel, instProxy, flag);
                throw;
            }
        }

        /// <summary>
        /// Opens an IPC server channel named after the machine name followed by instance. It
        /// registers InstanceProxy under the URI instance as a Singleton, so every client call
        /// reaches one shared object. Remoting and security failures are swallowed, leaving the
        /// first copy running without the service.
        /// </summary>
        [HostProtection(SecurityAction.LinkDemand, SharedState = true, Synchronization = true, ExternalProcessMgmt = true, SelfAffectingProcessMgmt = true), PermissionSet(SecurityAction.LinkDemand, Name="FullTrust"), PermissionSet(SecurityAction.InheritanceDemand, Name="FullTrust")]
        private static void CreateInstanceProxy(string instance)
        {
            IpcServerChannel serverChannel = null;
            Process currProcess = null;

            try
            {
                try
                {
                    serverChannel = new IpcServerChannel(Environment.MachineName + instance);
                    ChannelServices.RegisterChannel(serverChannel, false);
                    RemotingConfiguration.RegisterWellKnownServiceType(typeof(InstanceProxy), instance, WellKnownObjectMode.Singleton);

                    currProcess = Process.GetCurrentProcess();
                    currProcess.Exited += delegate(object sender, EventArgs e)
                    {
                        try
                        {
                            ChannelServices.UnregisterChannel(serverChannel);
                        }
                        catch (Exception exception)
                        {
                            ExceptionLogging.TraceExceptionAndSave(exception, sender, e);
                            throw;
                        }
                    };
                }
                catch (RemotingException)
                {
                }
                catch (SecurityException)
                {
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.TraceExceptionAndSave(ex, instance, serverChannel, currProcess);
                throw;
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so the handler must marshal any UI work itself. The event
        /// arguments are read from InstanceProxy's static fields at that moment, and the handler
        /// itself is passed as sender. A state that is not such a handler is ignored.
        /// </summary>
        private static void CheckInstanceEvent(object state, bool timedOut)
        {
            EventHandler<InstanceCallbackEventArgs> callback = null;
            bool isMissing = false;

            try
            {
                callback = state as EventHandler<InstanceCallbackEventArgs>;
                isMissing = callback == null;
                if (!isMissing)
                {
                    callback.Invoke(state, new InstanceCallbackEventArgs(InstanceProxy.IsFirstInstance, InstanceProxy.CommandLineArgs));
                }
            }
            catch (Exception ex)
            {
                ExceptionLogging.TraceExceptionAndSave(ex, state, timedOut, callback, isMissing);
                throw;
            }
        }
    }
}
