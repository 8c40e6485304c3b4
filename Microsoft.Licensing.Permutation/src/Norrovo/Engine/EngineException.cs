/*
 * Engine exception type derived from GenException. It has a message constructor and the protected
 * serialization constructor that a [Serializable] exception needs in order to be deserialized.
 */
namespace Norrovo.Engine {
    [System.Serializable]
    internal class EngineException : Microsoft.Licensing.Utils.GenException {
        protected EngineException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) {
        }
        public EngineException(string message) : base(message) {
        }
    }
}
