/*
 * Keeps a persisted record of a start date, a last date, two counters and an extra integer, read
 * from and written to the storage object passed to the constructor. Every property accessor calls
 * EnsureLoaded first, so Load can replace the constructor's values with stored data before
 * anything is read or changed. Setters, CountUse, UndoLastCount and Reset then call Save, which
 * packs all five values into one byte array for storage. CountUse adds to the counters and sets
 * flags that UndoLastCount reads to reverse that step. IsFrozen caches the outcome of
 * ComputeFrozen, and a frozen record makes CountUse do nothing and makes Load overwrite the values
 * it read.
 */
using System;

namespace A
{
  internal class UsageRecord
  {
    /// <summary>
    /// Built once in the static constructor from three RI values. It is the initial lastDate, the
    /// lastDate after Reset, and the startDate that Load forces on a frozen record.
    /// </summary>
    private static System.DateTime referenceDate;
    private System.DateTime startDate;
    private System.DateTime lastDate;
    private int dayCounter;
    private int useCounter;
    private int extraValue;
    internal ME storage;
    private bool loaded;
    /// <summary>
    /// Set by CountUse when it adds to dayCounter, and cleared by UndoLastCount when it reverses
    /// that addition.
    /// </summary>
    internal bool dayCounted;
    internal bool useCounted;
    /// <summary>
    /// Compared against RI values in IsFrozen. One value means ComputeFrozen has not run yet; any
    /// other value is the cached result.
    /// </summary>
    internal int frozenState;

    public UsageRecord(ME storage)
    {
      this.startDate = OWD.A();
      this.lastDate = UsageRecord.referenceDate;
      this.dayCounter = RI.A(39140);
      this.useCounter = RI.A(39144);
      this.extraValue = RI.A(39148);
      this.loaded = RI.A(39152) != 0;
      this.dayCounted = RI.A(39156) != 0;
      this.useCounted = RI.A(39160) != 0;
      this.frozenState = RI.A(39164);
      this.storage = storage;
    }

    static UsageRecord()
    {
      MBE.A(ref UsageRecord.referenceDate, RI.A(39168), RI.A(39172), RI.A(39176));
    }

    /// <summary>
    /// Load runs only while loaded is false. Nothing sets loaded back to false, so a later change
    /// to the storage contents is not picked up by this instance.
    /// </summary>
    private void EnsureLoaded()
    {
      try
      {
        if (this.loaded)
          return;
        this.Load();
        this.loaded = RI.A(38960) != 0;
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    internal System.DateTime StartDate
    {
      get
      {
        try
        {
          this.EnsureLoaded();
          return this.startDate;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
    }

    internal System.DateTime LastDate
    {
      get
      {
        try
        {
          this.EnsureLoaded();
          return this.lastDate;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
    }

    internal int DayCounter
    {
      get
      {
        try
        {
          this.EnsureLoaded();
          return this.dayCounter;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.EnsureLoaded();
          this.dayCounter = value;
          this.Save();
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    internal int UseCounter
    {
      get
      {
        try
        {
          this.EnsureLoaded();
          return this.useCounter;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.EnsureLoaded();
          this.useCounter = value;
          this.Save();
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    /// <summary>
    /// Getter: takes the IAE.A difference between the OBE.A forms of OWD.A() and StartDate. If
    /// NBE.A of that result is below one RI threshold, the getter returns a fixed RI value;
    /// otherwise it returns NBE.A of the result plus an RI offset.
    /// </summary>
    internal int ElapsedDays
    {
      get
      {
        System.TimeSpan sp = new System.TimeSpan(0L);
        int num = 0;
        System.DateTime sq = new System.DateTime();
        try
        {
          this.EnsureLoaded();
          sq = OWD.A();
          System.DateTime today = OBE.A(ref sq);
          sq = this.StartDate;
          sp = IAE.A(today, OBE.A(ref sq));
          num = RI.A(38964);
          if (NBE.A(ref sp) < RI.A(38968))
            num = RI.A(38972);
          else
            num = NBE.A(ref sp) + RI.A(38976);
          return num;
        }
        catch (Exception ex)
        {
          QJ.E(ex, (object) this, (object) sp, (object) num, (object) sq);
          throw;
        }
      }
      // Sets startDate from OWD.A() and the negated value through PBE.A, then saves. The setter
      // does not return through the getter's threshold check.
      set
      {
        System.DateTime sp = new System.DateTime();
        try
        {
          this.EnsureLoaded();
          sp = OWD.A();
          this.startDate = PBE.A(ref sp, -value);
          this.Save();
        }
        catch (Exception ex)
        {
          QJ.B(ex, (object) this, (object) value, (object) sp);
          throw;
        }
      }
    }

    internal int ExtraValue
    {
      get
      {
        try
        {
          this.EnsureLoaded();
          return this.extraValue;
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
      set
      {
        try
        {
          this.EnsureLoaded();
          this.extraValue = value;
          this.Save();
        }
        catch (Exception ex)
        {
          QJ.D(ex, (object) this, (object) value);
          throw;
        }
      }
    }

    /// <summary>
    /// Rewrites both dates and the three numeric fields, then saves. The flags, loaded and
    /// frozenState are left as they were, so a cached IsFrozen result stays in place after a reset.
    /// </summary>
    public void Reset()
    {
      try
      {
        this.startDate = OWD.A();
        this.lastDate = UsageRecord.referenceDate;
        this.dayCounter = RI.A(38980);
        this.useCounter = RI.A(38984);
        this.extraValue = RI.A(38988);
        this.Save();
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    /// <summary>
    /// When Serialize returns null, nothing is handed to storage.Y, and the method still returns
    /// the same RI-derived result.
    /// </summary>
    internal virtual bool Save()
    {
      byte[] numArray = (byte[]) null;
      try
      {
        numArray = this.Serialize();
        if (numArray != null)
          this.storage.Y(numArray);
        return RI.A(38992) != 0;
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) numArray);
        throw;
      }
    }

    /// <summary>
    /// loaded is assigned before the IsFrozen call below. That call can reach EnsureLoaded again
    /// through ComputeFrozen, and this assignment decides whether the nested call loads a second
    /// time.
    /// </summary>
    internal virtual void Load()
    {
      byte[] data = (byte[]) null;
      try
      {
        this.loaded = RI.A(38996) != 0;
        data = this.storage.X();
        // When storage.X returns null, Save writes the current values so that the next load finds
        // a record.
        if (data != null)
          this.Deserialize(data);
        else
          this.Save();
        // For a frozen record, the counters and startDate are replaced only in memory. Nothing
        // here saves them, so the stored bytes keep the values that were read.
        if (!this.IsFrozen)
          return;
        this.useCounter = RI.A(39000);
        this.dayCounter = RI.A(39004);
        this.extraValue = RI.A(39008);
        this.startDate = UsageRecord.referenceDate;
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) data);
        throw;
      }
    }

    /// <summary>
    /// Each part is reversed only if its flag is set, and the flag is cleared at the same time, so
    /// a second call without a new CountUse changes no counter. lastDate is rebuilt from startDate
    /// and RI.eiv(39020) rather than restored to its earlier value.
    /// </summary>
    internal void UndoLastCount()
    {
      try
      {
        if (this.dayCounted)
        {
          this.dayCounted = RI.A(39012) != 0;
          this.dayCounter -= RI.A(39016);
          this.lastDate = PBE.A(ref this.startDate, RI.eiv(39020));
        }
        if (this.useCounted)
        {
          this.useCounted = RI.A(39028) != 0;
          this.useCounter -= RI.A(39032);
        }
        this.Save();
      }
      catch (Exception ex)
      {
        QJ.A(ex, (object) this);
        throw;
      }
    }

    internal void CountUse()
    {
      System.DateTime now = new System.DateTime();
      try
      {
        if (this.IsFrozen)
          return;
        now = OWD.A();
        // The use counter grows only while it is below the RI limit. When it is at or above the
        // limit, useCounted keeps whatever value it had before.
        if (this.useCounter < RI.A(39036))
        {
          this.useCounter += RI.A(39040);
          this.useCounted = RI.A(39044) != 0;
        }
        // lastDate moves to now whenever this QBE.A check passes, even if dayCounter is already at
        // its limit and was not increased.
        if (QBE.A(OBE.A(ref now), OBE.A(ref this.lastDate)))
        {
          if (this.dayCounter < RI.A(39048))
          {
            this.dayCounted = RI.A(39052) != 0;
            this.dayCounter += RI.A(39056);
          }
          this.lastDate = now;
        }
        this.Save();
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) now);
        throw;
      }
    }

    /// <summary>
    /// The first read, or a read while frozenState holds the uncomputed value, runs ComputeFrozen
    /// once and stores its result. Later reads compare the cached state only.
    /// </summary>
    internal bool IsFrozen
    {
      get
      {
        try
        {
          if (this.frozenState == RI.A(39060))
            this.frozenState = this.ComputeFrozen() ? RI.A(39068) : RI.A(39064);
          return this.frozenState == RI.A(39072);
        }
        catch (Exception ex)
        {
          QJ.A(ex, (object) this);
          throw;
        }
      }
    }

    internal bool ComputeFrozen()
    {
      System.DateTime now = new System.DateTime();
      try
      {
        this.EnsureLoaded();
        // When storage.OB is false, the result is a fixed RI value and the dates are not examined.
        if (!this.storage.OB)
          return RI.A(39076) != 0;
        now = OWD.A();
        if (SWD.A(this.startDate, now) || SWD.A(this.lastDate, now))
          return RI.A(39080) != 0;
        return RI.A(39084) != 0;
      }
      catch (Exception ex)
      {
        QJ.D(ex, (object) this, (object) now);
        throw;
      }
    }

    /// <summary>
    /// Writes startDate, lastDate, dayCounter, useCounter and extraValue at fixed offsets in a
    /// buffer of fixed size. Deserialize reads the same order and offsets, so any change here has
    /// to be made there too.
    /// </summary>
    private byte[] Serialize()
    {
      byte[] buffer = (byte[]) null;
      int offset = 0;
      byte[] part = (byte[]) null;
      try
      {
        buffer = new byte[RI.A(39088)];
        offset = RI.A(39092);
        part = GZD.A(FWD.A(ref this.startDate));
        OVD.A(part, buffer, offset);
        offset += RI.A(39096);
        part = GZD.A(FWD.A(ref this.lastDate));
        OVD.A(part, buffer, offset);
        offset += RI.A(39100);
        part = EZD.A(this.dayCounter);
        OVD.A(part, buffer, offset);
        offset += RI.A(39104);
        part = EZD.A(this.useCounter);
        OVD.A(part, buffer, offset);
        offset += RI.A(39108);
        part = EZD.A(this.extraValue);
        OVD.A(part, buffer, offset);
        offset += RI.A(39112);
        return buffer;
      }
      catch (Exception ex)
      {
        QJ.E(ex, (object) this, (object) buffer, (object) offset, (object) part);
        throw;
      }
    }

    /// <summary>
    /// Reads the five values in the order that Serialize writes them, with each offset advanced by
    /// an RI step, and assigns them straight to the fields.
    /// </summary>
    private void Deserialize(byte[] data)
    {
      int offset = 0;
      long num = 0;
      try
      {
        offset = RI.A(39116);
        num = PYD.A(data, offset);
        this.startDate = HWD.A(num);
        offset += RI.A(39120);
        num = PYD.A(data, offset);
        this.lastDate = HWD.A(num);
        offset += RI.A(39124);
        this.dayCounter = QYD.A(data, offset);
        offset += RI.A(39128);
        this.useCounter = QYD.A(data, offset);
        offset += RI.A(39132);
        this.extraValue = QYD.A(data, offset);
        offset += RI.A(39136);
      }
      catch (Exception ex)
      {
        QJ.E(ex, (object) this, (object) data, (object) offset, (object) num);
        throw;
      }
    }
  }
}
