/*
 * Contract with one Load method accepting a Qs2020_6e3db state value.
 */
namespace Norrovo.Distributor.Services
{
    interface IStateLoader
    {
        void Load(Qs2020_6e3db state);
    }
}
