/*
 * Exposes surface marking script lines as a list, with a reload call.
 */
namespace A
{
    using System.Collections.Generic;
    using ScanMaster.Data.Image3D.SurfaceMarking;

    

    

    

    

    internal interface ISurfaceMarkingItemSource
    {
        IList<ScriptLine> Items { get; }

        void ReloadItems();
    }
}
