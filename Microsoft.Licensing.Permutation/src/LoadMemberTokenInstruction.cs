/*
 * Instruction that carries a member token, read after the base token kind. At run time it resolves
 * the token through context.crf.pbt, accepts only fields, constructors and methods, wraps the
 * member in Lm2020_6e3db and hands it to context.cra.nwt.
 */
using Microsoft.Licensing.Runtime;
internal sealed class LoadMemberTokenInstruction : TokenInstruction {
    private int memberToken;
    public LoadMemberTokenInstruction() {
    }
    internal LoadMemberTokenInstruction(FP2020_6e3db kind, int token) : base(kind) {
        memberToken = token;
    }
    public override void ymb(BinaryObjectReader reader) {
        base.ymb(reader);
        memberToken = reader.ReadInt32();
    }
    internal override void yma(tw2020_6e3db context) {
        try {
            System.Reflection.MemberInfo member = context.crf.pbt(memberToken);
            if (member.MemberType != System.Reflection.MemberTypes.Field && member.MemberType != System.Reflection.MemberTypes.Constructor && member.MemberType != System.Reflection.MemberTypes.Method) {
                throw new Norrovo.Engine.EngineException(member.MemberType.ToString() + "{92089621-1A97-4097-931D-312F7A029468}");
            }
            Lm2020_6e3db value = new Lm2020_6e3db(member);
            context.cra.nwt(value, true);
        } catch {
            throw new Norrovo.Engine.EngineException("{D4D73198-9F32-49e0-A853-46B784FF8FB6}");
        }
    }
}
