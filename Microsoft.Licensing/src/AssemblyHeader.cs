using System.Xml.Serialization;
using Microsoft.Licensing.Utils;
using Microsoft.Licensing;

/// <summary>
/// Class used for deserialization of 
/// a protected assembly header section.
/// </summary>
internal class AssemblyHeader : VersionedSerializable
{
    #region Fields
    /// <summary>
    /// Read from the header but never exposed. It is kept so the two strings are read in their
    /// stored order.
    /// </summary>
    private string m_publicToken = string.Empty;

    /// <summary>
    /// Vendor URL
    /// </summary>
    private string m_vendorURL;

    #endregion Fields

    #region Construction

    /// <summary>
    /// Parameterless constructor for deserialization; both strings keep their defaults until Handle
    /// runs.
    /// </summary>
    public AssemblyHeader()
    {
    }

    /// <summary>
    /// Creates a header for the given vendor URL.
    /// </summary>
    public AssemblyHeader
    (
         string vendorURL
    )
    {
        
        m_vendorURL = vendorURL;

    }

    /// <summary>
    /// Used for deserialization of the assembly header
    /// from a binary resource. 
    /// </summary>
    public AssemblyHeader(byte[] headerSerializedContent)
    {
        // Deserialization ends up in Handle, which fills the fields from the bytes.
        DeserializeFromBytes(headerSerializedContent);
    }

    #endregion Construction

    #region  Properties
    /// <summary>
    /// Returns the vendor URL that was read from the header, or the one passed to the constructor.
    /// </summary>
    public string HeaderText
    {
        get 
        { 
            return m_vendorURL; 
        }
    }

    #endregion  Properties


    #region Overrides

    public override void Handle
    (
        BinaryObjectReader reader
    )
    {

        // The order of these reads is the stored layout: the token first, then the vendor URL.
        // Swapping them would put each value in the wrong field.
        m_publicToken = reader.ReadString();
        m_vendorURL = reader.ReadString();
    }

    #endregion Overrides
} // class AssemblyHeader
