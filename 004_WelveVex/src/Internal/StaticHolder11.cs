/*
 * Declares a sealed internal class holding one static read-only Instance field of its own type.
 */
using System.Resources;
using System.Runtime.CompilerServices;

namespace Internal
{
	internal sealed class StaticHolder11
	{
		protected internal static readonly StaticHolder11 Instance;
	}
}
