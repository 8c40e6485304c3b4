/*
 * Reads a protected method body from a stream and exposes its instructions, locals, arguments,
 * handlers, stack limit, entry index, option flags and item catalog. Handle reads the id first and
 * then has the context's license source read its part. ReadBody then reads the rest inside a blob
 * opened with the transformer from context.GetLicense, so the license source has to be read before
 * the body. No member changes the fields outside these reading methods.
 */
using Microsoft.Licensing.Runtime;
internal class ProtectedMethodBody : VersionedSerializable {
    private System.Guid id;
    private Lz2020_6e3db[] instructions;
    private LG2020_6e3db[] handlers;
    private tz2020_6e3db[] locals;
    private tz2020_6e3db[] arguments;
    private int maxStack;
    private ProtectedMethodBody.BodyOptions options;
    private LicenseItemCatalog items;
    private ProtectedMethodContext context;
    /// <summary>
    /// Stays -1 until ReadEntryIndex sets it from the stream.
    /// </summary>
    private int entryIndex = -1;
    public ProtectedMethodBody(BinaryObjectReader reader, ProtectedMethodContext methodContext) {
        // The context is assigned before ybt runs, because the reading methods call into it.
        context = methodContext;
        items = null;
        ybt(reader);
    }
    public override int GetHashCode() {
        // The hash uses only the id, so bodies with equal ids hash alike whatever else they
        // contain.
        return id.GetHashCode();
    }
    public System.Guid Id {
        get {
            return id;
        }
    }
    public int LocalCount {
        get {
            return locals.Length;
        }
    }
    internal Lz2020_6e3db[] Instructions {
        get {
            return instructions;
        }
    }
    public int EntryIndex {
        get {
            return entryIndex;
        }
    }
    public LicenseItemCatalog Items {
        get {
            return items;
        }
    }
    public int MaxStack {
        get {
            return maxStack;
        }
    }
    public bool InitLocals {
        get {
            return (options & ProtectedMethodBody.BodyOptions.InitLocals) != 0;
        }
    }
    public bool HasThis {
        get {
            return (options & ProtectedMethodBody.BodyOptions.HasThis) != 0;
        }
    }
    public bool HasReturnValue {
        get {
            return (options & ProtectedMethodBody.BodyOptions.HasReturnValue) != 0;
        }
    }
    internal tz2020_6e3db[] Arguments {
        get {
            return arguments;
        }
    }
    internal LG2020_6e3db[] Handlers {
        get {
            return handlers;
        }
    }
    internal tz2020_6e3db GetLocal(int index) {
        return locals[index];
    }
    private void ReadBody(BinaryObjectReader reader) {
        // source and reader are the same object. The body fields are read between
        // ReadBlobWithTransform and EndBlob in this fixed order, and any reordering misreads every
        // later field.
        BinaryObjectReader source = reader;
        // GetLicense yields null while the license source has no name; the blob is then opened
        // with a null transformer.
        reader.ReadBlobWithTransform(context.GetLicense());
        ReadInstructions(source);
        ReadLocals(source);
        ReadEntryIndex(source);
        // One Boolean sits between the entry index and the item catalog. It is read and discarded
        // so that the next read starts at the right position.
        SkipFlag(source);
        ReadItems(source);
        maxStack = source.ReadInt32();
        ReadHandlers(source);
        ReadArguments(source);
        ReadOptions(source);
        reader.EndBlob();
    }
    public override void Handle(BinaryObjectReader reader) {
        id = ReadId(reader);
        // This must run before ReadBody, since ReadBody calls context.GetLicense, whose result
        // depends on what the license source has read.
        context.LicenseSource.ybt(reader);
        ReadBody(reader);
    }
    internal static System.Guid ReadId(BinaryObjectReader reader) {
        System.Guid result = reader.ReadGuid();
        return result;
    }
    private void ReadHandlers(BinaryObjectReader reader) {
        handlers = VersionedSerializable.wfj<LG2020_6e3db>(reader);
    }
    private void ReadArguments(BinaryObjectReader reader) {
        arguments = ReadHelpers.ReadArray<tz2020_6e3db>(reader);
    }
    private void ReadOptions(BinaryObjectReader reader) {
        int value = reader.ReadInt32();
        options = (ProtectedMethodBody.BodyOptions)value;
    }
    private void ReadInstructions(BinaryObjectReader reader) {
        // The count comes before the instructions; the instruction reader built by the context
        // turns it into the instruction array through gye.
        int count = reader.ReadInt32();
        tM2020_6e3db instructionReader = context.CreateInstructionReader(reader);
        instructions = instructionReader.gye(count);
    }
    private void ReadLocals(BinaryObjectReader reader) {
        locals = ReadHelpers.ReadArray<tz2020_6e3db>(reader);
    }
    private void ReadEntryIndex(BinaryObjectReader reader) {
        entryIndex = reader.ReadInt32();
    }
    private void SkipFlag(BinaryObjectReader reader) {
        reader.ReadBool();
    }
    private void ReadItems(BinaryObjectReader reader) {
        // The catalog reads itself from the current position inside the blob.
        items = new LicenseItemCatalog(reader);
    }
    [System.Flags]
    private enum BodyOptions : int {
        None = 0,
        InitLocals = 1,
        HasThis = 2,
        HasReturnValue = 4,
    }
}
