/*
 * Supplies the product service address by taking it from the certificate sources and logging it at
 * info level each time it is asked for.
 */
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Core.Settings;
using System;

namespace Norrovo.Distributor.Services
{
    internal class RuntimeProductServiceUriSource : IProductServiceUriSource
    {
        private readonly LogSink _logSink;
        private readonly CertificateSources _certificateSources;

        public RuntimeProductServiceUriSource(LogSink logSink, SettingsReader settingsReader, CertificateSources certificateSources)
        {
            _certificateSources = certificateSources;
            _logSink = logSink;
        } 

        /// <summary>
        /// Each call rereads ServiceUri and writes a log line, so repeated calls repeat the
        /// message.
        /// </summary>
        public Uri ProductService()
        {
            Uri serviceUri = _certificateSources.ServiceUri;

            _logSink.Info("Defaulting Activation ProductService Uri to Runtime-mandated default server: " + serviceUri);

            return serviceUri;
        }
    }
 }
