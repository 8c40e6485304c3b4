/*
 * Declares callback signatures for session events, abandoned method execution, missing licenses
 * and pre-evaluation reminders; the ref parameters let a handler write a return value, a handled
 * flag or a cancel flag back to whoever raised it.
 */
namespace Microsoft.Licensing {
    using System.Reflection;

    public delegate void LicenseSessionEvent(ILicenseSession session);

    public delegate void MethodExecutionAbandonedHandler(MethodBase method, string message, ref object returnValue, ref bool handled);

    public delegate void NoLicenseHandler(object sender, NoLicenseHandlerArgs e);

    public delegate void PreEvaluationReminderHandler(ref bool cancel);
}
