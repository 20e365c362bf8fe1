/*
 * Shared string constants for registry locations, status text, application names, folder names and
 * ini file names. Members declared static rather than const, such as Stomat and AppSetupIni, can
 * be reassigned at run time, and that changes AppType detection and the ini paths built in
 * GlobalSettingsManager.
 */
namespace DraveMex.Constants
{
    public static class GlobalConstants
    {
        public const string SelveTec = "SelveTec";
        public const string Runtime = "Runtime";
        /// <summary>
        /// Resolves to "SOFTWARE\SelveTec". ReadRoamingPathFromRegistry opens it under
        /// HKEY_CURRENT_USER.
        /// </summary>
        public const string RegistryRoot = "SOFTWARE\\" + SelveTec;
        public const string KEY_AppRoaming = "AppRoaming";
        public const string Test_eRP = "Test_eRP";
        public const string SuperVisorSSWIdent = "000";

        #region Constants

        #region GENERAL
        public const string Ok = "OK";
        public const string Error = "Err";
        public const string True = "true";
        public const string False = "false";

        public static string Stomat = "Stomat";
        public static string Labo = "Labo";
        public static string Labora = "Labora";
        #endregion

        #region Folders
        public const string BinFolder = "BIN\\";
        public const string VykazyFolder = "VYKAZY\\";
        public const string TempFolder = "TEMP\\";
        public const string CheckSumsFileName = "CheckSums.xml";
        public const string StomatBin = "Stomat.bin";
        public const string LaboraBin = "Labora.bin";

        #endregion

        /// <summary>
        /// GlobalSettingsManager prefixes this name with the first letter of the AppType.
        /// </summary>
        public static string AppSetupIni = "Setup.ini";
        public static string AppClienPoolIniPath = "ApCSpool.ini";
        public static string AppServerPoolIniPath = "ApSpool.ini";

        public static string NormalizedDateFormat = "yyyyMMdd";

        #endregion
    }
}
