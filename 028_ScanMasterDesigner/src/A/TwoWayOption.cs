/*
 * Names two alternatives; First defaults to zero and Second to one.
 */
namespace A;

internal enum TwoWayOption
{
	First,
	Second
}
