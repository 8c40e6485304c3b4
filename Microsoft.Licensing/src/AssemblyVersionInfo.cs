/*
 * Reports the version number of the assembly that contains this class.
 */
using System;

internal static class AssemblyVersionInfo
{
	public static Version CurrentVersion
	{
		get
		{
			return typeof(AssemblyVersionInfo).Assembly.GetName().Version;
		}
	}
}
