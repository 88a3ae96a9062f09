using System;

namespace A
{
    /// <summary>
    /// The payload of a ThirdNotificationHandler notification.
    /// </summary>
    internal class YAL : EventArgs
    {
    }
}
