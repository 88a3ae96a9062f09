using System;

namespace A
{
    /// <summary>
    /// The payload of a SecondNotificationHandler notification.
    /// </summary>
    internal class CBL : EventArgs
    {
    }
}
