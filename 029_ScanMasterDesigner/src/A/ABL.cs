using System;

namespace A
{
    /// <summary>
    /// The payload of a FirstNotificationHandler notification.
    /// </summary>
    internal class ABL : EventArgs
    {
    }
}
