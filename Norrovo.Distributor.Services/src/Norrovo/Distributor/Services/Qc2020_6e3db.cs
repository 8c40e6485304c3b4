/*
 * Delegate type taking a Qz2020_6e3db target and a Stage and returning bool.
 */
namespace Norrovo.Distributor.Services
{
    delegate bool StageHandler(Qz2020_6e3db target, Stage stage);
}
