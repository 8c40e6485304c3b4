/*
 * Parses a compact activation key made of a format byte and a size byte, each holding two 4-bit
 * values, followed by the ticket bytes and a two-byte additive checksum that serves as the
 * signature. The constructor reads the bytes through the base class, recomputes the checksum over
 * the re-encoded content and throws if it differs. The short ticket is not stored separately: it
 * is the leading part of the ticket, with its length taken from the size byte. Both layout flags
 * are off, so no version header or blob surrounds the fields.
 */
using System;
using Microsoft.Licensing;
using MsUtil=Microsoft.Licensing.Utils;


internal sealed class UV2020_6e3db : Uo2020_6e3db
{
    private LicenseTicketProviderType ticketProviderType;
    private ActivationKeyFormat keyFormat;
    private byte[] ticket;
    private byte[] shortTicket;

    public UV2020_6e3db(byte[] keyBytes)
    {
        ticket = new byte[0];
        shortTicket = new byte[0];
        if ((keyBytes == null))
        {
            throw new ArgumentNullException("KeyBytes");
        }
        this.wff(keyBytes);
        // Verification runs after parsing because the checksum is computed from the parsed fields
        // as nqf re-encodes them, not from the raw input.
        this.VerifyChecksum();
    }
    
    public byte[] mmj
    {
        get
        {
            return ticket;
        }
    }
    
    public byte[] mmk
    {
        get
        {
            return shortTicket;
        }
    }
    
    public LicenseTicketProviderType mml
    {
        get
        {
            return ticketProviderType;
        }
    }
    
    public ActivationKeyFormat mmm
    {
        get
        {
            return keyFormat;
        }
    }
    
    protected override void nqf(BinaryObjectWriter writer)
    {
        int ticketSize = ticket.Length;
        int shortTicketSize = shortTicket.Length;
        // Each value must lie in 0–15 because two of them share one byte.
        EnsureFitsInNibble(((byte)(keyFormat)), "KeyFormat");
        EnsureFitsInNibble(((byte)(ticketProviderType)), "TicketProviderType");
        EnsureFitsInNibble(((byte)(ticketSize)), "TicketSize");
        EnsureFitsInNibble(((byte)(shortTicketSize)), "ShortTicketSize");
        // The first argument goes into the high nibble. Key format 2 and provider type 5 give
        // 0x25, and ticket size 12 with short ticket size 4 gives 0xC4.
        byte formatByte = PackNibbles(((byte)(keyFormat)), ((byte)(ticketProviderType)));
        byte sizeByte = PackNibbles(((byte)(ticketSize)), ((byte)(shortTicketSize)));
        writer.ActiveWriter.Write(formatByte);
        writer.ActiveWriter.Write(sizeByte);
        // Only the full ticket is written; on read the short ticket is recovered as its prefix.
        writer.ActiveWriter.Write(ticket);
    }
    
    protected override void nqe(BinaryObjectReader reader)
    {
        try
        {
            byte formatByte = reader.ReadByteValue();
            byte sizeByte = reader.ReadByteValue();
            // Unpacking mirrors nqf: 0xC4 gives a ticket size of 12 from the high nibble and a
            // short ticket size of 4 from the low nibble.
            this.keyFormat = ((ActivationKeyFormat)(HighNibble(formatByte)));
            this.ticketProviderType = ((LicenseTicketProviderType)(LowNibble(formatByte)));
            int ticketSize = HighNibble(sizeByte);
            int shortTicketSize = LowNibble(sizeByte);
            if ((ticketSize == 0))
            {
                throw new MsUtil.GenException("Ticket size cannot have zero length");
            }
            ticket = reader.ReadByteRange(ticketSize);
            this.ExtractShortTicket(shortTicketSize);
        }
        catch (Exception exception)
        {
            // Any failure while reading, including the size checks here, is logged and rethrown as
            // an invalid-key exception that carries the original message.
            MsUtil.Log.Write(exception);
            throw new InvalidLicenseKeyException(("Cannot read the key contents, " + exception.Message), string.Empty);
        }
    }
    
    protected override void ipr(BinaryObjectWriter writer)
    {
        // The signature is the checksum and must be exactly SignatureSize bytes, which is two, the
        // size of a ushort.
        if ((bed.Length != SignatureSize))
        {
            throw new MsUtil.GenException("Wrong signature size");
        }
        writer.ActiveWriter.Write(bed);
    }
    
    protected override void ips(BinaryObjectReader reader)
    {
        byte[] signatureBytes = reader.ReadByteRange(SignatureSize);
        if ((signatureBytes.Length != SignatureSize))
        {
            throw new InvalidLicenseKeyException("Wrong signature size", string.Empty);
        }
        bed = signatureBytes;
    }
    
    protected override bool oli
    {
        get
        {
            return false;
        }
    }
    
    protected override bool olj
    {
        get
        {
            return false;
        }
    }
    
    protected override UZ2020_6e3db nqg(string keyName)
    {
        // The key name is ignored: this key type is always checked with the additive checksum
        // rather than a keyed hash.
        return new ChecksumVerifier();
    }
    
    private void ExtractShortTicket(int size)
    {
        int ticketSize = ticket.Length;
        // The short ticket is a prefix, so its length may equal the ticket length but not exceed
        // it. A size of 0 yields an empty short ticket.
        if ((size > ticketSize))
        {
            throw new MsUtil.GenException("Phone activation ticket size ({0}) is greater than the ticket size ({1})", size, ticketSize);
        }
        byte[] prefix = CopyRange(ticket, 0, size);
        shortTicket = prefix;
    }
    
    private static byte[] CopyRange(byte[] source, int offset, int length)
    {
        byte[] result = new byte[length];
        iph(source, offset, result);
        return result;
    }
    
    internal static void iph(byte[] source, int offset, byte[] destination)
    {
        CopyBytes(source, offset, destination, 0);
    }
    
    private static void CopyBytes(byte[] source, int sourceOffset, byte[] destination, int destinationOffset)
    {
        // An empty source copies nothing and leaves the destination zero-filled. Otherwise exactly
        // destination.Length bytes are copied, starting at sourceOffset.
        if ((source.Length == 0))
        {
            return;
        }
        Array.Copy(source, sourceOffset, destination, destinationOffset, destination.Length);
    }
    
    private void VerifyChecksum()
    {
        if (!this.bvl(null))
        {
            throw new InvalidLicenseKeyException("Invalid checksum", string.Empty);
        }
    }

    private int TicketProviderSize
    {
        get
        {
            return EP2020_6e3db.ayv(this.ticketProviderType).laj();
        }
    }

    private static int SignatureSize
    {
        get
        {
            return System.Runtime.InteropServices.Marshal.SizeOf(typeof(ushort));
        }
    }
    
    private static byte HighNibble(byte value)
    {
        return ((byte)((value >> 4)));
    }
    
    private static byte LowNibble(byte value)
    {
        return ((byte)((value & 15)));
    }
    
    private static bool FitsInNibble(byte value)
    {
        // True only when the upper four bits are clear, that is, for values 0–15.
        return ((value & 240) <= 0);
    }
    
    private static void EnsureFitsInNibble(byte value, string name)
    {
        if ((FitsInNibble(value) == false))
        {
            throw new MsUtil.GenException("{1} value [{0}] cannot be encoded by 4 bits", value, name);
        }
    }
    
    private static byte PackNibbles(byte high, byte low)
    {
        EnsureFitsInNibble(high, "");
        EnsureFitsInNibble(low, "");
        return ((byte)(((high << 4) | low)));
    }

    /// <summary>
    /// Implements the verifier used for this key type. The signature is a 16-bit byte sum of the
    /// content, encoded by BitConverter in the platform's byte order, and Dispose has nothing to
    /// release.
    /// </summary>
    private class ChecksumVerifier : UZ2020_6e3db, IDisposable
    {
        public byte[] ykr(byte[] data)
        {
            return ComputeChecksumBytes(data);
        }
        
        public bool yks(byte[] data, byte[] expected)
        {
            byte[] actual = ComputeChecksumBytes(data);
            return BytesEqual(actual, expected);
        }
        
        private static bool BytesEqual(byte[] left, byte[] right)
        {
            if ((left.Length != right.Length))
            {
                return false;
            }
            for (int index = 0; (index < left.Length); index++)
            {
                if ((left[index] != right[index]))
                {
                    return false;
                }
            }
            return true;
        }
        
        private static byte[] ComputeChecksumBytes(byte[] data)
        {
            ushort checksum = Sum(data);
            return BitConverter.GetBytes(checksum);
        }
        
        /// <summary>
        /// The sum wraps at 65536: bytes 0xFF and 0x02 give 0x0101, and an empty array gives 0.
        /// </summary>
        private static ushort Sum(byte[] data)
        {
            ushort sum = 0;
            foreach (byte item in data)
            {
                sum = ((ushort)((sum + item)));
            }
            return sum;
        }
        
        public void Dispose()
        {
        }
    }
}
