/*
 * Exposes four user-scoped settings through ApplicationSettingsBase. Each property reads and
 * writes the indexer under its own name, on one shared Default instance.
 */
using System.Configuration;

namespace QuavaNex.VisualStudio.CATSCMBase.Properties
{
    /// <summary>
    /// User settings of the workspace tools
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that settings access from several threads is
        /// serialized.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Reviewer
        {
            get { return (string)this["Reviewer"]; }
            set { this["Reviewer"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CoReviewer
        {
            get { return (string)this["CoReviewer"]; }
            set { this["CoReviewer"] = value; }
        }

        /// <summary>
        /// Defaults to 0 until the user saves a value. The indexer's boxed value is cast back to
        /// int.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int mkmkflag
        {
            get { return (int)this["mkmkflag"]; }
            set { this["mkmkflag"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Exe
        {
            get { return (string)this["Exe"]; }
            set { this["Exe"] = value; }
        }
    }
}
