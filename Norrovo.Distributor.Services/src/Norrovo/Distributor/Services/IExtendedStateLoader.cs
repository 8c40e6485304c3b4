/*
 * Extends IStateLoader with LoadExtended, which takes a QU2020_6e3db state.
 */
using Microsoft.Licensing.Permutation_6e3db;
namespace Norrovo.Distributor.Services
{
    interface IExtendedStateLoader : IStateLoader
    {
        void LoadExtended(QU2020_6e3db state);
    }
}
