/*
 * Declares shared names and contracts for hook and resource handling. These are the resource
 * names, a hook callback delegate with its stage enum, a resource format enum, a struct of key
 * material, and receiver, transform and cipher interfaces. Only declarations appear here, with no
 * behaviour of their own.
 */
using System;

namespace Norrovo.Distributor.Services
{
    internal static class ResourceNames
    {
        internal const string HookData = "Microsoft.Licensing._HD.resources";
        internal const string RuntimeLibrary = "_SLM_RTL.resources";
    }

    /// <summary>
    /// Called with a context and one stage; the meaning of a false return is decided by whoever
    /// invokes it.
    /// </summary>
    internal delegate bool HookCallback(HookContext context, HookStage stage);

    internal enum HookStage
    {
        Initialize = 0,
        Load = 1,
        Validate = 2,
        Activate = 3,
        Renew = 4,
        Shutdown = 5,
    }

    internal enum ResourceFormat
    {
        Plain = 0,
        Protected = 1,
    }

    /// <summary>
    /// The key fields are marked NonSerialized, so field-based serialization would keep only
    /// PublicData and Signature.
    /// </summary>
    internal struct ProtectedResources
    {
        [NonSerialized]
        public byte[] SigningKey;
        [NonSerialized]
        public byte[] EncryptionKey;
        [NonSerialized]
        public byte[] InitializationVector;
        [NonSerialized]
        public byte[] Salt;
        [NonSerialized]
        public byte[] HashKey;
        [NonSerialized]
        public byte[] ValidationKey;
        public byte[] PublicData;
        public byte[] Signature;
    }

    internal interface IResourceReceiver
    {
        void Receive(ResourceContext context);
    }

    /// <summary>
    /// Extends the base receiver so one implementer takes both a resource context and hook
    /// settings.
    /// </summary>
    internal interface IHookResourceReceiver : IResourceReceiver
    {
        void ReceiveHooks(HookSettings settings);
    }

    internal interface IDataTransform
    {
        byte[] Transform(byte[] data);
    }

    internal interface IBufferCipher
    {
        byte[] Encrypt(byte[] data);
        byte[] Decrypt(byte[] data);
    }
}
