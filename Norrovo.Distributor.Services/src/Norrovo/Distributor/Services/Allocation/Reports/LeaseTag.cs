/*
 * Immutable key/value pair for a lease, with both strings fixed at construction through private
 * setters.
 */
namespace Norrovo.Distributor.Services.Allocation.Reports
{
	public class LeaseTag
    {
	    private string tagValue;
	    private string tagKey;

	    public LeaseTag(string key, string value)
	    {
	        Key = key;
	        Value = value;
	    }

	    public string Value
	    {
	        get { return tagValue; }
	        private set { tagValue = value; }
	    }

	    public string Key
	    {
	        get { return tagKey; }
	        private set { tagKey = value; }
	    }
	}
}
