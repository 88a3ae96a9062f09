/*
 * Loads a second assembly that ships as a manifest resource of this one, and keeps it to answer
 * resource lookups. The static constructor hooks AppDomain.ResourceResolve and AssemblyResolve
 * before calling Assembly.Load with a name that cannot be found the normal way. That load
 * therefore goes through ResolveAssembly, which reads the embedded resource of the same name,
 * turns it into bytes through GDL.A and loads those bytes. Resource requests the runtime cannot
 * satisfy go to ResolveResource, which answers with the loaded assembly when it holds a resource
 * of the requested name. Initialize is the entry point that makes sure the static constructor has
 * run.
 */
using System;
using System.IO;
using System.Reflection;

namespace A
{
	internal class EmbeddedAssemblyResolver
	{
		static EmbeddedAssemblyResolver()
		{
			// Both handlers must be registered before the Assembly.Load below, because that load
			// can only succeed through the AssemblyResolve handler.
			AppDomain.CurrentDomain.ResourceResolve += new ResolveEventHandler(ResolveResource);
			AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(ResolveAssembly);
			Assembly executingAssembly = Assembly.GetExecutingAssembly();
			string name = EmbeddedAssemblyResolver.GetResourceName(executingAssembly);
			EmbeddedAssemblyResolver.resourceAssembly = Assembly.Load(name);
		}

		/// <summary>
		/// Any call to a static member runs the static constructor first, so calling this is what
		/// installs the handlers and loads the resource assembly.
		/// </summary>
		internal static void Initialize()
		{
			try
			{
			}
			catch (Exception ex)
			{
				HEL.C(ex);
				throw;
			}
		}

		private static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			// These locals are declared before the try so the catch can pass their values at the
			// point of failure to HEL.F.
			Assembly executingAssembly = null;
			string text = null;
			Stream manifestResourceStream = null;
			byte[] value = null;
			Assembly result;
			try
			{
				executingAssembly = Assembly.GetExecutingAssembly();
				text = EmbeddedAssemblyResolver.GetResourceName(executingAssembly);
				// Only requests for the resource-backed name are handled here; returning null lets
				// other resolvers try.
				if (args.Name.StartsWith(text))
				{
					manifestResourceStream = executingAssembly.GetManifestResourceStream(text);
					value = GDL.A(0, manifestResourceStream);
					result = Assembly.Load(value);
				}
				else
				{
					result = null;
				}
			}
			catch (Exception ex)
			{
				HEL.F(ex, sender, args, executingAssembly, text, manifestResourceStream, value);
				throw;
			}
			return result;
		}

		/// <summary>
		/// Example: the full name "Demo, Culture=neutral" is cut at the first comma to "Demo" and
		/// returned as "Demo&amp;"; a name with no comma is kept whole before the "&amp;" is added.
		/// </summary>
		private static string GetResourceName(Assembly assembly)
		{
			string fullName = null;
			int num = 0;
			string result;
			try
			{
				fullName = assembly.FullName;
				num = fullName.IndexOf(',');
				if (num >= 0)
				{
					fullName = fullName.Substring(0, num);
				}
				result = fullName + "&";
			}
			catch (Exception ex)
			{
				HEL.B(ex, assembly, fullName, num);
				throw;
			}
			return result;
		}

		private static Assembly ResolveResource(object sender, ResolveEventArgs args)
		{
			string text = null;
			Assembly result = null;
			string[] array = null;
			int i = 0;
			try
			{
				// resourceAssembly stays null until the static constructor's Assembly.Load
				// returns, so requests arriving before then get null from the final return.
				if (EmbeddedAssemblyResolver.resourceAssembly != null)
				{
					array = EmbeddedAssemblyResolver.resourceAssembly.GetManifestResourceNames();
					for (i = 0; i < array.Length; i++)
					{
						text = array[i];
						// Names must match exactly and case-sensitively; the first match returns
						// the resource assembly, and no match returns null.
						if (text == args.Name)
						{
							result = EmbeddedAssemblyResolver.resourceAssembly;
							return result;
						}
					}
					return null;
				}
				return EmbeddedAssemblyResolver.resourceAssembly;
			}
			catch (Exception ex)
			{
				HEL.F(ex, sender, args, text, result, array, i);
				throw;
			}
		}

		/// <summary>
		/// Set once in the static constructor and shared by every ResolveResource call.
		/// </summary>
		private static readonly Assembly resourceAssembly;
	}
}
