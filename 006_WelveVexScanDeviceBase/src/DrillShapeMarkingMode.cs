/*
 * Lists the two drill shape marking modes, with explicit stored values.
 */
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice.Base
{
	[ComVisible(true)]
	public enum DrillShapeMarkingMode
	{
		Normal = 0,
		JumpAndFire = 1
	}
}
