/*
 * Writes a usage audit trail by diffing two snapshots of lessee contexts, matched on the bytes of
 * their instance hash. Contexts only in the old snapshot log a release and then a close. Contexts
 * only in the new one log an open and then an acquire. Contexts in both log just the features that
 * changed. Each event is one info line of display name, event type and comma-joined features,
 * written through a logger that the factory below sets up with a size-rolling CSV file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;

namespace Norrovo.Distributor.Services.Allocation.Repository
{
    class AllocationOperationAudit : IDisposable
    {
        private readonly ILog _log;

        public AllocationOperationAudit(ILog log)
        {
            _log = log;
        }

        public void Audit(IEnumerable<KnownContext> current, IEnumerable<KnownContext> next)
        {
            // A null current means there is no earlier state, so every next context is logged as
            // opened, then as having acquired its features.
            if (current == null)
            {
                foreach (var context in next)
                {
                    Write(context.Context.DisplayName, UsageEventType.OpenSession);
                    Write(context.Context.DisplayName, UsageEventType.Acquired, context.Features);
                }
                return;
            }
            // Releases are written first, then new contexts, then feature changes on contexts
            // present in both snapshots.
            AuditReleases(current, next);
            AuditAcquires(current, next);
            AuditIntersection(current, next);
        }

        private void AuditReleases(IEnumerable<KnownContext> current, IEnumerable<KnownContext> next)
        {
            // Except also collapses contexts that share an instance hash, so each is logged once.
            var relevantCurrent = current.Except(next, new HasEqualInstanceHash()).ToArray();
            foreach (var relevantContext in relevantCurrent)
            {
                Write(relevantContext.Context.DisplayName, UsageEventType.Released,
                      relevantContext.Features);
                Write(relevantContext.Context.DisplayName, UsageEventType.CloseSession);
            }
        }

        private void AuditAcquires(IEnumerable<KnownContext> current, IEnumerable<KnownContext> next)
        {
            var relevantNext = next.Except(current, new HasEqualInstanceHash());
            foreach (var relevantContext in relevantNext)
            {
                Write(relevantContext.Context.DisplayName, UsageEventType.OpenSession);
                Write(relevantContext.Context.DisplayName, UsageEventType.Acquired, relevantContext.Features);
            }
        }

        private void AuditIntersection(IEnumerable<KnownContext> current, IEnumerable<KnownContext> next)
        {
            var intersection = current.Intersect(next, new HasEqualInstanceHash());
            foreach (var i in intersection)
            {
                // Single throws if next holds several contexts with this instance hash; removed
                // features are those the new list lacks.
                var removedFeatures = i.Features.Except(next.Single(x => x.Context.InstanceHash.SequenceEqual(i.Context.InstanceHash)).Features);
                if(removedFeatures.Any())
                    Write(i.Context.DisplayName, UsageEventType.Released,
                          removedFeatures.ToArray());
                // Example: old {A,B} and new {B,C} log Released A, then Acquired C; an unchanged
                // list logs nothing.
                var addedFeatures = next.Single(x => x.Context.InstanceHash.SequenceEqual(i.Context.InstanceHash))
                       .Features.Except(i.Features);

                if(addedFeatures.Any())
                    Write(i.Context.DisplayName, UsageEventType.Acquired,
                          addedFeatures.ToArray());
            }
        }

        private void Write(string lesseeDisplayName, UsageEventType open, string[] features = null)
        {
            if (features == null)
            {
                _log.Info(String.Format("{0},{1}", lesseeDisplayName, open));
                return;
            }
            // Aggregate throws on an empty array; features {A,B,C} give a message such as
            // Desk1,Acquired,A,B,C.
            _log.Info(String.Format("{0},{1},{2}", lesseeDisplayName, open, features.Aggregate((s, s1) => string.Join(",", s, s1))));
        }

        void IDisposable.Dispose()
        {
            // Appenders are closed before removal, so output buffered while immediate flush is off
            // gets written out.
            var logger = (Logger)_log.Logger;
            foreach (var appender in logger.Appenders)
            {
                appender.Close();
            }

            logger.RemoveAllAppenders();
        }

        /// <summary>
        /// Matches contexts only on instance-hash bytes; features and the other identity fields are
        /// ignored.
        /// </summary>
        class HasEqualInstanceHash : IEqualityComparer<KnownContext>
        {
            bool IEqualityComparer<KnownContext>.Equals(KnownContext x, KnownContext y)
            {
                var equals = x.Context.InstanceHash.SequenceEqual(y.Context.InstanceHash);
                return equals;
            }

            int IEqualityComparer<KnownContext>.GetHashCode(KnownContext obj)
            {
                // Equal byte sequences give equal hashes: bytes {1,2} give 17*23+1=392, then
                // 392*23+2=9018.
                int hash = 17;
                foreach (var b in obj.Context.InstanceHash)
                {
                    hash = hash * 23 + b.GetHashCode();
                }
                return hash;
            }
        }
    }

    static class AllocationOperationAuditLoggerFactory
    {
        internal static ILog GetLogger()
        {
            var hier = (Hierarchy)LogManager.GetRepository();
            // This threshold applies to the whole default repository, not only the Usage logger.
            hier.Threshold = log4net.Core.Level.Info;

            var logger = hier.LoggerFactory.CreateLogger(hier, "Usage");
            logger.Hierarchy = hier;
            logger.AddAppender(CreatorAppender("Usage", @".\Usage\"));

            logger.Repository.Configured = true;
            logger.Level = log4net.Core.Level.Info;

            return new log4net.Core.LogImpl(logger);
        }

        private static IAppender CreatorAppender(string name, string relativePath)
        {
            var layout = new log4net.Layout.PatternLayout
            {
                ConversionPattern = "%utcdate{dd-MM-yyyy HH:mm:ss}, %message%newline"
            };
            layout.ActivateOptions();

           // The file name takes today's local date once, when the appender is built. Files roll
           // at 1 MB with up to 45 backups, and the minimal lock holds the file only while
           // writing.
           var appender = new RollingFileAppender
            {
                Name = name,
                File = relativePath + "Usage" + DateTime.Today.ToString("yyyy-MM-dd") + ".csv",
                AppendToFile = true,
                CountDirection = 1,
                ImmediateFlush = false,
                MaxSizeRollBackups = 45,
                RollingStyle = RollingFileAppender.RollingMode.Size,
                MaximumFileSize = "1MB",
                Layout = layout,
                LockingModel = new FileAppender.MinimalLock()
            };
            appender.ActivateOptions();

            return appender;
        }
    }
}
