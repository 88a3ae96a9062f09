/*
 * Names four sort directions, each member tagged SmapiCppIncluded; values run from LeftToRight as
 * 0 to TopToBottom as 3.
 */
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.SMAPI.Operation;

using System.Runtime.CompilerServices;

public enum SortDirectionType
{

	[SmapiCppIncluded]
	LeftToRight,
	[SmapiCppIncluded]
	BottomToTop,
	[SmapiCppIncluded]
	RightToLeft,
	[SmapiCppIncluded]
	TopToBottom
}
