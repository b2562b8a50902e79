namespace ElderlyInfirmRota
{
    /// <summary>
    /// These file names and preference keys match what is already stored on the device, so changing
    /// a value orphans existing files or settings.
    /// </summary>
    public static class Defaults
    {
        /// <summary>
        /// The app directory name as it will appear in documents
        /// </summary>
        public const string AppDirectoryName = "ElderlyAndInfirmRota";

        /// <summary>
        /// The directory name for the styles path under elder & infirm directory in user documents
        /// </summary>
        public const string StylesDirectoryName = "Styles";

        /// <summary>
        /// The name of the custom elderly and infirm template
        /// </summary>
        public const string ElderlyInfirmTemplateFileName = "ElderlyInfirm-Schedule-v1.xsl";

        /// <summary>
        /// The name of the elderly and infirm xsl file
        /// </summary>
        public const string ElderlyInfirmTemplateFileTitle = "ElderlyInfirm-Schedule-v1";

        /// <summary>
        /// The name of the default corresponding elderly and infirm stylesheet
        /// </summary>
        public const string ElderlyInfirmStylesheetFileName = "ElderlyInfirm-Schedule-v1.css";

        /// <summary>
        /// The name of the elderly and infirm schedule css file
        /// </summary>
        public const string ElderlyInfirmStylesheetFileTitle = "ElderlyInfirm-Schedule-v1";

        /// <summary>
        /// The name of the elderly and infirm schedule xml database file
        /// </summary>
        public const string ElderlyInfirmDatabaseFileName = "ElderlyInfirmRotaData.xml";

        /// <summary>
        /// The title of the elderly and infirm schedule database file without the extension
        /// </summary>
        public const string ElderlyInfirmDatabaseFileTitle = "ElderlyInfirmRotaData";

        /// <summary>
        /// The preference key for the number of months
        /// </summary>
        public const string PrefNumberMonths = "NumberMonths";

        /// <summary>
        /// The preference key for the minimum number of publishers
        /// </summary>
        public const string PrefNumberPublishers = "NumberPublishers";

        /// <summary>
        /// The preference key for starting month
        /// </summary>
        public const string PrefStartingMonth = "StartingMonth";

        /// <summary>
        /// The preference key for starting publisher
        /// </summary>
        public const string PrefStartingPublisher = "StartingPublisher";

        /// <summary>
        /// The preference key for the selected schedule style
        /// </summary>
        public const string PrefStyleSheet = "StyleSheet";

        /// <summary>
        /// The preference key for the app theme in the settings page
        /// </summary>
        public const string PrefAppTheme = "AppTheme";

        /// <summary>
        /// The tag for menu item representing Auto mode theme, also to be used as index and icon variable
        /// </summary>
        public const int TagMenuItemAppearanceAuto = 1000;

        /// <summary>
        /// The tag for menu item representing Light mode theme, also to be used as index and icon variable
        /// </summary>
        public const int TagMenuItemAppearanceLight = 1001;

        /// <summary>
        /// The tag for menu item representing Dark mode theme, also to be used as index and icon variable
        /// </summary>
        public const int TagMenuItemAppearanceDark = 1002;
    }
}
