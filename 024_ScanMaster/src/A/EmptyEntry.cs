/*
 * Declares a class with no state whose only constructor does nothing.
 */
namespace A
{
	internal class EmptyEntry
	{
		public EmptyEntry()
		{
		}
	}
}
