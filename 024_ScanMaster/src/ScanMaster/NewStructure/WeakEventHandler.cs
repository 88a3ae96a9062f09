namespace ScanMaster.NewStructure
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// Holds an event's handlers without keeping their targets alive: a handler whose target has
    /// been collected is dropped. Backs the 2D project type preference's change event.
    /// </summary>
    public class WeakEventHandler<TEventArgs> where TEventArgs : EventArgs
    {
        private readonly List<KeyValuePair<WeakReference, MethodInfo>> handlers = new List<KeyValuePair<WeakReference, MethodInfo>>();

        public void AddHandler(EventHandler<TEventArgs> handler)
        {
            if (handler != null)
            {
                handlers.Add(new KeyValuePair<WeakReference, MethodInfo>(handler.Target == null ? null : new WeakReference(handler.Target), handler.Method));
            }
        }

        public void RemoveHandler(EventHandler<TEventArgs> handler)
        {
            if (handler != null)
            {
                handlers.RemoveAll(pair => pair.Value == handler.Method && (pair.Key == null ? handler.Target == null : pair.Key.Target == handler.Target));
            }
        }

        public void Invoke(object sender, TEventArgs e)
        {
            handlers.RemoveAll(pair => pair.Key != null && !pair.Key.IsAlive);
            foreach (KeyValuePair<WeakReference, MethodInfo> pair in handlers.ToArray())
            {
                object target = pair.Key == null ? null : pair.Key.Target;
                if (pair.Key == null || target != null)
                {
                    pair.Value.Invoke(target, new object[] { sender, e });
                }
            }
        }
    }
}
