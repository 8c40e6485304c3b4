/*
 * Returns a new random GUID formatted as 32 hex digits with no hyphens.
 */
namespace Norrovo.Runtime.Internal
{
    internal static class FileRelated {
        
        #region File Names

        internal static string GenerateClientGuid()
        {
            return System.Guid.NewGuid().ToString("N");
        }

        #endregion
    }
}
