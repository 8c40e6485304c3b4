/// <summary>
/// Abstract hooks for reading and writing opcodes and for creating the instruction object that
/// matches an opcode. InstructionStream calls ReadOpCode and then CreateInstruction.
/// </summary>
internal abstract class InstructionFactory {
    public abstract Lz2020_6e3db CreateInstruction(Ff2020_6e3db opCode);
    public abstract Ff2020_6e3db ReadOpCode(BinaryObjectReader reader);
    public abstract void WriteOpCode(BinaryObjectWriter writer, Ff2020_6e3db opCode);
    protected InstructionFactory() {
    }
}
