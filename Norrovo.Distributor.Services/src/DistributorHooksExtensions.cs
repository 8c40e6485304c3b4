/*
 * Loads the header resource from the assembly that defines the hooks' runtime type and parses it
 * into a new header object on every call. It then returns either one of its string fields or a key
 * built from another field.
 */
using Microsoft.Licensing.Utils;
using Norrovo.Distributor.Internal;
using System.Reflection;

internal static class DistributorHooksExtensions
{
	internal static string GetHeaderString(this DistributorHooks hooks)
	{
		return hooks.ReadHeader().lji;
	}

	internal static Kv2052_6e3db ReadHeader(this DistributorHooks hooks)
	{
		Assembly assembly = hooks.GetType().Assembly;
		byte[] resource = ResourcesUtil.GetResource(assembly, ResourceNames.HeaderData, true);
		Kv2052_6e3db header = new Kv2052_6e3db();
		header.hxh(resource);
		return header;
	}

	internal static Kb2052_6e3db CreateHeaderKey(this DistributorHooks hooks)
	{
		return new KZ2052_6e3db(hooks.ReadHeader().ljn).htc;
	}
}
