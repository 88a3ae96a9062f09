/*
 * D returns a new DJJ whose A gets one entry pairing MUJ.ScanProject with
 * KJJ.ScanningMode_ScanProject.
 */
using System;

namespace A;

internal class DIJ : GIJ
{
	public DIJ()
	{
	}

	public DJJ D()
	{
		try
		{
			return new DJJ
			{
				A =
				{
					{
						MUJ.ScanProject,
						KJJ.ScanningMode_ScanProject
					}
				}
			};
		}
		catch (Exception ex)
		{
			XMK.A(ex, this);
			throw;
		}
	}
}
