/*
 * Shared state for BinaryObjectReader and BinaryObjectWriter: a stack of array length-prefix
 * widths, counted named flags and a stack of blob frames. Callers must pair pushes with pops.
 * LengthSize uses the top width, or 4 bytes when none is pushed. Each StreamFrame holds one blob's
 * MemoryStream with its reader or writer and an optional transform. All reads and writes go to the
 * innermost frame.
 */
using System.Collections.Generic;
using System.IO;

internal class SerializationContext
{

    public void PushLengthSize(int sizeInBytes)
    {
        // ReadArray and WriteArray accept only 1, 2 or 4; any other width is stored but throws
        // when an array is read or written.
        m_sizeSizeBytes.Push(sizeInBytes);
    }
    public void PopLengthSize()
    {
        // Popping with nothing pushed is ignored, leaving the 4-byte default.
        if (m_sizeSizeBytes.Count > 0)
            m_sizeSizeBytes.Pop();
    }

    // Default unless changed
    protected int LengthSize
    {
        get
        {
            if (m_sizeSizeBytes.Count == 0)
                return DEFAULT_SIZE_SIZE_BYTES;
            else
                return m_sizeSizeBytes.Peek();
        }
    }

    public void SetFlag(string flagName)
    {
        // Flags are counted, so nested Set and Clear pairs keep a flag on until the outermost
        // Clear.
        m_strCompat.IncrementCount(flagName);
    }

    public void ClearFlag(string flagName)
    {
        m_strCompat.DecrementCount(flagName);
    }

    public bool IsFlagSet(string flagName)
    {
        return m_strCompat.HasCount(flagName);
    }



    readonly StringCounter m_strCompat = new StringCounter();
    internal readonly StreamStack streams = new StreamStack();
    readonly Stack<int> m_sizeSizeBytes = new Stack<int>();
    const int DEFAULT_SIZE_SIZE_BYTES = 4;

    internal class StreamStack
    {
        public void PushWriter(BinaryWriter writer, ITransformer transform, MemoryStream stream)
        {
            m_frames.Push(new StreamFrame { Stream = stream, Writer = writer, Transform = transform });
        }

        public void PushReader(BinaryReader reader, ITransformer transform, MemoryStream stream)
        {
            m_frames.Push(new StreamFrame { Stream = stream, Reader = reader, Transform = transform });
        }

        public void PopStream()
        {
            // Stack.Pop throws when no frame is open. Only the frame's MemoryStream is closed; its
            // reader or writer is not disposed separately.
            MemoryStream stream = m_frames.Pop().Stream;
            if (stream != null)
                stream.Close();
        }

        public StreamFrame Current
        {
            // Peek throws on an empty stack, so callers such as BinaryObjectWriter.EndBlob need a
            // frame to be open.
            get { return m_frames.Peek(); }
        }

        public BinaryReader CurrentReader
        {
            get
            {
                // Returns null instead of throwing when empty, which lets the reader and writer
                // fall back to their base streams.
                if (m_frames.Count != 0)
                    return m_frames.Peek().Reader;
                return null;
            }
        }

        public BinaryWriter CurrentWriter
        {
            get
            {
                if (m_frames.Count != 0)
                    return m_frames.Peek().Writer;
                return null;
            }
        }

        readonly Stack<StreamFrame> m_frames = new Stack<StreamFrame>();
    }

    /// <summary>
    /// Because this is a struct, Current returns a copy; setting properties on it does not change
    /// the frame on the stack.
    /// </summary>
    internal struct StreamFrame
    {
        MemoryStream m_ms;
        BinaryReader m_br;
        BinaryWriter m_bw;
        ITransformer m_transform;

        public MemoryStream Stream
        {
            get { return m_ms; }
            set { m_ms = value; }
        }

        public BinaryReader Reader
        {
            get { return m_br; }
            set { m_br = value; }
        }

        public BinaryWriter Writer
        {
            get { return m_bw; }
            set { m_bw = value; }
        }

        public ITransformer Transform
        {
            get { return m_transform; }
            set { m_transform = value; }
        }
    }
}
