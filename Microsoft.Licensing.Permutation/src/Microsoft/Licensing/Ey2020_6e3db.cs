/*
 * Holds a key identifier string and two UR2020_6e3db tickets, built either from parts or from
 * serialized bytes. When reading, Handle takes the version and the identifier first, then opens a
 * blob whose transform is keyed from the identifier's ASCII bytes and Ui2020_6e3db.vjg, reads both
 * tickets inside that blob and closes it.
 */
using System;
using System.Text;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Represents legacy generation license ticket.
    /// </summary>
    internal class Ey2020_6e3db : VersionedSerializable
    {
        private UR2020_6e3db m_primaryTicket;
        private UR2020_6e3db m_secondTicket;

        private string m_kid;


        internal const int BUFFER_SIZE1 = 2048;
        internal const int BUFFER_SIZE2 = 2048;

        internal Ey2020_6e3db(string encodingKID, UR2020_6e3db primary, UR2020_6e3db secondary)
        {
            // Each argument check throws ArgumentException carrying a fixed identifier string
            // rather than a readable message.
            if (string.IsNullOrEmpty(encodingKID))
            {
                throw new ArgumentException("{CFEB2E03-9DF9-42e9-8B4B-D1CD50E0BF70}");
            }
            if (primary == null)
            {
                throw new ArgumentException("{6BFABFBB-ADE4-4d3d-93A0-33F770E4C8AF}");
            }
            if (secondary == null)
            {
                throw new ArgumentException("{513917E6-975A-4445-8609-502315879B5B}");
            }

            this.m_kid = encodingKID;
            this.m_primaryTicket = primary;
            this.m_secondTicket = secondary;
        }

        internal Ey2020_6e3db(byte[] data)
        {
            // Fields are filled by Handle, which DeserializeFromBytes invokes.
            this.DeserializeFromBytes(data);
        }

        #region Properties

        internal UR2020_6e3db PrimaryTicket
        {
            get
            {
                return m_primaryTicket;
            }
        }

        internal string EncodingKID
        {
            get
            {
                return m_kid;
            }
        }

        internal bool HasSecondaryTicketData
        {
            get
            {
                return m_primaryTicket.abk;
            }
        }
        #endregion
        
        #region VersionedSerializable Members
        public override void Handle(BinaryObjectReader reader)
        {
            ReadVersion(reader);
            // The identifier must be read before the blob is opened, because DecodeEncryption
            // builds the transform from m_kid.
            this.m_kid = reader.ReadString();
            reader.ReadBlobWithTransform(DecodeEncryption(Ui2020_6e3db.vjg));
            this.m_primaryTicket = new UR2020_6e3db(reader);
            // Both tickets are read in sequence from inside the transformed blob, so the second
            // starts where the first one's data ends.
            this.m_secondTicket = new UR2020_6e3db(reader);
            reader.EndBlob();
        }
        #endregion

        #region Cryptography

        private ITransformer DecodeEncryption(Ui2020_6e3db keyInfo)
        {
            return new UJ2020_6e3db(Ua2020_6e3db.asj(DecodeTicketData(this.m_kid)), keyInfo);
        }

        private static byte[] DecodeTicketData(string ticketKid)
        {
            // Encoding.ASCII turns characters outside ASCII into '?', so distinct non-ASCII
            // identifiers can produce the same key bytes.
            return System.Text.Encoding.ASCII.GetBytes(ticketKid);
        }

        #endregion
    }
}
