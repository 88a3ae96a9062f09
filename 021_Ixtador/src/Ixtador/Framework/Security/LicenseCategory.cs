/*
 * License tiers with distinct power-of-two values; None is zero.
 */
namespace Ixtador.Framework.Security
{
	public enum LicenseCategory
	{
		None = 0,
		Silver = 1,
		Gold = 2,
		Platinum = 4
	}
}
