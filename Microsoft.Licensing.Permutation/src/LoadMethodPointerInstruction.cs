/*
 * Instruction holding a member token. At run time it resolves the member through context.crf.pbt,
 * calls context.cra.nww(true), then passes the wrapped member to context.cra.nwt. Unlike
 * LoadMemberTokenInstruction, it reads no token kind and does not check the member type.
 */
using Microsoft.Licensing.Runtime;
internal sealed class LoadMethodPointerInstruction : Lz2020_6e3db {
    private int memberToken;
    public LoadMethodPointerInstruction(int token) {
        memberToken = token;
    }
    public LoadMethodPointerInstruction() {
    }
    public int MemberToken {
        get {
            return memberToken;
        }
    }
    public override void ymb(BinaryObjectReader reader) {
        base.ymb(reader);
        memberToken = reader.ReadInt32();
    }
    internal override void yma(tw2020_6e3db context) {
        try {
            System.Reflection.MemberInfo member = context.crf.pbt(memberToken);
            context.cra.nww(true);
            Lm2020_6e3db value = new Lm2020_6e3db(member);
            context.cra.nwt(value, true);
        } catch {
            throw new Norrovo.Engine.EngineException("{AA2C0DB3-11C3-45DF-87E8-601EE9D2272F}");
        }
    }
}
