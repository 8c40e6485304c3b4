/*
 * Process-wide registry that hands out one PermutationCustomizations object per permutation id,
 * creating it on first request. Ids are compared ordinally and without regard to case, so "Abc"
 * and "ABC" share one entry. Every lookup locks the map itself, which is what keeps concurrent
 * callers from creating duplicates.
 */
using System;
using System.Collections.Generic;

namespace Norrovo.Runtime.Customizations
{
	public class GlobalCustomizations
	{
		public static GlobalCustomizations Instance
		{
			get
			{
				return GlobalCustomizations.SingletonHolder.SharedInstance;
			}
		}

		public PermutationCustomizations PermutationCustomizationsFor(string permutationShortId)
		{
			// A null or empty id throws ArgumentException before the lock is taken.
			if (string.IsNullOrEmpty(permutationShortId))
			{
				throw new ArgumentException("permutationShortId must be specified.");
			}
			PermutationCustomizations result;
			lock (this.customizationsByPermutation)
			{
				result = this.customizationsByPermutation.GetOrCreate(permutationShortId);
			}
			return result;
		}

		private GlobalCustomizations.PermutationCustomizationsMap customizationsByPermutation = new GlobalCustomizations.PermutationCustomizationsMap();

		/// <summary>
		/// The nested holder's static constructor builds the shared instance the first time
		/// Instance reads it, and the runtime runs a static constructor only once per application
		/// domain.
		/// </summary>
		private static class SingletonHolder
		{
			static SingletonHolder()
			{
				GlobalCustomizations.SingletonHolder.SharedInstance = new GlobalCustomizations();
			}

			internal static readonly GlobalCustomizations SharedInstance;
		}

		private class PermutationCustomizationsMap : GlobalCustomizations.AutoCreateDictionary<string, PermutationCustomizations>
		{
			public PermutationCustomizationsMap() : base(StringComparer.OrdinalIgnoreCase)
			{
			}
		}

		private class AutoCreateDictionary<TKey, TValue> : Dictionary<TKey, TValue> where TValue : new()
		{
			public AutoCreateDictionary(IEqualityComparer<TKey> comparer) : base(comparer)
			{
			}

			/// <summary>
			/// Returns the stored value when the key is present; otherwise it builds one through
			/// the parameterless constructor that the new() constraint requires, stores it and
			/// returns it. It has no locking of its own, so callers must lock around it.
			/// </summary>
			public TValue GetOrCreate(TKey key)
			{
				TValue result;
				if (base.TryGetValue(key, out result))
				{
					return result;
				}
				TValue created = Activator.CreateInstance<TValue>();
				base.Add(key, created);
				return created;
			}
		}
	}
}
