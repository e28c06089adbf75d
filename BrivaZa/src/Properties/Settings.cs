namespace BrivaZa.Properties
{
    /// <summary>
    /// The user's settings, kept between runs (defaults in App.config).
    /// </summary>
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that reads and writes from several threads are
        /// serialized.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        /// <summary>
        /// This is one shared instance. User-scoped values reach disk only when Save is called.
        /// </summary>
        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// The display language, a Languages name.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("English")]
        public string Language
        {
            // The indexer key must match the property name exactly, or the lookup fails.
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }

        /// <summary>
        /// The report header fields below are user-scoped, so each Windows user keeps their own
        /// values. All of them default to empty.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ReportOperatorName
        {
            get { return (string)this["ReportOperatorName"]; }
            set { this["ReportOperatorName"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ReportCompany
        {
            get { return (string)this["ReportCompany"]; }
            set { this["ReportCompany"] = value; }
        }

        /// <summary>
        /// The path is stored as given; nothing here checks that the file exists.
        /// </summary>
        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string CompanyLogoPath
        {
            get { return (string)this["CompanyLogoPath"]; }
            set { this["CompanyLogoPath"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ReportAddress1
        {
            get { return (string)this["ReportAddress1"]; }
            set { this["ReportAddress1"] = value; }
        }

        [System.Configuration.UserScopedSetting]
        [System.Configuration.DefaultSettingValue("")]
        public string ReportAddress2
        {
            get { return (string)this["ReportAddress2"]; }
            set { this["ReportAddress2"] = value; }
        }
    }
}
