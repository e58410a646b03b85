// Stands where Visual Studio's generated Settings.Designer.cs would: the settings that Form1 and
// GlobalData read. User-scoped values are saved per user by set.Save(); SiteUrl is read from
// privavik.exe.config.
using System.Configuration;
using System.Drawing;
using System.Windows.Forms;

namespace privavik.Properties
{
    /// <summary>
    /// Each property reads and writes ApplicationSettingsBase's value store under its own name.
    /// When no saved value exists, the DefaultSettingValue string is converted to the property's
    /// type. For example, "10" becomes the int 10 and "False" the bool false.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the instance so that access to the settings is locked. The single
        /// instance is built when the class is first touched, and Default always returns it.
        /// </summary>
        static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get { return defaultInstance; } }

        public override void Save()
        {
            // Mono writes a value that was only read from its default as an empty one, which the
            // next start can't read back; setting each value once has it written in full.
            foreach (SettingsPropertyValue value in PropertyValues)
                value.PropertyValue = value.PropertyValue;
            // Writes only the user-scoped values, so SiteUrl, which is application-scoped, is
            // never written back by this call.
            base.Save();
        }

        /// <summary>
        /// Colour defaults go through the Color type converter: "64, 64, 64" parses as red, green
        /// and blue, while "Gainsboro" is a named colour.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("64, 64, 64")]
        public Color ButtonCustomColor { get { return (Color)this["ButtonCustomColor"]; } set { this["ButtonCustomColor"] = value; } }

        [UserScopedSetting, DefaultSettingValue("Gainsboro")]
        public Color ButtonTextColor { get { return (Color)this["ButtonTextColor"]; } set { this["ButtonTextColor"] = value; } }

        /// <summary>
        /// An empty default string converts to Color.Empty rather than to a visible colour.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public Color RollTextColor { get { return (Color)this["RollTextColor"]; } set { this["RollTextColor"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string BackgroundImagePath { get { return (string)this["BackgroundImagePath"]; } set { this["BackgroundImagePath"] = value; } }

        /// <summary>
        /// Stored by enum name. "None" draws the background image at its own size from the top left
        /// corner.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("None")]
        public ImageLayout BackgroundLayout { get { return (ImageLayout)this["BackgroundLayout"]; } set { this["BackgroundLayout"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Logs { get { return (bool)this["Logs"]; } set { this["Logs"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Golden { get { return (bool)this["Golden"]; } set { this["Golden"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Garant { get { return (bool)this["Garant"]; } set { this["Garant"] = value; } }

        /// <summary>
        /// GoldenTests types 0, abc and 100 into the form and this value stays at its default of
        /// 10, whereas 25 is taken; the form accepts only 1 to 99.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("10")]
        public int GarantValue { get { return (int)this["GarantValue"]; } set { this["GarantValue"] = value; } }

        /// <summary>
        /// The running count of plain rolls. A golden roll sets it back to 0, a plain one raises
        /// it, and GoldenTests checks that it survives a restart.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int GarantCount { get { return (int)this["GarantCount"]; } set { this["GarantCount"] = value; } }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool Voice { get { return (bool)this["Voice"]; } set { this["Voice"] = value; } }

        [UserScopedSetting, DefaultSettingValue("3")]
        public int SpeechSpeed { get { return (int)this["SpeechSpeed"]; } set { this["SpeechSpeed"] = value; } }

        /// <summary>
        /// A path under lists/ without the extension, so "extra/extra" names lists/extra/extra.dat.
        /// Picking another list in the custom editor rewrites it, for example to "extra/shooters".
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("extra/extra")]
        public string ExtraListPath { get { return (string)this["ExtraListPath"]; } set { this["ExtraListPath"] = value; } }

        /// <summary>
        /// The title shown on the custom list's button and platform label. The editor's title box
        /// starts with this text, and OK stores the new one.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("<Custom>")]
        public string ExtraTitle { get { return (string)this["ExtraTitle"]; } set { this["ExtraTitle"] = value; } }

        [UserScopedSetting, DefaultSettingValue("")]
        public string ExtraIconPath { get { return (string)this["ExtraIconPath"]; } set { this["ExtraIconPath"] = value; } }

        /// <summary>
        /// Application-scoped, so it has no setter and Save never writes it. GlobalData.site_url
        /// copies it once, and the tests overwrite that field with their local server's address.
        /// </summary>
        [ApplicationScopedSetting, DefaultSettingValue("http://rollmachine.example")]
        public string SiteUrl { get { return (string)this["SiteUrl"]; } }
    }
}
