using System;
using System.Collections.Generic;

namespace A
{
	internal class NameMap
	{
		private Dictionary<MUJ, string> ht;

		internal Dictionary<MUJ, string> Map
		{
			get
			{
				// Any exception is reported through XMK.A with this map, then rethrown unchanged.
				try
				{
					return ht;
				}
				catch (Exception ex)
				{
					XMK.A(ex, this);
					throw;
				}
			}
		}

		public NameMap()
		{
			ht = new Dictionary<MUJ, string>();
		}
	}
}
