/*
 * Tracks the runtime usage state of one license: the license record, per-name limit counters, used
 * time, creation time, lock and release flags, and a note. Most members call EnsureInitialized
 * first, so an instance is usable only after the license is assigned by a constructor or by
 * Handle. Limit values live in LimitEntry objects found by type and case-insensitive name, and an
 * entry is created on first write. Process nests the license's own serialization inside this
 * object's blob, followed by the limits and the scalar fields, and Handle reads them back in the
 * same order.
 */
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;
using Norrovo.Engine.Licensing.Persistence;
using System;
using System.Collections.Generic;

internal class Uq2020_6e3db : SerializableBase
{
    private UM2020_6e3db license = null;
    private List<LimitEntry> limits = new List<LimitEntry>(); 
    private TimeSpan usedTime = TimeSpan.Zero;
    private DateTime creationTime;
    private bool isLocked = false;
    private bool isReleased = false;
    private string note = string.Empty;

    [Obsolete("For Activator.CreateInstance only", true)]
    public Uq2020_6e3db()
    {
    }
    
    internal Uq2020_6e3db(UM2020_6e3db license)
    {
        this.license = license;
        // The creation time is the local time at construction; Handle or pvl overwrites it.
        this.creationTime = DateTime.Now;
    }
    
    public Uq2020_6e3db(byte[] data)
    {
        this.wff(data);
    }
    
    internal Uq2020_6e3db(BinaryObjectReader reader)
    {
        this.ybt(reader);
    }
    
    public UM2020_6e3db ysj
    {
        get
        {
            this.EnsureInitialized();
            return license;
        }
    }
    
    /// <summary>
    /// A limit that was never written returns the type's default from pvh rather than null, and
    /// reading does not create an entry.
    /// </summary>
    public object pvg(string name, Ux2020_6e3db limitType)
    {
        this.EnsureInitialized();
        LimitEntry entry = this.FindLimit(name, limitType, false);
        if ((entry == null))
        {
            return pvh(limitType);
        }
        return entry.Value;
    }
    
    internal static object pvh(Ux2020_6e3db limitType)
    {
        // Returns zero of the matching type: 0u for a total usage count and TimeSpan.Zero for work
        // time. Other limit types give null.
        switch (limitType)
        {
            case Ux2020_6e3db.TotalUsageCount:
                return ((uint)(0));
            case Ux2020_6e3db.WorkTime:
                return TimeSpan.Zero;
        }
        return null;
    }
    
    public void pvi(string name, Ux2020_6e3db limitType, object value)
    {
        this.EnsureInitialized();
        // Passing true creates the entry on first write, so later reads of the same name and type
        // see the value.
        LimitEntry entry = this.FindLimit(name, limitType, true);
        entry.Value = value;
    }
    
    public TimeSpan ysk
    {
        get
        {
            this.EnsureInitialized();
            return usedTime;
        }
        set
        {
            this.EnsureInitialized();
            usedTime = value;
        }
    }
    
    public DateTime ysl
    {
        get
        {
            this.EnsureInitialized();
            return creationTime;
        }
    }
    
    public string ysm
    {
        get
        {
            this.EnsureInitialized();
            return note;
        }
        set
        {
            this.EnsureInitialized();
            note = value;
        }
    }
    
    public string ysn
    {
        get
        {
            return license.ola;
        }
    }
    
    public bool yso
    {
        get
        {
            this.EnsureInitialized();
            return isReleased;
        }
    }
    
    public bool ysp
    {
        get
        {
            this.EnsureInitialized();
            return isLocked;
        }
    }
    
    internal void pvj()
    {
        this.EnsureInitialized();
        isLocked = true;
    }
    
    internal void pvk()
    {
        this.EnsureInitialized();
        isReleased = true;
    }
    
    /// <summary>
    /// Copies usage state from another instance but keeps this instance's own license and note.
    /// Limit entries pass through bkf before being added. With resetLock true the lock flag ends up
    /// false; otherwise it follows the source.
    /// </summary>
    internal void pvl(Uq2020_6e3db source, bool resetLock)
    {
        // Existing entries are cleared first, so the result holds only the source's limits.
        this.limits.Clear();
        foreach (LimitEntry entry in source.limits)
        {
            limits.Add(((LimitEntry)(entry.bkf())));
        }
        this.usedTime = source.usedTime;
        this.creationTime = source.creationTime;
        this.isLocked = ((resetLock != true) 
                    && source.isLocked);
        this.isReleased = source.isReleased;
    }
    
    public override void Process(BinaryObjectWriter writer)
    {
        this.EnsureInitialized();
        this.bjv(writer);
        writer.BeginBlob();
        // The license is written inside this blob, so Handle must read it before the limits.
        this.WriteLicense(writer);
        this.WriteLimits(writer);
        writer.WriteValue(usedTime);
        writer.WriteValue(creationTime);
        writer.WriteValue(isLocked);
        writer.WriteValue(note);
        writer.WriteValue(isReleased);
        writer.EndBlob();
    }

    public override void Handle(BinaryObjectReader reader)
    {
        this.wfh(reader);
        reader.ReadBlob();
        this.ReadLicense(reader);
        this.ReadLimits(reader);
        this.usedTime = reader.ReadTimeSpan();
        this.creationTime = reader.ReadDateTime();
        this.isLocked = reader.ReadBool();
        this.note = reader.ReadString();
        this.isReleased = reader.ReadBool();
        reader.EndBlob();
    }
    
    private void WriteLicense(BinaryObjectWriter writer)
    {
        license.ybu(writer);
    }
    
    private void ReadLicense(BinaryObjectReader reader)
    {
        this.license = new UM2020_6e3db(reader);
    }

    private void WriteLimits(BinaryObjectWriter writer)
    {
        WriteHelpers.WriteCollection(writer, limits);
    }

    private void ReadLimits(BinaryObjectReader reader)
    {
        LimitEntry[] entries = ReadHelpers.ReadArray<LimitEntry>(reader);
        limits.AddRange(entries);
    }
    
    private void EnsureInitialized()
    {
        if ((license == null))
        {
            throw new InvalidOperationException("Object was not initialized");
        }
    }
    
    /// <summary>
    /// Matches the limit type exactly and the name ignoring case, so "Main" and "main" share an
    /// entry. The first match in insertion order wins.
    /// </summary>
    private LimitEntry FindLimit(string name, Ux2020_6e3db limitType, bool create)
    {
        foreach (LimitEntry entry in limits)
        {
            if (((entry.LimitType == limitType) 
                        && string.Equals(entry.Name, name, StringComparison.OrdinalIgnoreCase)))
            {
                return entry;
            }
        }
        if (create == true)
        {
            LimitEntry newEntry = new LimitEntry(limitType, name);
            limits.Add(newEntry);
            return newEntry;
        }
        return null;
    }

    /// <summary>
    /// A named counter for one limit type. Its value is written together with its type, so Handle
    /// can rebuild the stored object without knowing that type in advance.
    /// </summary>
    private class LimitEntry : SerializableBase
    {
        private Ux2020_6e3db limitType;
        private string name;
        private object value;

        [Obsolete("For Activator.CreateInstance only", true)]
        public LimitEntry()
        {
        }
        
        public LimitEntry(Ux2020_6e3db limitType, string name)
        {
            this.limitType = limitType;
            this.name = name;
        }
        
        public LimitEntry(byte[] data)
        {
            this.wff(data);
        }
        
        public override void Process(BinaryObjectWriter writer)
        {
            writer.WriteValue(((int)(limitType)));
            writer.WriteValue(name);
            writer.WriteTypedValue(value);
        }
        
        public override void Handle(BinaryObjectReader reader)
        {
            // Enum.ToObject accepts any integer, so an unknown stored number becomes an undefined
            // enum value instead of failing.
            limitType = ((Ux2020_6e3db)(Enum.ToObject((typeof(Ux2020_6e3db)), reader.ReadInt32())));
            name = reader.ReadString();
            value = reader.ReadTypedObject();
        }
        
        public Ux2020_6e3db LimitType
        {
            get
            {
                return limitType;
            }
        }
        
        public string Name
        {
            get
            {
                return name;
            }
        }
        
        public object Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
            }
        }
    }
}
