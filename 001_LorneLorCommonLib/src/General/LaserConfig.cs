/*
 * Names each bit of a 16-bit laser configuration word. Each _bit constant is a bit position and
 * its partner is the mask 1 << position; for example PowerMode_bit 9 pairs with 0x200. A flag is
 * tested with (word & mask) != 0, and a word is built by OR-ing masks.
 */
namespace LorneLor.CommonLib.General
{
	public class LaserConfig
	{
		public const ushort	On1Polarity_bit		= 0;			public const ushort	On1Polarity		= 0x01;
		public const ushort	On2Polarity_bit		= 1;			public const ushort	On2Polarity		= 0x02;
		public const ushort	LaserModSyncSrc_bit	= 2;			public const ushort	LaserModSyncSrc	= 0x04;
		public const ushort	Mod1Polarity_bit	= 3;			public const ushort	Mod1Polarity	= 0x08;
		public const ushort	Mod2Polarity_bit	= 4;			public const ushort	Mod2Polarity	= 0x10;
		public const ushort	FPKPolarity_bit		= 5;			public const ushort	FPKPolarity		= 0x20;
		public const ushort	EnablePolarity_bit	= 6;			public const ushort	EnablePolarity	= 0x40;
		public const ushort	PowerDOutPolarity_bit=7;			public const ushort	PowerDOutPolarity=0x80;
		public const ushort	Activate_bit		= 8;			public const ushort	Activate		= 0x100;
		public const ushort	PowerMode_bit		= 9;			public const ushort	PowerMode		= 0x200;
		/// <summary>
		/// On2Cfg is a two-bit field at bits 10 and 11, so it has two masks, On2Cfg0 and On2Cfg1,
		/// and no separate position constant for bit 11.
		/// </summary>
		public const ushort	On2Cfg_bit			= 10;			public const ushort On2Cfg0			= 0x400;
		public const ushort On2Cfg1				= 0x800;
		public const ushort	PowerPort_bit		= 12;			public const ushort	PowerPort		= 0x1000;
		public const ushort On1Cfg_bit			= 13;			public const ushort	On1Cfg			= 0x2000;
		public const ushort	LaserOn1Inh_bit		= 14;			public const ushort	LaserOn1Inh		= 0x4000;
		public const ushort	LaserModType_bit	= 15;			public const ushort	LaserModType	= 0x8000;
	}
}
