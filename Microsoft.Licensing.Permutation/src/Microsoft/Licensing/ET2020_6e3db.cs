using System;
using System.Globalization;

using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing
{
    /// <summary>
    /// Defines what does the activation key format specify/require
    /// </summary>
    internal class ET2020_6e3db
    {
        private readonly int m_totalDigits;
        private readonly int m_digitsPerGroup;

        public ET2020_6e3db(int totalDigits, int digitsPerGroup)
        {
            m_totalDigits = totalDigits;
            m_digitsPerGroup = digitsPerGroup;
        }

        /// <summary>
        /// Number of digits allowed encoded in the format. N total digits.
        /// </summary>
        public int TotalDigits
        {
            get
            {
                return m_totalDigits;
            }
        }

        /// <summary>
        /// Number of digits per group. G digits per group.
        /// </summary>
        public int DigitsPerGroup
        {
            get
            {
                return m_digitsPerGroup;
            }
        }

        public static ET2020_6e3db fromFormat(ActivationKeyFormat format) {
            // Only the default format is supported: 25 digits in groups of 5. Anything else throws
            // a plain Exception.
            if (format == default(ActivationKeyFormat)) {
                return new ET2020_6e3db(25, 5);
            }
            throw new Exception(String.Format(CultureInfo.InvariantCulture, "Unsupported activation key format [{0}]", format));
        }
    }
}
