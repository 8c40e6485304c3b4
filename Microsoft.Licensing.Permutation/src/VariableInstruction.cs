/*
 * Instruction naming a variable by kind and index. ymb reads both as Int32 after the base
 * operands. yma checks the index, gets an accessor from tN2020_6e3db.ogv for the context, kind and
 * index, and calls its mrc.
 */
using Microsoft.Licensing.Runtime;
internal sealed class VariableInstruction : Lz2020_6e3db {
    private Ls2020_6e3db variableKind;
    /// <summary>
    /// -1 marks an index not yet read. CheckIndex rejects it at run time, along with any negative
    /// value read from the stream.
    /// </summary>
    private int index = -1;
    public VariableInstruction() {
    }
    public VariableInstruction(int variableIndex, Ls2020_6e3db kind) {
        if (variableIndex < 0) {
            throw new Norrovo.Engine.EngineException("{9BF3FFF6-A7ED-4fad-B4AB-AFAF8A2712E2}");
        }
        index = variableIndex;
        variableKind = kind;
    }
    internal override void yma(tw2020_6e3db context) {
        CheckIndex(index);
        td2020_6e3db access = tN2020_6e3db.ogv(context, variableKind, index);
        access.mrc();
    }
    public override void ymb(BinaryObjectReader reader) {
        base.ymb(reader);
        variableKind = (Ls2020_6e3db)reader.ReadInt32();
        index = reader.ReadInt32();
    }
    private static void CheckIndex(int value) {
        if (value < 0) {
            throw new Norrovo.Engine.EngineException("{501E55F7-47C0-4d62-9D38-565DA49C326B}");
        }
    }
}
