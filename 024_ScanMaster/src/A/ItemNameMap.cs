using System.Collections.Generic;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;

namespace A
{
	/// <summary>
	/// Holds a per-project name for each MarkingModeKey key; duplicate keys are rejected by the dictionary.
	/// </summary>
	internal class ItemNameMap
	{
		private Dictionary<MarkingModeKey, string> names;

		internal Dictionary<MarkingModeKey, string> Names
		{
			get
			{
				try
				{
					// Returns the live dictionary, so callers' edits change this map directly.
					return names;
				}
				catch (System.Exception ex)
				{
					QPK.A(ex, this);
					throw;
				}
			}
		}

		public ItemNameMap()
		{
			names = new Dictionary<MarkingModeKey, string>();
		}
	}
}
