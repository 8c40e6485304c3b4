using Microsoft.Licensing.Utils;

namespace Norrovo.Runtime.Core.Warnings
{
    /// <summary>
    /// Tells whoever runs the protected application about a setting that changes the runtime's
    /// behaviour.
    /// </summary>
    public interface ISrtWarning
    {
        void Show(string message);
    }

    /// <summary>
    /// Shows each warning in the runtime's log.
    /// </summary>
    public class DefaultSrtWarner : ISrtWarning
    {
        public void Show(string message)
        {
            Log.Write(LogSeverity.Warning, "{0}", message);
        }
    }
}
