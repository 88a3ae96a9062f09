namespace ScanMaster.ViewModel.WinMarkProConverter
{
    using System.Collections.Generic;
    using WelveVex.ScanDevice;

    /// <summary>
    /// Shape names the entity, and the Add method appends the resulting scan shapes to the
    /// collection it is given.
    /// </summary>
    public interface IShape
    {
        string Shape { get; }
        void AddShapeFromExtentionDLL(ICollection<ScanShape> iShapeBase);
    }
}
