/*
 * Renews licenses that are marked renewable and whose expiry has passed, asking LicenseRequestor
 * for each activation key in turn. Renew guards each run with a non-blocking lock. RenewLicenses
 * first builds the full eligible list and then requests each license, logging and swallowing
 * failures so one bad license does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Norrovo.Distributor.Core.Logging;
using Norrovo.Distributor.Services.Core.License;

internal class LicenseRenewer
{
    private readonly LogSink log;

    private readonly LicenseRequestor licenseRequestor;

    private readonly im2052_6e3db licenseSource;

    private readonly object renewLock = new object();

    public LicenseRenewer(
        im2052_6e3db licenseSource,
        LogSink log,
        LicenseRequestor licenseRequestor)
    {
        this.log = log;
        this.licenseRequestor = licenseRequestor;
        this.licenseSource = licenseSource;
    }

    /// <summary>
    /// A license is eligible when IsRenewable is set and ExpireDate lies strictly before now; a
    /// renewable license with no expiry date is never picked. Example: expiry 09:00 with now 10:00
    /// qualifies, but expiry exactly 10:00 does not.
    /// </summary>
    private IEnumerable<LicenseDetail> GetLicensesEligibleForRenewal(DateTime now)
    {
        return this.licenseSource.van().Select(license => license.GetLicenseDetail()).Where(detail =>
        {
            if (detail.IsRenewable)
            {
                var expireDate = detail.ExpireDate;
                var limit = now;
                if (expireDate.HasValue)
                    return expireDate.GetValueOrDefault() < limit;
            }

            return false;
        });
    }

    public void Renew(Func<DateTime> getNow)
    {
        // TryEnter returns at once, so an overlapping call logs and exits instead of waiting.
        if (!Monitor.TryEnter(this.renewLock))
        {
            this.log.Info("Skipping renew as already in progress");
            return;
        }

        try
        {
            // getNow is evaluated only after the lock is held.
            this.RenewLicenses(getNow());
        }
        finally
        {
            Monitor.Exit(this.renewLock);
        }
    }

    private void RenewLicenses(DateTime now)
    {
        List<LicenseDetail> list;
        try
        {
            // ToList forces the lazy query here, so errors from the source or from
            // GetLicenseDetail land in this catch.
            list = GetLicensesEligibleForRenewal(now).ToList();
            this.log.Info("LicenseRenewer retrieved {0} licenses eligible for renewal", list.Count);
        }
        catch (Exception ex)
        {
            this.log.Swallowing(ex, "LicenseRenewer failed to retrieve eligible licenses");
            return;
        }

        // Each request has its own try, so a failure is logged and the loop moves on to the next
        // license.
        foreach (var detail in list)
        {
            var key = detail.ActivationKey;
            try
            {
                this.log.Info("Trying to renew license with activation key {0} (expiring on {1})", MaskKey(key), detail.ExpireDate);
                var result = this.licenseRequestor.RequestLicense(key);
                this.log.Info("Renewal for license with activation key {0} finished with result: {1}", MaskKey(key), result.Outcome);
            }
            catch (Exception ex1)
            {
                this.log.Swallowing(ex1, "Failed to renew license with activation key {0}", MaskKey(key));
            }
        }
    }

    /// <summary>
    /// Keeps only the last four characters, so "ABCD-1234" logs as "****1234"; null, empty or
    /// inputs of up to four characters become "****".
    /// </summary>
    private static string MaskKey(string activationKey)
    {
        if (string.IsNullOrEmpty(activationKey) || activationKey.Length <= 4)
            return "****";
        return "****" + activationKey.Substring(activationKey.Length - 4);
    }
}
