/*
 * Forms the top of a three-level binary layout: a 16-bit count of ArgumentSet entries, each
 * followed by its own count of ArgumentValue entries and their nested properties, all written in
 * list order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace A
{
	internal class MethodArgumentsRecord
	{
		private List<ArgumentSet> methodArguments;

		public List<ArgumentSet> MethodArguments
		{
			get
			{
				try
				{
					return methodArguments;
				}
				catch (Exception ex)
				{
					HYK.A(ex, this);
					throw;
				}
			}
			private set
			{
				try
				{
					methodArguments = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public MethodArgumentsRecord()
		{
			// The list starts empty and its setter is private, so callers add sets to it rather
			// than replace it; an empty record writes a lone zero count.
			MethodArguments = new List<ArgumentSet>();
		}

		public void Write(BinaryWriter writer)
		{
			List<ArgumentSet>.Enumerator enumerator = default(List<ArgumentSet>.Enumerator);
			try
			{
				writer.Write((short)MethodArguments.Count);
				enumerator = MethodArguments.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						enumerator.Current.Write(writer);
					}
				}
				finally
				{
					enumerator.Dispose();
				}
			}
			catch (Exception ex)
			{
				HYK.B(ex, this, writer, enumerator);
				throw;
			}
		}
	}
}
