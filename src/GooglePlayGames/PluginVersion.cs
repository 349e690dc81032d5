namespace GooglePlayGames
{
    /// <summary>
    /// Metadata about this plugin.
    /// </summary>
    public class PluginVersion
    {
        /// <summary>
        /// The version, as an integer from 0 to 99999.
        /// </summary>
        public const int VersionInt = 2306;

        /// <summary>
        /// The version, as a string (e.g. "1.2.12").
        /// </summary>
        public const string VersionString = "0.9.02";

        /// <summary>
        /// The version code of the minimum version of GMS Core required by this plugin.
        /// Note this is an int64 to allow for future expansion.
        /// </summary>
        public const long MinGmsCoreVersionCode = 4452000;

    }
}
