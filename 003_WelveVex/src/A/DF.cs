/*
 * Keeps the Hashtable jp and moves it to and from the byte data of jo. A, reached also through D,
 * E and G, encodes jp through EF and passes the bytes to jo.W. F loads lazily: B reads jo.V, and
 * ParseData splits the decoded text with C and stores the items back pairwise. C undoes the
 * substitutions EF.A(string) makes.
 */
using A;
using System;
using System.Collections;

#nullable disable
namespace A
{
  internal class DF
  {
    internal ME jo;
    internal Hashtable jp;
    private bool loaded;

    public DF(ME A)
    {
      this.jp = new Hashtable();
      this.loaded = RI.A(39248) != 0;
      this.jo = A;
    }

    private void LoadIfNeeded()
    {
      try
      {
        if (!this.loaded)
        {
          this.B();
          this.loaded = RI.A(39180) != 0;
        }
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    public void D()
    {
      try
      {
        this.A();
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    internal virtual bool A()
    {
      byte[] buffer = default (byte[]);
      try
      {
        buffer = this.BuildData();
        // EF.A() returns null when its stream length matches RI.A(39184). That case is replaced by
        // a new array of length RI.A(39184), so jo.W always receives a buffer.
        if (buffer == null)
        {
          buffer = new byte[RI.A(39184)];
        }
        if (buffer != null)
          this.jo.W(buffer);
        return RI.A(39188) != 0;
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) buffer);
        throw;
      }
    }

    internal virtual void B()
    {
      byte[] A = default;
      try
      {
        this.loaded = RI.A(39192) != 0;
        A = this.jo.V();
        // A null array, or one whose length is at most RI.A(39196), returns before ParseData and
        // leaves jp as it was.
        if (A == null || A.Length <= RI.A(39196))
          return;
        this.ParseData(A);
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) A);
        throw;
      }
    }

    internal void E()
    {
      try
      {
        this.A();
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    internal void F()
    {
      try
      {
        this.LoadIfNeeded();
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    internal void G()
    {
      try
      {
        this.A();
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    private byte[] BuildData()
    {
      EF ef = default (EF);
      string str = default (string);
      object obj = default (object);
      IEnumerator enumerator = default (IEnumerator);
      IDisposable disposable = default (IDisposable);
      try
      {
        ef = new EF();
        enumerator = SBE.A(TBE.A(this.jp));
        try
        {
          while (KM.A(enumerator))
          {
            // Each enumerated item is written as one EF value and then used with jp in YPC.A. The
            // resulting object is written as its HLC.A string, or as null. So every entry
            // contributes two consecutive items, the pairing ParseData relies on.
            str = (string) BQC.A(enumerator);
            ef.A(RBE.A(str));
            obj = YPC.A(this.jp, (object) str);
            string value = obj != null ? HLC.A(obj) : (string) null;
            ef.A(value);
          }
        }
        finally
        {
          disposable = enumerator as IDisposable;
          if (disposable != null)
            JM.A(disposable);
        }
        return ef.A();
      }
      catch (Exception ex)
      {
        QJ.F(ex, (object) this, (object) ef, (object) str, obj, (object) enumerator, (object) disposable);
        throw;
      }
    }

    private void ParseData(byte[] A)
    {
      string text = default (string);
      ArrayList arrayList = default (ArrayList);
      int num = default (int);
      try
      {
        CWD.A(this.jp);
        if (A == null)
          return;
        // Decoding starts at offset RI.A(39200) and uses MWD.A(), the same object EF encodes with.
        // The text is then split by C.
        text = RYD.A(MWD.A(), A, RI.A(39200), A.Length);
        arrayList = DF.C(text);
        num = RI.A(39204);
        while (num < UBE.A(arrayList))
        {
          // The items at num and num + RI.A(39208) go together to EWD.A, which matches the two
          // items BuildData writes per entry.
          EWD.A(this.jp, VBE.A(arrayList, num), VBE.A(arrayList, num + RI.A(39208)));
          num += RI.A(39212);
        }
      }
      catch (Exception ex)
      {
        QJ.C(ex, (object) this, (object) A, (object) text, (object) arrayList, (object) num);
        throw;
      }
    }

    internal static ArrayList C(string A)
    {
      ArrayList arrayList = default (ArrayList);
      int position = default (int);
      int start = default (int);
      int separatorIndex = default (int);
      string lastToken = default (string);
      string token = default (string);
      try
      {
        arrayList = BBE.A();
        if (A != null && KHC.A(A) != 0)
        {
          position = RI.A(39216);
          start = position;
          while (position < KHC.A(A))
          {
            separatorIndex = WBE.A(A, (char) RI.A(39220), position);
            // With no further separator, the rest of the text from start becomes the last token.
            // Text that ends in a separator, as EF writes it, instead ends the loop when position
            // reaches the length, and no empty trailing item is added.
            if (separatorIndex == RI.A(39224))
            {
              lastToken = DJC.A(A, start, KHC.A(A) - start);
              lastToken = GF.J(lastToken);
              CBE.A(arrayList, lastToken);
              break;
            }
            // A separator preceded by the character RI.A(39236) does not end the token. Scanning
            // resumes after it while start stays put, so that separator stays inside the token
            // passed to GF.J.
            if (separatorIndex > RI.A(39228) && QHC.A(A, separatorIndex - RI.A(39232)) == RI.A(39236))
            {
              position = separatorIndex + RI.A(39240);
              continue;
            }
            // Nothing between two separators gives null, which is the form EF.A(string) writes for
            // a null value.
            if (separatorIndex == start)
            {
              CBE.A(arrayList, (object) null);
            }
            else
            {
              token = DJC.A(A, start, separatorIndex - start);
              token = GF.J(token);
              // Undoes EF.A(string): the marker QI.A(16204) becomes an empty string, and
              // QI.A(16207) becomes the marker again. EF writes QI.A(16207) for a value equal to
              // the marker.
              if (GLC.A(token, QI.A(16204)))
                token = string.Empty;
              else if (GLC.A(token, QI.A(16207)))
                token = QI.A(16204);
              CBE.A(arrayList, (object) token);
            }
            position = separatorIndex + RI.A(39244);
            start = position;
          }
        }
        return arrayList;
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) A, (object) arrayList, (object) position, (object) start, (object) separatorIndex, (object) lastToken, (object) token);
        throw;
      }
    }
  }
}
