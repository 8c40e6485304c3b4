/*
 * Six named stages, from Initial through Loading and Validating, to Validated or Failed.
 */
namespace Norrovo.Distributor.Services
{
    enum Stage
    {
        Initial,
        Loading,
        Loaded,
        Validating,
        Validated,
        Failed
    }
}
