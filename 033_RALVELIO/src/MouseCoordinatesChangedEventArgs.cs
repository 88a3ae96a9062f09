using System;
using System.Collections.ObjectModel;

namespace RALVELIO
{
    /// <summary>
    /// The model coordinates under the mouse, in x, y, z order.
    /// </summary>
    public class MouseCoordinatesChangedEventArgs : EventArgs
    {
        public MouseCoordinatesChangedEventArgs(Collection<double> coordinates)
        {
            this.Coordinates = coordinates;
        }

        public Collection<double> Coordinates { get; private set; }
    }
}
