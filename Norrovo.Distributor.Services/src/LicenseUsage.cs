using System;
using System.Collections.Generic;
using System.Linq;

internal class LicenseBlock
{
	public LicenseBlock(byte[] payload, byte[] signature, zm2072_6e3db header, string name, KeyValuePair<string, string>[] properties)
	{
		Payload = payload;
		Signature = signature;
		Name = name;
		Header = header;
		Properties = properties;
	}

	public byte[] Payload { get; private set; }

	public byte[] Signature { get; private set; }

	public string Name { get; private set; }

	public zm2072_6e3db Header { get; private set; }

	public KeyValuePair<string, string>[] Properties { get; private set; }
}

internal class KeyedLicenseBlock : LicenseBlock
{
	public byte[] KeyData { get; private set; }

	public KeyedLicenseBlock(byte[] payload, byte[] signature, byte[] keyData, zm2072_6e3db header, string name, KeyValuePair<string, string>[] properties)
		: base(payload, signature, header, name, properties)
	{
		KeyData = keyData;
	}
}

internal class LicenseCard : KeyedLicenseBlock
{
	public LicenseCard(byte[] payload, byte[] signature, byte[] keyData, zY2072_6e3db header, string name, KeyValuePair<string, string>[] properties)
		: base(payload, signature, keyData, header, name, properties)
	{
	}

	public zY2072_6e3db CardHeader
	{
		get { return (zY2072_6e3db)Header; }
	}

	public string CardId
	{
		get { return CardHeader.cpy; }
	}

	public byte[] CardKey
	{
		get { return CardHeader.iic; }
	}
}

internal class LicenseContext
{
	private readonly IDictionary<string, byte[]> values;
	private readonly string name;
	private readonly byte[] data;
	private readonly string label;
	private readonly Func<int> getCount;
	private readonly Func<byte[]> getBytes;
	private readonly Func<string> getText;
	private readonly Func<bool> getFlag;
	private readonly byte[] key;

	public LicenseContext(IDictionary<string, byte[]> values)
	{
		this.values = values;
		name = XJ2072_6e3db.eft(values);
		data = XJ2072_6e3db.efu(values);
		key = XJ2072_6e3db.efs(values);
		label = XJ2072_6e3db.egb(values);
		getCount = new Func<int>(values.efv);
		getBytes = new Func<byte[]>(values.efw);
		getText = new Func<string>(values.efx);
		getFlag = new Func<bool>(values.efz);
	}
}

internal static class UsageTimeline
{
	/// <summary>
	/// Rebuilds the sequence with exactly one combined "Execute" entry at the end. Incoming
	/// "Execute" entries are dropped from the output but still count toward the combined time and
	/// limit. The sequence is lazy, so the input is read only on enumeration.
	/// </summary>
	internal static IEnumerable<UsageEntry> WithExecuteEntry(IEnumerable<UsageEntry> entries)
	{
		// On empty input the appended entry keeps DateTime.MinValue and limit 0.
		DateTime lastUsed = DateTime.MinValue;
		bool unlimited = false;

		foreach (UsageEntry entry in entries)
		{
			if (entry.Name != "Execute")
				yield return entry;

			if (entry.Timestamp > lastUsed)
				lastUsed = entry.Timestamp;

			// A single unlimited entry makes the combined entry unlimited. Otherwise its limit is
			// 0, not the largest finite limit.
			if (entry.Limit == int.MaxValue)
				unlimited = true;
		}

		yield return new UsageEntry("Execute", lastUsed, unlimited ? int.MaxValue : 0);
	}
}

internal class UsageSummary
{
	public UsageSummary(IEnumerable<UsageEntry> entries, bool primaryOption, bool secondaryOption)
	{
		// Copied once so the Max and the stored Entries see the same items.
		UsageEntry[] items = entries.ToArray();
		Entries = items;
		// Max throws InvalidOperationException when there are no entries.
		MaxLimit = items.Max(x => x.Limit);
		// Only an entry at int.MaxValue marks the summary unlimited. For example, limits {5, 10}
		// give MaxLimit 10 and IsLimited true.
		IsLimited = !(MaxLimit == int.MaxValue);
		PrimaryOption = primaryOption;
		SecondaryOption = secondaryOption;
	}

	public IEnumerable<UsageEntry> Entries { get; private set; }

	public int MaxLimit { get; private set; }

	public bool IsLimited { get; private set; }

	public bool PrimaryOption { get; private set; }

	public bool SecondaryOption { get; private set; }
}

internal class UsageEntry
{
	public UsageEntry(string name, DateTime timestamp, int limit)
	{
		Name = name;
		Timestamp = timestamp;
		Limit = limit;
	}

	public string Name { get; private set; }

	public DateTime Timestamp { get; private set; }

	public int Limit { get; private set; }
}

internal class UsageRules
{
	private readonly IEnumerable<zT2072_6e3db> rules;

	public UsageRules(IEnumerable<zb2072_6e3db<IGrouping<string, Cj2072_6e3db>[], CM2072_6e3db, zH2072_6e3db<bool, bool>>> source)
	{
		// Copied once so later queries do not re-enumerate the source.
		rules = source
			.Select(x => new zT2072_6e3db(x.vab, x.vac, x.vad.jit, x.vad.jiu))
			.ToArray();
	}

	public IEnumerable<zH2072_6e3db<CM2072_6e3db, DateTime>> GetExpirations(bool allowRestricted, bool includeAll = false)
	{
		return rules
			.Where(r => r.sxd(includeAll) && (!r.jud || allowRestricted))
			.Select(r => zW2072_6e3db.avw<CM2072_6e3db, DateTime>(r.jub, r.sxe(includeAll)));
	}

	public IEnumerable<zH2072_6e3db<CM2072_6e3db, HashSet<string>>> GetFeatureSets(bool allowRestricted, bool allowConditional)
	{
		// && binds tighter than ||, so a conditional rule passes when allowConditional is set even
		// without allowRestricted.
		return rules
			.Where(r => !r.jud || (allowRestricted || r.juc && allowConditional))
			.Select(r => zW2072_6e3db.avw<CM2072_6e3db, HashSet<string>>(r.jub, r.sxf()));
	}

	public bool CoversAll(IEnumerable<UsageSummary> summaries)
	{
		// An empty set of summaries counts as covered.
		return summaries.All(IsCovered);
	}

	private bool IsCovered(UsageSummary summary)
	{
		return rules.Any(rule =>
		{
			// An unlimited summary can only be covered by a rule where sxd(false) holds.
			if (summary.IsLimited || rule.sxd(false))
			{
				// A rule with jud set applies only with PrimaryOption, or to a limited summary
				// when the rule has juc and SecondaryOption is set.
				if (!rule.jud || summary.PrimaryOption || summary.IsLimited && rule.juc && summary.SecondaryOption)
					return rule.sxc(summary);
			}
			return false;
		});
	}
}
