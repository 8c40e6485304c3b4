/*
 * Describes one usage limit: a name, an absolute expiration date, relative validity and expiration
 * periods, allowed work time, total and concurrent usage counts, and a usage-limited flag. crk and
 * crl report whether the limit restricts usage or has any expiration, and both use a shared unset
 * test. isz returns a single limit value by type for generic callers. Process writes the fields,
 * and Handle reads them, in a fixed order that differs from the constructor's parameter order.
 */
using Microsoft.Licensing;
using Microsoft.Licensing.Utils;
using Norrovo.Engine.Licensing.Persistence;
using System;

internal class UX2020_6e3db : SerializableBase
{
    private string name;
    private DateTime expirationDate;
    private TimeSpan workTime;
    private TimeSpan validityPeriod;
    private TimeSpan expirationPeriod;
    private uint totalUsageCount;
    private uint concurrentUsageCount;
    private bool isUsageLimited;
    
    public UX2020_6e3db()
    {
    }
    
    public UX2020_6e3db(string name, DateTime expirationDate, TimeSpan workTime, uint totalUsageCount, uint concurrentUsageCount, 
            TimeSpan validityPeriod, TimeSpan expirationPeriod, bool isUsageLimited)
    {
        this.name = name;
        this.expirationDate = expirationDate;
        this.workTime = workTime;
        this.totalUsageCount = totalUsageCount;
        this.concurrentUsageCount = concurrentUsageCount;
        this.validityPeriod = validityPeriod;
        this.expirationPeriod = expirationPeriod;
        this.isUsageLimited = isUsageLimited;
    }
    
    public string crc
    {
        get
        {
            return name;
        }
        set
        {
            name = value;
        }
    }
    
    public DateTime crd
    {
        get
        {
            return expirationDate;
        }
        set
        {
            expirationDate = value;
        }
    }
    
    public TimeSpan cre
    {
        get
        {
            return validityPeriod;
        }
        set
        {
            validityPeriod = value;
        }
    }
    
    public TimeSpan crf
    {
        get
        {
            return expirationPeriod;
        }
        set
        {
            expirationPeriod = value;
        }
    }
    
    public TimeSpan crg
    {
        get
        {
            return workTime;
        }
        set
        {
            workTime = value;
        }
    }
    
    public uint crh
    {
        get
        {
            return totalUsageCount;
        }
        set
        {
            totalUsageCount = value;
        }
    }
    
    public uint cri
    {
        get
        {
            return concurrentUsageCount;
        }
        set
        {
            concurrentUsageCount = value;
        }
    }
    
    public bool crj
    {
        get
        {
            return isUsageLimited;
        }
        set
        {
            isUsageLimited = value;
        }
    }
    
    /// <summary>
    /// Only total usage count and work time are supported, boxed as uint and TimeSpan. Any other
    /// type throws, so callers must not pass other limit kinds.
    /// </summary>
    public object isz(Ux2020_6e3db limitType)
    {
        switch (limitType)
        {
            case Ux2020_6e3db.TotalUsageCount:
                return totalUsageCount;
            case Ux2020_6e3db.WorkTime:
                return workTime;
        }
        throw new GenException("Fatal: limit {0} is not supported", limitType);
    }
    
    public bool crk
    {
        get
        {
            // A limit restricts usage when its flag is set, or when its total usage count is set
            // even with the flag off.
            return (crj || !IsUnset(crh));
        }
    }
    
    public bool crl
    {
        get
        {
            // Either an absolute expiration date or a relative expiration period counts; the
            // validity period is not considered.
            bool hasExpiration = (!IsUnset(crd) || !IsUnset(crf));
            return hasExpiration;
        }
    }
    
    public override void Process(BinaryObjectWriter writer)
    {
        this.bjv(writer);
        writer.BeginBlob();
        writer.WriteValue(name);
        // Concurrent count precedes total count here and in Handle. Both sides must keep this
        // order, because the two fields share a type and a swap would not be noticed while
        // reading.
        writer.WriteValue(expirationDate);
        writer.WriteValue(concurrentUsageCount);
        writer.WriteValue(totalUsageCount);
        writer.WriteValue(workTime);
        writer.WriteValue(validityPeriod);
        writer.WriteValue(isUsageLimited);
        writer.WriteValue(expirationPeriod);
        writer.EndBlob();
    }
    
    public override void Handle(BinaryObjectReader reader)
    {
        this.wfh(reader);
        reader.ReadBlob();
        name = reader.ReadString();
        expirationDate = reader.ReadDateTime();
        concurrentUsageCount = reader.ReadUInt32();
        totalUsageCount = reader.ReadUInt32();
        workTime = reader.ReadTimeSpan();
        validityPeriod = reader.ReadTimeSpan();
        isUsageLimited = reader.ReadBool();
        expirationPeriod = reader.ReadTimeSpan();
        reader.EndBlob();
    }
    
    /// <summary>
    /// All unset checks go through this one helper, so crk and crl agree on what an unset count or
    /// date looks like.
    /// </summary>
    private static bool IsUnset(object value)
    {
        return oh2020_6e3db.kir(value);
    }
}
