/*
 * Contract for converted shapes that append scanner shapes to a caller's collection.
 */
using System.Collections.Generic;
using WelveVex.ScanDevice;

namespace WinMarkProConverter
{
    public interface IShape
    {
        void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase);
    }
}
