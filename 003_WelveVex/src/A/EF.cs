/*
 * Encodes a sequence of strings into bytes in a MemoryStream, each value followed by the separator
 * bytes. A() returns the bytes collected so far.
 */
using System;
using System.IO;

#nullable disable
namespace A
{
  internal class EF
  {
    internal MemoryStream jx;
    internal byte[] jy;
    /// <summary>
    /// Scratch buffer for encoding one value. It is reused across calls and replaced by a larger
    /// one when a value needs more bytes.
    /// </summary>
    internal byte[] B = new byte[RI.A(39292)];
    private static byte[] separatorBytes = EUB.A(MWD.A(), GF.kj);
    private static byte[] emptyMarkerBytes = EUB.A(MWD.A(), QI.A(16204));

    internal EF() => this.jx = new MemoryStream();

    internal void A(string A)
    {
      int byteCount = default (int);
      int bytesWritten = default (int);
      try
      {
        // A null value writes only the separator, and DF.C reads that empty field back as null.
        if (A == null)
        {
          GYD.A(this.jx, EF.separatorBytes, RI.A(39252), EF.separatorBytes.Length);
        }
        else
        {
          if (KHC.A(A) == 0)
          {
            GYD.A(this.jx, EF.emptyMarkerBytes, RI.A(39256), EF.emptyMarkerBytes.Length);
            GYD.A(this.jx, EF.separatorBytes, RI.A(39260), EF.separatorBytes.Length);
            return;
          }
          // A value equal to the marker QI.A(16204) is written as QI.A(16207), so DF.C can tell it
          // apart from an empty string.
          if (KHC.A(A) == RI.A(39264) && GLC.A(A, QI.A(16204)))
            A = QI.A(16207);
          A = GF.I(A);
          byteCount = YBE.A(MWD.A(), A);
          if (byteCount > this.B.Length)
            this.B = new byte[PVD.A(byteCount, this.B.Length * RI.A(39268))];
          bytesWritten = XBE.A(MWD.A(), A, RI.A(39272), KHC.A(A), this.B, RI.A(39276));
          GYD.A(this.jx, this.B, RI.A(39280), bytesWritten);
          GYD.A(this.jx, EF.separatorBytes, RI.A(39284), EF.separatorBytes.Length);
        }
      }
      catch (Exception ex)
      {
        QJ.E(ex, (object) this, (object) A, (object) byteCount, (object) bytesWritten);
        throw;
      }
    }

    internal byte[] A()
    {
      try
      {
        // Once a result is cached, later A(string) calls no longer change what A() returns.
        // A(byte[]) replaces the cached result directly.
        if (this.jy != null)
          return this.jy;
        if (MRD.A(this.jx) == RI.A(39288))
        {
          return (byte[]) null;
        }
        this.jy = IZD.A(this.jx);
        return this.jy;
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    internal void A(byte[] A)
    {
      try
      {
        this.jy = A;
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) A);
        throw;
      }
    }
  }
}
