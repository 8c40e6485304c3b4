using System.Diagnostics;


namespace Norrovo.Distributor.Web.Domain
{
	public static class FileVersionInfoExtensions
	{
		public static string TriPartiteVersionNumber(this FileVersionInfo that)
		{
			return $"{that.FileMajorPart}.{that.FileMinorPart}.{that.FileBuildPart}";
		}
	}
}
