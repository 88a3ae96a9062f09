using System;
using System.Collections.Generic;
using System.Reflection;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// An event's subscriber list that holds each handler's target weakly, so a long-lived
    /// publisher (a project type's preferences) does not keep its subscribers alive; 024's
    /// TwoDProjectTypePreference uses AddHandler, RemoveHandler and Invoke.
    /// </summary>
    public sealed class WeakEventHandler<TEventArgs> where TEventArgs : EventArgs
    {
        private readonly List<Entry> entries = new List<Entry>();

        public void AddHandler(EventHandler<TEventArgs> handler)
        {
            if (handler == null)
            {
                return;
            }
            lock (this.entries)
            {
                foreach (Delegate single in handler.GetInvocationList())
                {
                    this.entries.Add(new Entry(single));
                }
            }
        }

        public void RemoveHandler(EventHandler<TEventArgs> handler)
        {
            if (handler == null)
            {
                return;
            }
            lock (this.entries)
            {
                foreach (Delegate single in handler.GetInvocationList())
                {
                    // The last matching subscription goes, as removing from a plain event does.
                    int index = this.entries.FindLastIndex(entry => entry.Matches(single));
                    if (index >= 0)
                    {
                        this.entries.RemoveAt(index);
                    }
                }
            }
        }

        /// <summary>
        /// Calls every handler whose target is still alive, in subscription order; handlers whose
        /// target was collected are dropped.
        /// </summary>
        public void Invoke(object sender, TEventArgs e)
        {
            List<Entry> alive;
            lock (this.entries)
            {
                this.entries.RemoveAll(entry => !entry.IsAlive);
                alive = new List<Entry>(this.entries);
            }
            foreach (Entry entry in alive)
            {
                entry.Invoke(sender, e);
            }
        }

        private sealed class Entry
        {
            private readonly WeakReference target;
            private readonly MethodInfo method;

            public Entry(Delegate handler)
            {
                // A static handler has no target; it stays subscribed until removed.
                this.target = handler.Target == null ? null : new WeakReference(handler.Target);
                this.method = handler.Method;
            }

            public bool IsAlive => this.target == null || this.target.IsAlive;

            public bool Matches(Delegate handler)
            {
                object currentTarget = this.target == null ? null : this.target.Target;
                return this.method == handler.Method && ReferenceEquals(currentTarget, handler.Target);
            }

            public void Invoke(object sender, TEventArgs e)
            {
                object currentTarget = this.target == null ? null : this.target.Target;
                if (this.target != null && currentTarget == null)
                {
                    return;
                }
                this.method.Invoke(currentTarget, new object[] { sender, e });
            }
        }
    }
}
