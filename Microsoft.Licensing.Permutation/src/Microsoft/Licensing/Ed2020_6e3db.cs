using System;
using System.Text;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    internal class Ed2020_6e3db
    {
        #region Delimiters

        /// <summary>
        /// Shares the delimiter and charset with Ef2020_6e3db so the entry field and the parser
        /// agree.
        /// </summary>
        private readonly static string m_groupDelimiter = Ef2020_6e3db.DelimiterString;

        #endregion

        #region Characters

        // Format allowed characters. Needed for instance for matching when the
        // key is being typed in.
        private readonly static string m_formatAllowedChars = Ef2020_6e3db.CharSet;


        private readonly char m_formatInvalidChar;


        #endregion

        private readonly int m_digitsPerKey;
        private readonly int m_digitsPerGroup;
        /// <summary>
        /// Holds the number of groups, for example 25 / 5 = 5.
        /// </summary>
        private readonly int m_digitsFirstGroups;

        internal static bool IsValidChar(char ch)
        {
            // Case-insensitive, unlike the check in the Ef2020_6e3db parser.
            char c = Char.ToUpper(ch);
            bool val = m_formatAllowedChars.IndexOf(c) >= 0;
            return val;
        }

        public Ed2020_6e3db(ActivationKeyFormat format, char invalidChar)
        {
            ET2020_6e3db totalDigits = ET2020_6e3db.fromFormat(format);
            if (totalDigits.TotalDigits <= 0)
            {
                throw new ArgumentOutOfRangeException("Number of characters in activation key format");
            }
            if (totalDigits.DigitsPerGroup <= 0)
            {
                throw new ArgumentOutOfRangeException("Activation key character group length");
            }
            // The mark must differ from every valid character and from the delimiter, so masked
            // positions can be told apart from input.
            if (IsValidChar(invalidChar))
            {
                throw new ArgumentException("Mark for invalid characters exists already as a valid character");
            }
            if (m_groupDelimiter.IndexOf(invalidChar) >= 0)
            {
                throw new ArgumentException("Mark for invalid characters exists already as a group delimiter");
            }

            m_formatInvalidChar = invalidChar;
            m_digitsPerKey = totalDigits.TotalDigits;
            m_digitsPerGroup = totalDigits.DigitsPerGroup;
            m_digitsFirstGroups = m_digitsPerKey / m_digitsPerGroup;
            // The total must be a whole number of groups.
            if (m_digitsPerKey != m_digitsFirstGroups * m_digitsPerGroup)
            {
                throw new ArgumentException("Invalid ActivationKeyFormatInfo data");
            }
        }

        public Ed2020_6e3db(ActivationKeyFormat format)
            : this(format, '?')
        {
        }

        /// <summary>
        /// Length of a complete key including the delimiters
        /// </summary>
        internal int GetMaxKeyLength()
        {
            // Digits plus one dash between groups: 25 + 5 - 1 = 29.
            int length = m_digitsPerKey + m_digitsFirstGroups - 1;
            return length;
        }

        /// <summary>
        /// Test if the string represents a well-formed activation key
        /// </summary>
        internal bool IsWellFormed(string keyString)
        {
            if (keyString == null)
            {
                throw new ArgumentNullException();
            }

            // Whitespace and dashes are removed before counting, so only key characters are
            // counted.
            string key = StripInput(keyString);

            bool isValid = key.Length == m_digitsPerKey;
            if (isValid)
            {
                string chars = key;
                foreach (char c in chars)
                {
                    isValid = IsValidChar(c);
                    if (!isValid)
                    {
                        break;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// From the supplied input build two strings of the same length: 
        /// (x) the stripped input with the groups separated by delimiters
        /// (y) a mask of the stripped input in which every character that is not valid user input
        ///		is replaced by '_FormatInvalidChar', with the groups separated by delimiters
        /// </summary>
        private void BuildDisplayAndMask(string strInput, out string strOutput, out string strMask)
        {
            if (strInput == null)
            {
                throw new ArgumentNullException();
            }

            string strStrippedInput = StripInput(strInput);

            strOutput = InsertDelimiters(strStrippedInput);

            strMask = MaskInvalidChars(strStrippedInput);
            strMask = InsertDelimiters(strMask);

            if (strMask.Length != strOutput.Length)
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Returns the formatted input in which every character that is not valid user input is replaced by the invalid-character mark.
        /// </summary>
        internal string MaskInput(string str)
        {
            string strOutput = String.Empty;
            string strMask = String.Empty;

            BuildDisplayAndMask(str, out strOutput, out strMask);

            StringBuilder sb = new StringBuilder(strOutput);
            for (int i = 0; i < sb.Length; i++)
            {
                if (strMask[i] == m_formatInvalidChar)
                    sb[i] = m_formatInvalidChar;

            }
            return sb.ToString();
        }


        /// <summary>
        /// Returns "input" in upper case without white spaces and delimiters; throws ArgumentNullException if "input" is null.
        /// </summary>
        private static string StripInput(string input)
        {
            if (input == null)
            {
                throw new ArgumentNullException();
            }

            // ToUpper uses the current culture.
            string padded = input.ToUpper();
            padded = RemoveWhiteSpace(padded); // Remove white spaces
            padded = RemoveDelimiters(padded); // Remove delimiters
            return padded;
        }

        private static string RemoveWhiteSpace(string str)
        {
            if (str == null)
            {
                throw new ArgumentNullException();
            }

            StringBuilder clearedString = new StringBuilder();
            foreach (char reference in str)
            {
                if (!Char.IsWhiteSpace(reference))
                {
                    clearedString.Append(reference);
                }
            }
            string result = clearedString.ToString();
            return result;
        }

        private static string RemoveDelimiters(string str)
        {
            if (str == null)
            {
                throw new ArgumentNullException();
            }
            string cleared = str.Replace(m_groupDelimiter, String.Empty);
            // Hyphen, en dash and em dash are removed too, so keys containing any of them reduce
            // to the same characters.
            char[] candidateSymbols = new char[]  {'-', '–', '—'};
            foreach(char symbol in candidateSymbols)
            {
                cleared = cleared.Replace(symbol.ToString(), String.Empty);
            }
            return cleared;
        }

        /// <summary>
        /// Replaces every character of "strValidInput" that is not an allowed character, or lies beyond the key length, with the invalid-character mark.
        /// Throws ArgumentNullException or ArgumentException if "strValidInput" is null or contains delimiters.
        /// </summary>
        private string MaskInvalidChars(string strValidInput)
        {
            if (strValidInput == null)
            {
                throw new ArgumentNullException();
            }
            if (strValidInput.IndexOf(m_groupDelimiter) >= 0)
            {
                throw new ArgumentException();
            }

            StringBuilder sb = new StringBuilder(strValidInput);
            for (int i = 0; i < sb.Length; i++)
            {
                bool isValidInput = false;

                // Positions past the key length are always replaced with the mark.
                if (i >= m_digitsPerKey)
                    isValidInput = true;
                else
                {
                    char reference = sb[i];
                    isValidInput = m_formatAllowedChars.IndexOf(reference) < 0;
                }
                if (isValidInput)
                {
                    sb[i] = m_formatInvalidChar;
                }
            }
            string result = sb.ToString();
            return result;
        }

        /// <summary>
        /// Splits "ActivationKeyNoDelimiter" into groups, which are fixed length string with the exception of the last group that can have any length. 
        /// The group number is not limited. Group size is defined by the key format. <br></br>
        /// e.g. 1239A65F9W3K comes back as { 1239, A65F, 9W3K }
        /// </summary>
        private string[] SplitIntoGroups(string stringWithoutDelimiters)
        {
            if (stringWithoutDelimiters == null)
            {
                throw new ArgumentNullException();
            }
            if (stringWithoutDelimiters.IndexOf(m_groupDelimiter) >= 0)
            {
                throw new ArgumentException("Input key must be clean from hypens; " + stringWithoutDelimiters);
            }

            int totalLength = stringWithoutDelimiters.Length;
            int groupSize = m_digitsPerGroup;
            // Ceiling division: 12 characters in groups of 5 give 3 groups.
            int nGroups = (totalLength + groupSize - 1) / groupSize;

            string[] result = new string[nGroups];
            for (int i = 0; i < nGroups; i++)
            {
                int start = i * groupSize;
                int length = Math.Min(groupSize, totalLength - start);
                string chars = stringWithoutDelimiters.Substring(start, length);
                result[i] = chars;
            }
            return result;
        }

        /// <summary>
        /// Joins the groups of "stringWithoutDelimiters" with delimiters. Groups beyond the format's group count are
        /// appended without delimiters; a delimiter is appended after a complete group of an incomplete key.
        /// </summary>
        private string InsertDelimiters(String stringWithoutDelimiters)
        {
            if (stringWithoutDelimiters == null)
            {
                throw new ArgumentNullException();
            }

            string[] chunks = SplitIntoGroups(stringWithoutDelimiters);

            // Joining the first groups with delimiters
            int headLength = Math.Min(chunks.Length, m_digitsFirstGroups);
            // Only the first groups up to the format's count get dashes; extra input runs on
            // without them.
            String result = String.Join(m_groupDelimiter, chunks, 0, headLength);

            // Printing remaining chars in a continuous string
            int tailLength = chunks.Length - headLength;
            if (tailLength > 0)
            {
                String tail = String.Join(String.Empty, chunks, headLength, tailLength);
                result += tail;
            }
            else
            {
                int totalLength = stringWithoutDelimiters.Length;
                // After a complete group of an incomplete key, a trailing dash is added, for
                // example "ABCDE" becomes "ABCDE-". No dash is added after a full key.
                if (totalLength > 0 && totalLength < m_digitsPerKey && totalLength % m_digitsPerGroup == 0)
                {
                    result += m_groupDelimiter;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the display string, mask and caret position for an edited key.
        /// </summary>
        internal EI2020_6e3db GetEditMaskInfo(ED2020_6e3db info)
        {
            string strOutput = String.Empty;
            string strMask = String.Empty;

            BuildDisplayAndMask(info.EditedString, out strOutput, out strMask);

            // The caret is clamped in ED2020_6e3db, so this Substring stays in range.
            string strCaretPositionInput = info.EditedString.Substring(0, info.CaretPosition);
            // The formatted length of the text before the caret gives the caret position in the
            // display.
            string unmaskedInput = MaskInput(strCaretPositionInput);

            int caretPostion = unmaskedInput.Length;
            // On a deletion where the text before the caret is unchanged and its display ends in
            // an added dash, the caret stays in front of that dash instead of moving past it.
            if (info.EditedString.Length < info.TextBoxString.Length &&
                info.TextBoxString.StartsWith(strCaretPositionInput) &&
                unmaskedInput.Length > 1 &&
                unmaskedInput.EndsWith(m_groupDelimiter))
            {
                caretPostion = unmaskedInput.Length - 1;
            }

            EI2020_6e3db result = new EI2020_6e3db(m_formatInvalidChar, strOutput, strMask, caretPostion);

            return result;
        }

        internal class ED2020_6e3db
        {
            private readonly string m_editedString;
            private readonly string m_textBoxString;
            private readonly int m_caretPosition;

            public ED2020_6e3db(string strEditString, string strOldString, int caretPos)
            {
                m_editedString = strEditString ?? String.Empty;
                m_textBoxString = strOldString ?? String.Empty;
                // The caret is clamped to the range 0 to length; a negative caret becomes 0.
                m_caretPosition = Math.Min(caretPos, m_editedString.Length);
                m_caretPosition = Math.Max(m_caretPosition, 0);
            }

            public string EditedString
            {
                get
                {
                    return m_editedString;
                }
            }

            public string TextBoxString
            {
                get
                {
                    return m_textBoxString;
                }
            }

            public int CaretPosition
            {
                get
                {
                    return m_caretPosition;
                }
            }
        }

        internal class EI2020_6e3db
        {
            private readonly char m_maskPlaceHolderChar;
            private readonly string m_newVisibleString;
            private readonly string m_newMask;
            private readonly int m_caretPosition;

            public EI2020_6e3db(char strInvalidChar, string strDisplay, string strMask,
                int iCaret)
            {
                m_maskPlaceHolderChar = strInvalidChar;
                m_newVisibleString = strDisplay ?? String.Empty;
                m_newMask = strMask ?? String.Empty;
                m_caretPosition = iCaret;
                // Display and mask must line up character for character.
                if (m_newVisibleString.Length != m_newMask.Length)
                {
                    throw new ArgumentException();
                }

            }

            public string VisibleString
            {
                get
                {
                    return m_newVisibleString;
                }
            }

            public int CaretPosition
            {
                get
                {
                    return m_caretPosition;
                }
            }

            /// <summary>
            /// Describes what chars correspond to user input and what were added - e.g.delimiters.
            /// </summary>
            public string Mask
            {
                get
                {
                    return m_newMask;
                }
            }

            /// <summary>
            /// Tests if character at the position is user input
            /// </summary>
            public bool IsUserInput(int position)
            {
                if (position < 0 || position >= this.m_newMask.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                char c = (char)this.m_newMask[position];
                // Only the mark counts as non-input. Delimiters in the mask count as user input.
                bool val = !(c == this.m_maskPlaceHolderChar);
                return val;
            }
        }
    }
}
