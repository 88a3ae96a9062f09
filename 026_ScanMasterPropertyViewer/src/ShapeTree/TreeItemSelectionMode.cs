/*
 * Ways items get selected: single, random, continuous, or continuous plus random.
 */
namespace ScanMaster.PropertyViewer.ShapeTree
{
    public enum TreeItemSelectionMode
    {
        Single,
        Random,
        Continuous,
        ContinuousPlusRandom
    }
}
