/*
 * Holds a product and title read in that order from an SReader; the byte-array constructor passes
 * its bytes to the inherited XmlInit.
 */
using Microsoft.Licensing.HelperTypes;

class CF2020_6e3db : Eh2020_6e3db
{
    private string title;
    private string product = string.Empty;

    public CF2020_6e3db() { }
    public CF2020_6e3db(string title) { this.title = title; }
    public CF2020_6e3db(byte[] rg) { XmlInit(rg); }
    public string Title { get { return title; } }

    public override void XmlParser(SReader reader)
    {
        // Product precedes title in the stream, so swapping these reads swaps the values.
        product = reader.Read();
        title = reader.Read();
    }
}
