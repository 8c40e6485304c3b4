/// <summary>
/// Passes the base class a QY2020_6e3db built over the bytes, along with parent.
/// </summary>
internal class ByteArraySource : QI2020_6e3db {
    internal ByteArraySource(byte[] data, QN2020_6e3db parent)
        : base(new QY2020_6e3db(data), parent){}
}
