/*
 * Attribute whose constructor takes one string and keeps nothing from it.
 */
using global::System;

internal class AssemblyInfoAttribute : global::System.Attribute
{
	public AssemblyInfoAttribute(string str)
	{
	}
}
