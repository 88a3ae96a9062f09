/*
 * View model for a find bar over an output window: it keeps the search text and the MatchCase and
 * ExactMatch options in the base class's property store, and turns the close, find-next and
 * find-previous commands into the CloseButtonPressed and SearchButtonPressed events. Setting
 * TextToFind recomputes CanEnableFindButton, so the button state follows every text change. A
 * search event carries a list of text, direction, MatchCase and ExactMatch in that order, and is
 * raised only when the text has non-whitespace content. Every member catches exceptions, hands
 * them with its locals to HEL, and rethrows with throw; so the original stack trace is kept.
 */
using System;
using System.Collections.Generic;

using A;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework.Scanning
{
    public class OutputWindowFindTextVM : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Backing field for Enabled; unlike the other state properties it lives in a plain field
        /// rather than the property store.
        /// </summary>
        private bool enabled;

        /// <summary>
        /// Delegate list behind CloseButtonPressed; it is null while nobody is subscribed.
        /// </summary>
        private EventHandler closeButtonPressed;

        /// <summary>
        /// Delegate list behind SearchButtonPressed; null while nobody is subscribed.
        /// </summary>
        private EventHandler<OutputWindowFindTextEventArgs> searchButtonPressed;

        /// <summary>
        /// Overwritten by UpdateCanEnableFindButton each time TextToFind is set, so a value set
        /// directly lasts only until the next text change.
        /// </summary>
        public bool CanEnableFindButton
        {
            get
            {
                try
                {
                    return GetFromStore(() => CanEnableFindButton);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => CanEnableFindButton, value);
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool Enabled
		{
			set
			{
				try
				{
					enabled = value;
				}
				catch (Exception ex)
				{
					HEL.D(ex, this, value);
					throw;
				}
			}
			get
			{
				try
				{
					return enabled;
				}
				catch (Exception ex)
				{
					HEL.A(ex, this);
					throw;
				}
			}
		}

		public bool MatchCase
        {
            get
            {
                try
                {
                    return GetFromStore(() => MatchCase);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => MatchCase, value);
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool ExactMatch
        {
            get
            {
                try
                {
                    return GetFromStore(() => ExactMatch);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => ExactMatch, value);
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string Visibility
        {
            get
            {
                try
                {
                    return GetFromStore(() => Visibility);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => Visibility, value);
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        public bool ControlerVisibility
        {
            get
            {
                try
                {
                    return GetFromStore(() => ControlerVisibility);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => ControlerVisibility, value);
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        public string TextToFind
        {
            get
            {
                try
                {
                    return GetFromStore(() => TextToFind);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => TextToFind, value);
                    // The text is stored first so that UpdateCanEnableFindButton, which reads
                    // TextToFind through the getter, sees the new value.
                    UpdateCanEnableFindButton();
                }
                catch (Exception ex)
                {
                    HEL.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Each read creates a new DelegateCommand, so separate bindings get separate instances
        /// that all run OnClose.
        /// </summary>
        public DelegateCommand CloseCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnClose);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Subscription is lock-free: the current delegate is read, a combined delegate is built,
        /// and CompareExchange stores it only if the field still holds what was read; if another
        /// thread changed it meanwhile, the loop retries with that newer value so no subscription
        /// is lost.
        /// </summary>
        public event EventHandler CloseButtonPressed
		{
			add
			{
				EventHandler eventHandler = default(EventHandler);
				EventHandler eventHandler2 = default(EventHandler);
				EventHandler value2 = default(EventHandler);
				try
				{
					eventHandler = closeButtonPressed;
					do
					{
						eventHandler2 = eventHandler;
						value2 = (EventHandler)global::System.Delegate.Combine(eventHandler2, value);
						// The loop ends when CompareExchange returns the same delegate that was
						// read, which means the swap took effect.
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref closeButtonPressed, value2, eventHandler2);
					}
					while ((object)eventHandler != eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
			remove
			{
				EventHandler eventHandler = default(EventHandler);
				EventHandler eventHandler2 = default(EventHandler);
				EventHandler value2 = default(EventHandler);
				try
				{
					eventHandler = closeButtonPressed;
					do
					{
						eventHandler2 = eventHandler;
						// Delegate.Remove returns the list unchanged when the handler is not in
						// it, and null when the last handler is removed, which is why the raise
						// methods check for null.
						value2 = (EventHandler)global::System.Delegate.Remove(eventHandler2, value);
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref closeButtonPressed, value2, eventHandler2);
					}
					while ((object)eventHandler != eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
		}

		/// <summary>
		/// Same compare-and-swap pattern as CloseButtonPressed, applied to the search handler list.
		/// </summary>
		public event EventHandler<OutputWindowFindTextEventArgs> SearchButtonPressed
		{
			add
			{
				EventHandler<OutputWindowFindTextEventArgs> eventHandler = default(EventHandler<OutputWindowFindTextEventArgs>);
				EventHandler<OutputWindowFindTextEventArgs> eventHandler2 = default(EventHandler<OutputWindowFindTextEventArgs>);
				EventHandler<OutputWindowFindTextEventArgs> value2 = default(EventHandler<OutputWindowFindTextEventArgs>);
				try
				{
					eventHandler = searchButtonPressed;
					do
					{
						eventHandler2 = eventHandler;
						value2 = (EventHandler<OutputWindowFindTextEventArgs>)global::System.Delegate.Combine(eventHandler2, value);
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref searchButtonPressed, value2, eventHandler2);
					}
					while ((object)eventHandler != eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
			remove
			{
				EventHandler<OutputWindowFindTextEventArgs> eventHandler = default(EventHandler<OutputWindowFindTextEventArgs>);
				EventHandler<OutputWindowFindTextEventArgs> eventHandler2 = default(EventHandler<OutputWindowFindTextEventArgs>);
				EventHandler<OutputWindowFindTextEventArgs> value2 = default(EventHandler<OutputWindowFindTextEventArgs>);
				try
				{
					eventHandler = searchButtonPressed;
					do
					{
						eventHandler2 = eventHandler;
						value2 = (EventHandler<OutputWindowFindTextEventArgs>)global::System.Delegate.Remove(eventHandler2, value);
						eventHandler = global::System.Threading.Interlocked.CompareExchange(ref searchButtonPressed, value2, eventHandler2);
					}
					while ((object)eventHandler != eventHandler2);
				}
				catch (Exception ex)
				{
					HEL.C(ex, this, value, eventHandler, eventHandler2, value2);
					throw;
				}
			}
		}

		/// <summary>
		/// A new command per read; it differs from FindPreviousCommand only in the direction flag
		/// that its handler passes on.
		/// </summary>
		public DelegateCommand FindNextCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnFindNext);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
        }

        public DelegateCommand FindPreviousCommand
        {
            get
            {
                try
                {
                    return new DelegateCommand(OnFindPrevious);
                }
                catch (Exception ex)
                {
                    HEL.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Setting TextToFind already runs UpdateCanEnableFindButton; the assignment after it then
        /// decides the starting value of CanEnableFindButton.
        /// </summary>
        public OutputWindowFindTextVM()
        {
            TextToFind = string.Empty;
            CanEnableFindButton = IDL.A(13288) != 0;
        }

        private void RaiseCloseButtonPressed()
        {
            try
            {
                // A null field means no subscribers, so the event is skipped instead of invoking a
                // null delegate.
                if (closeButtonPressed != null)
                {
                    closeButtonPressed(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }

        private void UpdateCanEnableFindButton()
        {
            try
            {
                // The button state depends only on the text length; whitespace is not trimmed here
                // as it is in RaiseSearchButtonPressed. The two branches store the IDL.A(13272)
                // and IDL.A(13276) results.
                if (TextToFind.Length > IDL.A(13268))
                {
                    CanEnableFindButton = IDL.A(13272) != 0;
                }
                else
                {
                    CanEnableFindButton = IDL.A(13276) != 0;
                }
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }

        private void RaiseSearchButtonPressed(bool forward)
        {
            string text = default(string);
            List<object> list = default(List<object>);
            try
            {
                // The text is read once into a local so the checks and the event arguments use the
                // same value.
                text = TextToFind;
                // Both the empty case and whitespace-only text are skipped: for example "   "
                // trims to an empty string, so no list is built and no event is raised.
                if (text != string.Empty && text.Trim() != string.Empty)
                {
                    // Handlers read the arguments by position, so this order (text, direction,
                    // MatchCase, ExactMatch) must stay in step with whatever consumes
                    // OutputWindowFindTextEventArgs. The options are read at the moment of the
                    // press.
                    list = new List<object>();
                    list.Add(text);
                    list.Add(forward);
                    list.Add(MatchCase);
                    list.Add(ExactMatch);
                    // Without subscribers the list is built but nothing is raised.
                    if (searchButtonPressed != null)
                    {
                        searchButtonPressed(this, new OutputWindowFindTextEventArgs(list));
                    }
                }
            }
            catch (Exception ex)
            {
                HEL.E(ex, this, forward, text, list);
                throw;
            }
        }

        private void OnClose()
        {
            try
            {
                // The close command only forwards to the event; closing the window is left to the
                // subscribers.
                RaiseCloseButtonPressed();
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }

        private void OnFindNext()
        {
            try
            {
                // The direction flag comes from IDL.A(13280); it is the only difference between
                // this handler and OnFindPrevious.
                RaiseSearchButtonPressed(IDL.A(13280) != 0);
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }

        private void OnFindPrevious()
        {
            try
            {
                // The direction flag comes from IDL.A(13284); the text and options are gathered
                // the same way as for OnFindNext.
                RaiseSearchButtonPressed(IDL.A(13284) != 0);
            }
            catch (Exception ex)
            {
                HEL.A(ex, this);
                throw;
            }
        }
    }
}
