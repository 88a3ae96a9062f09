/*
 * Answers assembly resolve requests from a resource inside an assembly. The static constructor
 * passes both handlers as ResolveEventHandler delegates to helper calls, then stores an assembly
 * built from a resource name. OnResolveAssembly turns a matching request into a resource stream,
 * then into bytes, then into an Assembly. OnResolveReferencedAssembly returns the stored assembly
 * when one of its listed names matches the request.
 */
using System;
using System.IO;
using System.Reflection;

namespace     A
{
  internal class EmbeddedAssemblyResolver
  {
    static EmbeddedAssemblyResolver()
    {
      VKI.A(UKI.A(), new ResolveEventHandler(OnResolveReferencedAssembly));
      TKI.A(UKI.A(), new ResolveEventHandler(OnResolveAssembly));
      Assembly asm = WYG.A();
      string assemblyResourceName = GetAssemblyResourceName(asm);
      _Factories_EntryAssembly = SKI.A(assemblyResourceName);
    }

    /// <summary>
    /// The empty body still triggers the static constructor on first call.
    /// </summary>
    internal static void Bootstrap() { }

    private static Assembly OnResolveAssembly(object sender, ResolveEventArgs e)
    {
      Assembly thisAssembly = WYG.A();
      string shortAssemblyName = GetAssemblyResourceName(thisAssembly);
      if (XKI.A(YKI.A(e), shortAssemblyName))
      {
        Stream assemblyResourceStream = CSH.A(thisAssembly, shortAssemblyName);
        byte[] bs = WME.A((sbyte)0, assemblyResourceStream);
        return WKI.A(bs);
      }
      return null;
    }

    private static string GetAssemblyResourceName(Assembly x)
    {
      string txt = PJI.A(x);
      int commaindex = OJI.A(txt, ',');
      // With a comma, only the text before it is kept.
      if (commaindex >= 0)
        txt = TVG.A(txt, 0, commaindex);
      return ZKI.A(txt, (object)'&');
    }

    private static Assembly OnResolveReferencedAssembly(object sender, ResolveEventArgs args)
    {
      // Returns null when nothing is stored or no listed name matches.
      if (_Factories_EntryAssembly != null)
      {
        foreach (string aname in ALI.A(_Factories_EntryAssembly))
        {
          if (EBF.A(aname, YKI.A(args)))
            return _Factories_EntryAssembly;
        }
        return null;
      }
      else
        return _Factories_EntryAssembly;
    }

    private static readonly Assembly _Factories_EntryAssembly;
  };
}
