using System;

namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Raises the sequence editor's events.
    /// </summary>
    public static class EventHandlerExtensions
    {
        /// <summary>
        /// Calls the handlers when any are attached.
        /// </summary>
        public static void Raise(this EventHandler handler, object sender, EventArgs e)
        {
            if (handler != null)
            {
                handler(sender, e);
            }
        }
    }
}
