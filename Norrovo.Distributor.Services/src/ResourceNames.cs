/// <summary>
/// Manifest resource names; ReadHeader in DistributorHooksExtensions loads HeaderData.
/// </summary>
internal static class ResourceNames
{
	internal const string HeaderData = "Microsoft.Licensing._HD.resources";

	internal const string Runtime = "_SLM_RTL.resources";
}
