/// <summary>
/// Reads instructions one at a time from a BinaryObjectReader. Each ReadNext reads an opcode
/// through the factory, creates the matching instruction and lets it read its own operands through
/// ymb.
/// </summary>
internal abstract class InstructionStream {
    protected BinaryObjectReader reader;
    protected InstructionFactory factory;
    internal InstructionStream(InstructionFactory instructionFactory, BinaryObjectReader source) {
        if (source == null || instructionFactory == null) {
            throw new System.ArgumentException();
        }
        reader = source;
        factory = instructionFactory;
    }
    internal Lz2020_6e3db ReadNext() {
        System.IO.Stream stream = reader.yjt;
        // At the end of the underlying stream, ReadNext returns null instead of throwing, so
        // callers read until they get null.
        if (stream.Position >= stream.Length) {
            return null;
        }
        Ff2020_6e3db opCode = factory.ReadOpCode(reader);
        try {
            Lz2020_6e3db instruction = factory.CreateInstruction(opCode);
            instruction.ymb(reader);
            return instruction;
        } catch (System.ArgumentException) {
            throw new Microsoft.Licensing.Utils.GenException((System.Exception)new System.InvalidProgramException(), "{{F2E86C70-1CFD-4b67-93F7-9B2009776205}}", new object[0]);
        }
    }
}
