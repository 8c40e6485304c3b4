/*
 * Entry point that hands a HostService with a trace-based log sink factory to ServiceBase.Run.
 */
using System.ServiceProcess;
using Norrovo.Distributor.Core.Logging;

internal static class Program
{
    static void Main()
    {
        ServiceBase.Run(new Norrovo.Distributor.Host.HostService(SystemDiagnosticsTraceLogSinkFactory.Instance));
    }
}
