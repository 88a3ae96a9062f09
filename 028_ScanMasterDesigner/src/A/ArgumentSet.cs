/*
 * Serializes one ordered list of ArgumentValue entries to a binary stream as a 16-bit count
 * followed by each entry's own Write output, in list order, so a reader must consume them in the
 * same sequence.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace A
{
	internal class ArgumentSet
	{
		private List<ArgumentValue> arguments;

		public List<ArgumentValue> Arguments
		{
			get
			{
				try
				{
					return arguments;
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
					arguments = value;
				}
				catch (Exception ex)
				{
					HYK.D(ex, this, value);
					throw;
				}
			}
		}

		public ArgumentSet()
		{
			Arguments = new List<ArgumentValue>();
		}

		public void Write(BinaryWriter writer)
		{
			List<ArgumentValue>.Enumerator enumerator = default(List<ArgumentValue>.Enumerator);
			try
			{
				// The count is cast to short, so the layout holds at most 32767 entries; an empty
				// list writes only a count of zero.
				writer.Write((short)Arguments.Count);
				enumerator = Arguments.GetEnumerator();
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
