namespace ScanMasterDesigner.Framework.Native;

/// <summary>
/// Compaction level of a compound file.
/// </summary>
public enum ECompactionLev
{
	/// <summary>Compact the data only.</summary>
	CompactData = 0,

	/// <summary>Compact the data and the path.</summary>
	CompactDataAndPath = 1
}
