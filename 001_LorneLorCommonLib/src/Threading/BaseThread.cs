/*
 * Runs a repeating work loop on a thread-pool thread, with virtual hooks that subclasses override
 * to initialize, do one unit of work, terminate and react to interruption. StartThread queues the
 * loop and blocks on mainNotifyEvent until initialization has succeeded or failed, then reports
 * whether the loop is running. Each pass waits on childNotifyEvent with a timeout and calls
 * ExecuteWorkThread when the wait times out. StopThread calls the interrupt hook, signals
 * childNotifyEvent and blocks until the loop sets mainNotifyEvent after termination.
 */
using System;
using System.Threading;

using LorneLor.CommonLib.General;

namespace LorneLor.CommonLib.Threading
{
	public class BaseThread
	{
		/// <summary>
		/// Milliseconds each pass waits for a stop signal; with 2000, ExecuteWorkThread runs about
		/// every two seconds.
		/// </summary>
		private int m_iChildTerminateWait = 2000;
		/// <summary>
		/// Used for both the start and the stop handshake; it is reset before each so WaitOne
		/// blocks until the worker sets it.
		/// </summary>
		private ManualResetEvent	mainNotifyEvent = new ManualResetEvent(false);
		/// <summary>
		/// Auto-reset, so one Set wakes a single wait and then clears itself.
		/// </summary>
		private AutoResetEvent		childNotifyEvent = new AutoResetEvent(false);

		private bool m_bIsThreadRunning;
		private bool	m_bClientMsgArrived;
		private bool	m_bShutdown;

		public bool IsThreadRunning
		{
			get {return m_bIsThreadRunning;}
			set {m_bIsThreadRunning = value;}
		}

		public bool ClientMsgArrived
		{
			get {return m_bClientMsgArrived;}
			set {m_bClientMsgArrived = value;}
		}
		protected int ChildTerminateWait
		{
			get {return m_iChildTerminateWait;}
			set {m_iChildTerminateWait = value;}
		}

		public bool StartThread()
		{
			bool l_bState = false;

			try
			{
				l_bState = IsThreadRunning;

				// Already running, so no second loop is queued.
				if (l_bState)
					return true;

				mainNotifyEvent.Reset();
				Logging.Instance.Log(3 , this.ToString() + ".BaseThread.StartThread() - mainNotifyEvent reset.\n");

				if (ThreadPool.QueueUserWorkItem(new WaitCallback(WorkThread)))
				{
					// If InitializeWorkThread never returns, the caller waits here indefinitely.
					mainNotifyEvent.WaitOne();
					Logging.Instance.Log(3 , this.ToString() + ".BaseThread.StartThread() - mainNotifyEvent detected.\n");
				}
				else
				{
					return false;
				}

				// Read again after the handshake; false here means InitializeWorkThread returned
				// false.
				l_bState = IsThreadRunning;
			}
				
			catch (Exception e)
			{
				Logging.Instance.Log(0 , this.ToString() + ".BaseThread.StartThread() - An Exception was detected - ");
				Logging.Instance.Log(0 , e.ToString()+ "\n");
			}

			return l_bState;
		}

		public bool Shutdown
		{
			get{return m_bShutdown;}
			set{m_bShutdown = value;}
		}

		public bool StopThread()
		{
			try
			{

				// Shares the lock with the worker's final block, so the running check and the
				// reset cannot interleave with the worker clearing IsThreadRunning.
				lock (this)
				{
					if (!IsThreadRunning)
						return true;

					mainNotifyEvent.Reset();
				}
				Logging.Instance.Log(3 , this.ToString() + ".BaseThread.StopThread() - mainNotifyEvent reset.\n");

				// Passing true lets a subclass break a blocking ExecuteWorkThread so the loop can
				// reach its next wait.
				InterruptWorkThread(true);
			
				childNotifyEvent.Set();
				mainNotifyEvent.WaitOne();
				Logging.Instance.Log(3 , this.ToString() + ".BaseThread.StopThread() - mainNotifyEvent detected.\n");
			}

			catch (Exception e)
			{
				Logging.Instance.Log(0 , this.ToString() + ".BaseThread.StopThread() - An Exception was detected - ");
				Logging.Instance.Log(0 , e.ToString()+ "\n");
			}

			// Returns true even when an exception was logged.
			return true;
		}
		public bool InterruptThread()
		{
			InterruptWorkThread(false);
			return true;
		}
		protected virtual bool InitializeWorkThread()
		{
			return true;
		}
		protected virtual bool ExecuteWorkThread()
		{
			return true;
		}
		protected virtual bool TerminateWorkThread()
		{
			return true;
		}

		protected virtual void InterruptWorkThread(bool pbAbort)
		{
		}
		private void WorkThread(Object stateInfo)
		{
			// Set before initialization so a concurrent StartThread sees the loop as running.
			IsThreadRunning = true;

			// initialize
			if (!InitializeWorkThread())
			{
				IsThreadRunning = false;
				if (!mainNotifyEvent.SafeWaitHandle.IsInvalid)
				{
				mainNotifyEvent.Set();
				Logging.Instance.Log(3, this.ToString() + ".BaseThread.StartThread() - mainNotifyEvent sent.\n");
				}
				return;
			}

			if (!mainNotifyEvent.SafeWaitHandle.IsInvalid)
			{
			mainNotifyEvent.Set();
			Logging.Instance.Log(3 , this.ToString() + ".BaseThread.StartThread() - mainNotifyEvent sent.\n");
			}

			//parent does not initialize it's Shutdown to false, or if it
			//failed, it was not set to true
			Logging.Instance.Log(3 , this.ToString() + ".BaseThread.StopThread() - Shutdown = false.\n");
			Shutdown = false;


			try
			{

				// **********BEGIN WORKING THREAD LOOP***********
				while (!Shutdown)
				{
					// WaitOne returns true when signalled by StopThread and false on timeout, so
					// only a timeout leads to work.
					Shutdown = childNotifyEvent.WaitOne(ChildTerminateWait, false);	

					if (!Shutdown)			
						Shutdown = !ExecuteWorkThread();

					
					if (Shutdown)
						Logging.Instance.Log(3 , this.ToString() + ".BaseThread.WorkThread() - shutdown.\n");

				} // **********END WORKING THREAD LOOP***********

				Logging.Instance.Log(3 , this.ToString() + ".BaseThread.WorkThread() - Connection shutdown begin.\n");
				// Reached only when the loop ends without an exception; an exception skips
				// termination.
				TerminateWorkThread();
				Logging.Instance.Log(3 , this.ToString() + ".BaseThread.WorkThread() - Terminate worker thread called.\n");
			}

			catch (Exception e)
			{
				Logging.Instance.Log(0 , this.ToString() + ".BaseThread.WorkThread() - Exception occurred - ");
				Logging.Instance.Log(0 , e.ToString()+ "\n");
			}

			lock (this)
			{
				try
				{

					Logging.Instance.Log(3 , this.ToString() + ".BaseThread.WorkThread() - Begin signal to parent.\n");
					if (!mainNotifyEvent.SafeWaitHandle.IsInvalid)
					{
					// Releases StopThread, which is blocked on this event.
					mainNotifyEvent.Set();
					Logging.Instance.Log(3 , this.ToString() + ".BaseThread.WorkThread() - mainNotifyEvent sent.\n");
					}

					IsThreadRunning = false;
					Logging.Instance.Log(3 , this.ToString() + ".BaseThread.WorkThread() - IsThreadRunning set to false.\n");

					Logging.Instance.Log(3 , this.ToString() + ".BaseThread.WorkThread() - Connection shutdown end.\n");
				}

				catch (Exception e)
				{
					Logging.Instance.Log(0 , this.ToString() + ".BaseThread.WorkThread() - Exception thrown.\n");
					Logging.Instance.Log(0 , e.ToString()+ "\n");
					IsThreadRunning = false;
				}
			}

		}
	}
}
