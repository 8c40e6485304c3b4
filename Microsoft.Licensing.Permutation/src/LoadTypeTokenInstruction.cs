/*
 * Instruction holding a type token. At run time it resolves the type through context.crf.pbw and
 * passes the type's boxed RuntimeTypeHandle, wrapped in Lm2020_6e3db, to context.cra.nwt.
 */
using Microsoft.Licensing.Runtime;
internal sealed class LoadTypeTokenInstruction : TokenInstruction {
    private int typeToken;
    public LoadTypeTokenInstruction() {
    }
    internal LoadTypeTokenInstruction(int token) {
        // This constructor leaves the inherited token kind at its default value.
        typeToken = token;
    }
    public override void ymb(BinaryObjectReader reader) {
        base.ymb(reader);
        typeToken = reader.ReadInt32();
    }
    internal override void yma(tw2020_6e3db context) {
        System.Type type = context.crf.pbw(typeToken);
        Lm2020_6e3db value = new Lm2020_6e3db((object)type.TypeHandle);
        context.cra.nwt(value, true);
    }
}
