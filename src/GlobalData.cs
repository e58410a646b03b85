using System.Diagnostics;

namespace privavik
{
    /// <summary>
    /// Values shared by Form1 and CheckUpdates: the update server's address, the local version and
    /// the link of the description shown last.
    /// </summary>
    public static class GlobalData
    {
        public static string site_url = Properties.Settings.Default.SiteUrl;
        public static FileVersionInfo norrifen_ver;
        public static string url;
    }
}
