/*
 * Declares paired load and save contracts over streams and XML. Only the stream pair is
 * COM-visible; the XML pair takes XmlReader and XmlWriter and is hidden from COM.
 */
namespace Microsoft.Licensing {
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Xml;

    [Guid("2DA58B12-B4D5-418c-B3FD-6B9044288B49")]
    [ComVisible(true)]
    public interface IStreamLoadable {
        void LoadFromStream(Stream stream);
    }

    [Guid("E0A3E1F2-AEF1-4aa4-AD56-00FF8B4B1F2A")]
    [ComVisible(true)]
    public interface IStreamWriteable {
        void WriteToStream(Stream stream);
    }

    [ComVisible(false)]
    public interface IXmlReadable {
        void ReadXml(XmlReader oReader);
    }

    [ComVisible(false)]
    public interface IXmlWriteable {
        void WriteXml(XmlWriter oWriter);
    }
}
