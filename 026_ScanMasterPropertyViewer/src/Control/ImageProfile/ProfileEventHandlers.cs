/*
 * Declares four event handler delegates for the image profile controls, each taking a sender and
 * its own argument type.
 */
namespace ScanMaster.PropertyViewer.Control.ImageProfile
{
    internal delegate void ProfileDataEventHandler(object sender, LWK e);

    internal delegate void ProfilePointEventHandler(object sender, NWK e);

    internal delegate void ProfileValueEventHandler(object sender, PWK e);

    internal delegate void ProfileStateEventHandler(object sender, RWK e);
}
