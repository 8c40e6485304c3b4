/*
 * Immutable holder of a lessee's display name, set only at construction.
 */
namespace Norrovo.Distributor.Services.Allocation.Reports
{
	public class Lessee
	{
	    private string name;
	    public Lessee(string displayName)
	    {
	        DisplayName = displayName;
	    }

	    public string DisplayName
	    {
	        get { return name; }
	        private set { name = value; }
	    }
	}
}
