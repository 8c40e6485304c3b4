/*
 * Adapts a UW2020_6e3db tag to ICustomTag, returning its uud field as Name and uue as Value on
 * every access.
 */
namespace Microsoft.Licensing
{
    internal class oR2020_6e3db : ICustomTag
    {
        private UW2020_6e3db m_tag;
        public oR2020_6e3db(UW2020_6e3db tag)
        {
            m_tag = tag;
        }

        public string Name
        {
            get
            {
                return m_tag.uud;
            }
        }

        public string Value
        {
            get
            {
                return m_tag.uue;
            }
        }
    }
}
