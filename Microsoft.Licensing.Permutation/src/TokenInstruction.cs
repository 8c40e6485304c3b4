/// <summary>
/// Base for instructions that carry a token kind, read as an Int32 after the base operands.
/// Subclasses read their own token after calling this ymb.
/// </summary>
internal abstract class TokenInstruction : Lz2020_6e3db {
    protected FP2020_6e3db tokenKind;
    public TokenInstruction() {
    }
    internal TokenInstruction(FP2020_6e3db kind) {
        tokenKind = kind;
    }
    public override void ymb(BinaryObjectReader reader) {
        base.ymb(reader);
        tokenKind = (FP2020_6e3db)reader.ReadInt32();
    }
}
