/*
 * Parses and formats activation keys. The constructor keeps only the charset characters of the
 * key, decodes them as a base-29 number into ticket bytes held by a UV2020_6e3db, then checks the
 * delimiter and group layout against the format that ticket reports. ToString runs the reverse
 * path: it encodes the ticket bytes, left-pads them to the format's digit count and puts a
 * delimiter between groups. The format info and the CharEncoding are rebuilt on every access, so
 * they depend only on the ticket's mmm value and the fixed charset.
 */
using System;
using System.Text;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    internal class Ef2020_6e3db : IActivationKey
    {
        /// <summary>
        /// Decoded ticket; every IActivationKey property and the format info read from it.
        /// </summary>
        private UV2020_6e3db m_legacyTickert;
        public Ef2020_6e3db(string activationKeyString)
        {
            // Any parse or layout failure surfaces as InvalidLicenseKeyException, so construction
            // only completes for a key that passed every check.
            _Parse(activationKeyString);
        }

        #region IActivationKey members
        public byte[] Ticket
        {
            get
            {
                return m_legacyTickert.mmj;
            }
        }

        public byte[] ShortTicket
        {
            get
            {
                return m_legacyTickert.mmk;
            }
        }

        public override String ToString()
        {
            byte[] ticketBytes = m_legacyTickert.ToBytes();

            string keyStr = KeyEncoding.Encode(ticketBytes);
            // The key has a fixed width, so a ticket whose encoding needs more characters than
            // TotalDigits is rejected rather than truncated.
            if (keyStr.Length > m_formatInfo.TotalDigits)
            {
                throw new GenException("Failed to encode license key. Length limit exceeded.");
            }

            // Example with the default 25-digit, 5-per-group format: a 23-character encoding gains
            // two leading padding characters (digit zero, which leaves the value unchanged), and
            // grouping then gives 25 characters plus 4 delimiters, 29 in all.
            string keyPadded = _PadStart(keyStr, m_formatInfo.TotalDigits);

            string keyFormatted = _GroupString(keyPadded);

            return keyFormatted;
        }

        public ActivationKeyFormat KeyFormat
        {
            get
            {
                return m_legacyTickert.mmm;
            }
        }

        public LicenseTicketProviderType TicketProviderType
        {
            get
            {
                return m_legacyTickert.mml;
            }
        }
        #endregion

        public static void Validate(string activationKeyString)
        {
            // Builds and discards an instance only for its checks: the constructor throws
            // InvalidLicenseKeyException when the string is not a valid key.
            new Ef2020_6e3db(activationKeyString);
        }

        /// <summary>
        /// Parses string into byte array.
        /// </summary>
        private void _Parse(string validActivationKeyString)
        {
            try
            {
                // Delimiters are dropped and any character outside CharSet throws, which the catch
                // below turns into InvalidLicenseKeyException.
                string legacyKeyStr = _GetLegacyChars(validActivationKeyString);

                // get the byte[] 
                byte[] ticketData = KeyEncoding.Decode(legacyKeyStr);

                m_legacyTickert = new UV2020_6e3db(ticketData);
                // Must run after the ticket is built, because m_formatInfo reads the format from
                // m_legacyTickert; it checks the original string, so delimiter placement matters
                // even though decoding ignored it.
                _ValidateGroups(validActivationKeyString);
            }
            catch (Exception e)
            {
                // Every failure, format lookup errors included, is rewrapped with the original key
                // string attached.
                throw new InvalidLicenseKeyException("Cannot read key, " + e.Message, validActivationKeyString);
            }
        }

        /// <summary>
        /// Removes all non-ticket characters and return the newly composed string
        /// </summary>
        private static string _GetLegacyChars(string validActivationKeyString)
        {
            StringBuilder serialOutput = new StringBuilder();
            foreach (char c in validActivationKeyString)
            {
                // Matching is case-sensitive: lowercase letters are not in CharSet and throw, as
                // does whitespace, since neither is a delimiter.
                if (CharSet.IndexOf(c) >= 0)
                {
                    serialOutput.Append(c);
                }
                else if (DelimiterString.IndexOf(c) < 0)
                {
                    throw new GenException("Invalid character [{0}] in key", validActivationKeyString);
                }
            }
            return serialOutput.ToString();
        }

        /// <summary>
        /// Prepend the key string with PaddingChar until desired _KeyLength is reached
        /// </summary>
        private static string _PadStart(string keyString, int padding)
        {
            StringBuilder result = new StringBuilder(keyString);
            char paddingChar = KeyEncoding.PaddingChar;
            // Padding at index 0 adds leading digit-zero characters; a string already at or over
            // the width comes back unchanged.
            while (result.Length < padding)
            {
                result.Insert(0, paddingChar);
            }
            return result.ToString();
        }
        #region DelimiterSupport

        /// <summary>
        /// Separate the key string into fixed length groups where between each group is a delimiter character
        /// </summary>
        private string _GroupString(string keyString)
        {
            if (!_SupportsDelimiter)
            {
                return keyString;
            }
            return _Group(keyString, m_formatInfo.DigitsPerGroup, DelimiterChar);
        }

        /// <summary>
        /// Groups the supplied <paramref name="str"/> into groups of length <paramref name="groupLength"/> and separates the groups with <paramref name="groupDelimiter"/>.
        /// </summary>
        public static string _Group(string str, int groupLength, char groupDelimiter)
        {
            StringBuilder result = new StringBuilder();
            int length = str.Length;

            int start = 0;
            // Each pass takes up to groupLength characters and puts a delimiter before every group
            // but the first; e.g. "ABCDEFG" with length 3 and '-' gives "ABC-DEF-G", and an empty
            // string gives an empty result.
            while (start < length)
            {
                int size = Math.Min(groupLength, length - start);
                string currentGroup = str.Substring(start, size);

                if (start > 0)
                {
                    result.Append(groupDelimiter);
                }
                result.Append(currentGroup);

                start += size;
            }
            return result.ToString();
        }

        private static bool _SupportsDelimiter
        {
            get
            {
                string groupDelimiterString = DelimiterString;
                int length = groupDelimiterString.Length;
                // An empty string means no delimiter; more than one character throws because
                // grouping and splitting use the delimiter as a single char.
                if (length > 0)
                {
                    if (length > 1)
                    {
                        throw new GenException("Group delimiter must be maximum 1 charachter long");
                    }
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// If the delimiter string is empty return the null Char as the delimiter Char; otherwise use the first character
        /// of the delimiter string as _GroupDelimiter. 
        /// </summary>
        private static Char DelimiterChar
        {
            get
            {
                return !_SupportsDelimiter ? '\0' : DelimiterString[0];
            }
        }
        #endregion

        public static string DelimiterString
        {
            get
            {
                return "-";
            }
        }
        /// <summary>
        /// Format char set: description of valid [non-delimiter] chars in encoding.
        /// </summary>
        public static string CharSet
        {
            get
            {
                // Twenty-nine characters, so the encoding radix is 29 and the padding character,
                // digit zero, is '2'.
                return "2345789ABCDEFHJKLMNPRSTUVWXYZ";
            }
        }

        private ET2020_6e3db m_formatInfo {
            get {
                // Rebuilt on each access from the ticket's format; fromFormat throws for any
                // format except the default, which gives 25 digits in groups of 5.
                return ET2020_6e3db.fromFormat(m_legacyTickert.mmm);
            }
        }
        private static CharEncoding KeyEncoding
        {
            get
            {
                return new CharEncoding(CharSet);
            }
        }

        /// <summary>
        /// Parses comma-separated groups and verifies whether system can read the format and the structure is correct.
        /// </summary>
        private void _ValidateGroups(string activationKeyString)
        {
            string[] stringGroups;
            if (_SupportsDelimiter)
            {
                // Example for the default format: "AAAAA-BBBBB-CCCCC-DDDDD-EEEEE" splits into 5
                // groups of 5 and passes; a missing or extra delimiter changes the group count or
                // a group's length and throws.
                stringGroups = activationKeyString.Split(DelimiterChar);
            }
            else
            {
                // Without a delimiter the whole key is one group, which passes only when the
                // format has a single group of exactly that length.
                stringGroups = new string[] { activationKeyString };
            }
            if (stringGroups.Length != m_formatInfo.TotalDigits / m_formatInfo.DigitsPerGroup)
            {
                throw new GenException(
                    "Number of digit groups does not match the required format");
            }
            foreach (string gruop in stringGroups)
            {
                // Together with the count check this rejects leading, trailing or doubled
                // delimiters, which produce empty or extra groups.
                if (gruop.Length != m_formatInfo.DigitsPerGroup)
                {
                    throw new GenException(
                        "Number of digits in group [{0}] does not match the required format", gruop);
                }
            }
        }

        /// <summary>
        /// Decodes string-encoded number into byte[] data. The number is encoded using 'charset'.
        /// </summary>
        private class CharEncoding
        {
            public CharEncoding(string charset)
            {
                // A radix below 2 cannot express a number positionally, so charsets shorter than
                // two characters are rejected.
                if (String.IsNullOrEmpty(charset) || charset.Length == 1)
                {
                    throw new ArgumentException("charset too short", "charset");
                }

                this.m_CharSet = charset;
            }

            /// <summary>
            /// Encodes byte array into a string of characters from the character set.
            /// </summary>
            public string Encode(byte[] data)
            {
                byte[] ubyte = ToBigEndian(data);
                int radix = NumChars;
                UC2020_6e3db n = new UC2020_6e3db(ubyte);
                StringBuilder sb = new StringBuilder();
                // Repeated division by the radix produces digits least significant first;
                // inserting each at index 0 leaves the most significant digit leftmost. If n is
                // not above zero to begin with, the result is empty and ToString pads it entirely
                // with digit-zero characters.
                while (n > new UC2020_6e3db(0u))
                {
                    int decimalDigit = n % radix;
                    n /= radix;
                    char c = DigitToChar(decimalDigit);
                    sb.Insert(0, c);
                }
                String res = sb.ToString();
                return res;
            }

            // Encodes as a big-endian unsigned byte[]
            private static byte[] ToBigEndian(byte[] data)
            {
                byte[] reverse = ToSigned(data);
                Array.Reverse(reverse);
                return reverse;
            }

            // Converts unsigned into signed byte[]
            private static byte[] ToSigned(byte[] unsigned)
            {
                byte[] reversed = new byte[unsigned.Length];
                UV2020_6e3db.iph(unsigned, 0, reversed);
                return reversed;
            }

            /// <summary>
            /// Decodes a number encoded by the Encode() method. Leading nulls are appended to fill up byteCount.
            /// </summary>
            public byte[] Decode(string str)
            {
                byte[] decoded = DecodeNumber(str);
                // The byte count depends only on the string length, so keys of equal length decode
                // to arrays of equal length and leading digit-zero characters survive as zero
                // bytes.
                int decodedByteCount = GetDecodedByteCount(str);

                // The count must not be negative; a decoded number wider than the computed width
                // would make the array allocation throw.
                byte[] paddedArray = CreateFilledArray(decodedByteCount - decoded.Length, 0);

                byte[] padded = Concat(paddedArray, decoded);

                // After the reversal the padding zeros sit at the end of the returned array, in
                // the opposite order to DecodeNumber's output.
                Array.Reverse(padded);
                return padded;
            }

            // Concatenate arrays
            private static byte[] Concat(byte[] zeros, byte[] key)
            {
                byte[] result = new byte[zeros.Length + key.Length];
                Array.Copy(zeros, 0, result, 0, zeros.Length);
                Array.Copy(key, 0, result, zeros.Length, key.Length);
                return result;
            }

            // Create array of 'count' element with all the same value
            private static byte[] CreateFilledArray(int count, byte value)
            {
                byte[] zeros = new byte[count];
                for (int i = 0; i < count; i++)
                {
                    zeros[i] = value;
                }
                return zeros;
            }

            /// <summary>
            /// First character in the encoding used for padding
            /// </summary>
            public char PaddingChar
            {
                get
                {
                    return DigitToChar(0);
                }
            }

            private byte[] DecodeNumber(string str)
            {
                UC2020_6e3db val = new UC2020_6e3db(0u);

                // Each character is weighted by yxp(NumChars, n - i - 1), so the leftmost
                // character gets the largest exponent argument and the last gets 0; CharToDigit
                // throws for any character outside the charset.
                for (int i = 0, n = str.Length; i < n; i++)
                {
                    char c = str[i];
                    int digit = CharToDigit(c);
                    int twoDigits = n - i - 1;
                    UC2020_6e3db power = UC2020_6e3db.yxp(NumChars, twoDigits) * digit;
                    val += power;
                }
                return val.yyk();
            }

            // Number of chars in the encoding
            private int NumChars
            {
                get
                {
                    return m_CharSet.Length;
                }
            }

            // Convert digit into char
            private char DigitToChar(int digit)
            {
                if (digit >= m_CharSet.Length)
                {
                    throw new GenException("Digit value [{0}] cannot be encoded using the character set [{1}]", digit, m_CharSet);
                }
                return m_CharSet[digit];
            }

            // Convert char into digit
            private int CharToDigit(char ch)
            {
                int digit = m_CharSet.IndexOf(ch);
                if (digit < 0)
                {
                    throw new GenException("Cannot decode character {0}", ch);
                }
                return digit;
            }

            // Calculate the number of bytes that are required for the encoded length
            private int GetDecodedByteCount(string encodedInputStr)
            {
                // A string of the last charset character repeated is the largest value this many
                // characters can express, and its byte length sets the width Decode pads to.
                string encodedStringInSpaceFormat = new string(m_CharSet[m_CharSet.Length - 1], encodedInputStr.Length);
                byte[] key = DecodeNumber(encodedStringInSpaceFormat);
                return key.Length;
            }

            /// <summary>
            /// Digit alphabet: a character's index is its digit value and the string length is the
            /// radix.
            /// </summary>
            private readonly string m_CharSet;
        }
    }
}
