/*
 * Persists app preferences as key/value pairs in the store returned by CrossSettings.Current. Each
 * property reads its key with a default for when the key is missing and writes through
 * AddOrUpdateValue, so values survive restarts and a set is seen by the next get.
 */
using System.Globalization;
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace CaldeNo.Helpers
{
    public static class Settings
    {
        private const string SettingsKey = "settings_key";
        private const string FirstAppKey = "first_app_key";
        private const string LanguageKey = "language_key";
        private const string VersionBootstrapKey = "version_bootstrap_key";
        private const string IsUpdatedBootstrapKey = "is_updated_bootstrap_key";
        private static readonly string SettingsDefault = string.Empty;
        private static readonly bool FirstAppDefault = true;
        /// <summary>
        /// Taken from the current culture when the class is first used, e.g. "fr" on a French
        /// device; MultiLanguage.Initialize later replaces codes other than "pt" and "en" by
        /// storing "en".
        /// </summary>
        private static readonly string LanguageDefault = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        private static readonly string VersionBootstrapDefault = string.Empty;
        private static readonly bool IsUpdatedBootstrapDefault = false;

        /// <summary>
        /// Resolved on every access rather than cached in a field.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Settings
        /// </summary>
        public static string GeneralSettings
        {
            get => AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            set => AppSettings.AddOrUpdateValue(SettingsKey, value);
        }

        /// <summary>
        /// FirstApp
        /// </summary>
        public static bool FirstApp
        {
            // True until UpdateBootstrap succeeds once; while true, MultiLanguage returns the
            // welcome and first-install loading texts.
            get => AppSettings.GetValueOrDefault(FirstAppKey, FirstAppDefault);
            set => AppSettings.AddOrUpdateValue(FirstAppKey, value);
        }

        /// <summary>
        /// DisplayLanguage
        /// </summary>
        public static string DisplayLanguage
        {
            get => AppSettings.GetValueOrDefault(LanguageKey, LanguageDefault);
            set => AppSettings.AddOrUpdateValue(LanguageKey, value);
        }

        /// <summary>
        /// VersionBootstrap
        /// </summary>
        public static string VersionBootstrap
        {
            // Empty until the first successful bootstrap, then the server's version; it is
            // appended to the version and sqlite query strings, so an empty value sends "version="
            // with nothing after it.
            get => AppSettings.GetValueOrDefault(VersionBootstrapKey, VersionBootstrapDefault);
            set => AppSettings.AddOrUpdateValue(VersionBootstrapKey, value);
        }

        /// <summary>
        /// IsUpdatedBootstrap
        /// </summary>
        public static bool IsUpdatedBootstrap
        {
            // Set true only by a successful UpdateBootstrap and false when the SQLite update
            // fails; while false, BootstrapData.Init keeps asking for a connection instead of
            // letting the app continue.
            get => AppSettings.GetValueOrDefault(IsUpdatedBootstrapKey, IsUpdatedBootstrapDefault);
            set => AppSettings.AddOrUpdateValue(IsUpdatedBootstrapKey, value);
        }
    }
}
