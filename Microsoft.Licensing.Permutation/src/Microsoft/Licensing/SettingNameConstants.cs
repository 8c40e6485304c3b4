namespace Microsoft.Licensing
{
    /// <summary>
    /// Setting Name Constants.
    /// These are constant values for setting names.
    /// </summary>
    public class SettingNameConstants
    {
        /// <summary>
        /// Setting name for flag telling if redirecting machine settings to user settings.
        /// </summary>
        public const string STR_RedirectMachineToUser = "RedirectMachineToUser";
    }
}
