/*
 * Exposes a master snapping switch plus the enabled object snap flags and the general snap types.
 */
namespace Ixtador.Forms.Cad.Snap
{
    public interface ICanvasSnap
    {
        // Snap
        bool SnappingEnabled { get; set; }

        ObjectSnappingTypes ObjectSnappingTypesEnabled { get; set; }

        SnapTypes SnappingTypesEnabled { get; set; }
    }
}
