using WelveVex.ScanDevice.Base;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
	/// <summary>
	/// Digital-output ports available to the customer. 
	/// </summary>
	/// <remarks>
	/// The actual pins available on the OEM supplied connectors is limited to a subset of the digital output ports 
	/// below.  
	/// </remarks>
	[ComVisible(true)]
	public enum WritePort
	{
		/// <summary>
		/// BITMASK 00000000001 (1).
		/// </summary>
		[SmapiCppIncluded]
		Aux_JobActive = 0,
		/// <summary>
		/// BITMASK 00000000010 (2).
		/// </summary>
		[SmapiCppIncluded]
		Aux_Gpo1 = 1,
		/// <summary>
		/// BITMASK 00000000100 (4).
		/// </summary>
		[SmapiCppIncluded]
		Aux_Gpo2 = 2,
		/// <summary>
		/// BITMASK 00000001000 (8).
		/// </summary>
		[SmapiCppIncluded]
		Aux_Gpo3 = 3,
		/// <summary>
		/// BITMASK 00000010000 (16).
		/// </summary>
		[SmapiCppIncluded]
		Aux_Gpo4 = 4,
		/// <summary>
		/// BITMASK 00000100000 (32).
		/// </summary>
		[SmapiCppIncluded]
		Aux_Lasing = 5,
		/// <summary>
		/// BITMASK 00001000000 (64).
		/// </summary>
		[SmapiCppIncluded]
		Aux_Ready = 6,
		/// <summary>
		/// BITMASK 00010000000 (128).
		/// </summary>
		[SmapiCppIncluded]
		Aux_Busy = 7,
		/// <summary>
		/// External Digital Out 0.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut0 = 16,
		/// <summary>
		/// External Digital Out 1.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut1 = 17,
		/// <summary>
		/// External Digital Out 2.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut2 = 18,
		/// <summary>
		/// External Digital Out 3.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut3 = 19,
		/// <summary>
		/// External Digital Out 4.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut4 = 20,
		/// <summary>
		/// External Digital Out 5.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut5 = 21,
		/// <summary>
		/// External Digital Out 6.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut6 = 22,
		/// <summary>
		/// External Digital Out 7.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut7 = 23,
		/// <summary>
		/// External Digital Out 8.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut8 = 24,
		/// <summary>
		/// External Digital Out 9.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut9 = 25,
		/// <summary>
		/// External Digital Out 10.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut10 = 26,
		/// <summary>
		/// External Digital Out 11.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut11 = 27,
		/// <summary>
		/// External Digital Out 12.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut12 = 28,
		/// <summary>
		/// External Digital Out 13.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut13 = 29,
		/// <summary>
		/// External Digital Out 14.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut14 = 30,
		/// <summary>
		/// External Digital Out 15.
		/// </summary>
		[SmapiCppIncluded]
		Ext_DOut15 = 31,

		///<summary>
		/// System control for controller
		/// </summary>
		[SmapiCppIncluded]
		SystemControl = 100,

		///<summary>
		/// Extended IO provide additional digital output pins
		/// </summary>
		[SmapiCppIncluded]
		ExtendedIO = 101,

		///<summary>
		/// Digital Power control
		/// </summary>
		[SmapiCppIncluded]
		DigitalPower = 102,

		///<summary>
		/// Analog Power Control
		/// </summary>
		[SmapiCppIncluded]
		AnalogPower = 103,

		///<summary>
		/// Auxiliary Analog Output
		/// </summary>
		[SmapiCppIncluded]
		AuxiliaryAnalogOutput = 104
	}
}
