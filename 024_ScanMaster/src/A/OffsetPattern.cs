/*
 * Presents a set of settings that cannot change after creation. The gap is computed once in the
 * constructor, and every other property returns a value from QOK.A or ROK.A with a constant
 * argument.
 */
using System;

namespace A
{
	internal class OffsetPattern
	{
		private float offsetGap;

		public string Pattern
		{
			get
			{
				try
				{
					return QOK.A(111301);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public float Offset_Gap
		{
			get
			{
				try
				{
					return this.offsetGap;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public string Style
		{
			get
			{
				try
				{
					return QOK.A(184281);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public string Corner_Style
		{
			get
			{
				try
				{
					return QOK.A(184388);
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public bool Is_Apply_Smoothing
		{
			get
			{
				try
				{
					return ROK.A(38127) != 0;
				}
				catch (Exception ex)
				{
					QPK.A(ex, (object)this);
					throw;
				}
			}
		}

		public OffsetPattern()
		{
			// Offset_Gap has no setter, so this is the only place the gap is assigned.
			offsetGap = (float)ROK.esw(38131);
		}
	}
}
