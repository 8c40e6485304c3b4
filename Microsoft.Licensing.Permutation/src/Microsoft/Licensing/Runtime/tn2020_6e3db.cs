/*
 * Implements FK's ure as an identity: the given string is returned unchanged.
 */
namespace Microsoft.Licensing.Runtime
{
class tn2020_6e3db : FK2020_6e3db
{
	string FK2020_6e3db.ure(string bqe)
	{
		return bqe;
	}

    public tn2020_6e3db()
    {
    }
}
}
