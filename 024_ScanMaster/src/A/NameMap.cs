/*
 * Holds one dictionary from DynamicDataMatrixItem keys to strings, created empty and exposed by
 * reference through Map.
 */
using System;
using System.Collections.Generic;

namespace A
{
	internal class NameMap
	{
		private Dictionary<DynamicDataMatrixItem, string> ht;

		internal Dictionary<DynamicDataMatrixItem, string> Map
		{
			get
			{
				try
				{
					return ht;
				}
				catch (Exception ex)
				{
					XMK.A(ex, this);
					// A bare throw keeps the original stack trace.
					throw;
				}
			}
		}

		public NameMap()
		{
			ht = new Dictionary<DynamicDataMatrixItem, string>();
		}
	}
}
