namespace A
{
  using System;
  using System.IO;
  using System.Reflection;

  internal class EmbeddedAssemblyResolver
  {
    private static readonly Assembly resourceAssembly;

    static EmbeddedAssemblyResolver()
    {
      // Both handlers are registered before resourceAssembly is loaded. A resolve raised by that
      // load therefore sees a null resourceAssembly and gets null back.
      MIE.A(LIE.A(), new ResolveEventHandler(EmbeddedAssemblyResolver.ResolveFromResourceAssembly));
      KIE.A(LIE.A(), new ResolveEventHandler(EmbeddedAssemblyResolver.ResolveEmbeddedAssembly));
      Assembly assembly = FL.A();
      string resourceName = EmbeddedAssemblyResolver.GetResourceName(assembly);
      EmbeddedAssemblyResolver.resourceAssembly = JIE.A(resourceName);
    }

    /// <summary>
    /// The empty body exists for the call itself, since calling it forces the static constructor to
    /// run.
    /// </summary>
    internal static void A()
    {
      try
      {
      }
      catch (Exception ex)
      {
        QJ.C(ex);
        throw;
      }
    }

    private static Assembly ResolveEmbeddedAssembly(object sender, ResolveEventArgs args)
    {
      Assembly assembly = (Assembly) null;
      string resourceName = (string) null;
      Stream stream = (Stream) null;
      byte[] buffer = (byte[]) null;
      try
      {
        assembly = FL.A();
        resourceName = EmbeddedAssemblyResolver.GetResourceName(assembly);
        // Only the request whose name matches the resource name is served. Any other request
        // returns null so that further resolvers can try.
        if (ZXD.A(OIE.A(args), resourceName))
        {
          stream = JQC.A(assembly, resourceName);
          buffer = PI.A((sbyte) 0, stream);
          return NIE.A(buffer);
        }
        return (Assembly) null;
      }
      catch (Exception ex)
      {
        QJ.F(ex, sender, (object) args, (object) assembly, (object) resourceName, (object) stream, (object) buffer);
        throw;
      }
    }

    private static string GetResourceName(Assembly assembly)
    {
      string name = (string) null;
      int index = 0;
      try
      {
        name = RHE.A(assembly);
        // The index is -1 when there is no comma, and the whole name is then kept.
        index = PZD.A(name, ',');
        if (index >= 0)
        {
          // Keeps only the simple name, dropping the version, culture and key parts after the
          // first comma.
          name = DJC.A(name, 0, index);
        }
        return NCE.A(name, (object) '&');
      }
      catch (Exception ex)
      {
        QJ.B(ex, (object) assembly, (object) name, (object) index);
        throw;
      }
    }

    private static Assembly ResolveFromResourceAssembly(object sender, ResolveEventArgs args)
    {
      string name = (string) null;
      Assembly result = (Assembly) null;
      string[] names = (string[]) null;
      int index = 0;
      try
      {
        if ((object) EmbeddedAssemblyResolver.resourceAssembly != null)
        {
          names = HBE.A(EmbeddedAssemblyResolver.resourceAssembly);
          for (index = 0; index < names.Length; index++)
          {
            name = names[index];
            // The resource assembly is returned if any of its names matches the requested one.
            if (GLC.A(name, OIE.A(args)))
            {
              result = EmbeddedAssemblyResolver.resourceAssembly;
              return result;
            }
          }
          return (Assembly) null;
        }
        return EmbeddedAssemblyResolver.resourceAssembly;
      }
      catch (Exception ex)
      {
        QJ.F(ex, sender, (object) args, (object) name, (object) result, (object) names, (object) index);
        throw;
      }
    }
  }
}
