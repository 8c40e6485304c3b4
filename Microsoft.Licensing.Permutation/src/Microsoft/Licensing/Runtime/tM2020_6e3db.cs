/*
 * Builds an array of acp instructions by calling the inherited sbv once per slot, filling the
 * slots in index order.
 */
using Microsoft.Licensing.Utils;

namespace Microsoft.Licensing.Runtime
{
	class tM2020_6e3db : FT2020_6e3db
    {
		#region Section: Creation
		public tM2020_6e3db(BinaryObjectReader acn, FB2020_6e3db aco) : base(aco, acn)
		{
		}
		#endregion

		internal Lz2020_6e3db[] gye(int acp)
		{
			Lz2020_6e3db[] ta = new Lz2020_6e3db[acp];
			for (int a0 = 0; a0 < acp; a0++)
			{
				ta[a0] = sbv();
			}

			return ta;
		}
	}
}
