/*
 * Holds process-wide settings in static properties, filled mainly by ReadConfiguration from
 * GlobalConfiguration.xml, whose root element must be named SelveTec. Path entries are read from a
 * Path attribute and scalar entries from a value attribute, each taken from the first matching
 * element anywhere in the document. The lazy getters such as GetLogPath and GetLogLevel each
 * re-read the file on their own and cache the result in the matching property. The derived ini
 * paths, the registry path and AppType all depend on SettingsPath, AppName and the other values,
 * so SettingsPath should be set and ReadConfiguration called before those are used.
 */
#region

using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using DraveMex.Constants;
using DraveMex.Helpers.Directories;
using DraveMex.Helpers.ParsingHelpers;
using log4net;
using Microsoft.Win32;

#endregion

namespace DraveMex.GlobalSettings
{
    public static class GlobalSettingsManager
    {
        #region Constants

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        public const string GlobalConfigurationFileName = "GlobalConfiguration.xml";
        private const string LogPathConst = "Log";
        private const string RoamingPathConst = "RoamingPath";
        private const string ServerPathConst = "ServerPath";
        private const string StanicePathConst = "StanicePath";
        private const string SSWIdentValueConst = "SSWIdent";
        private const string OtherNCValueConst = "OtherNC";
        private const string SSWNameValueConst = "SSWName";
        private const string StaniceValueConst = "Stanice";
        private const string GnUzivConst = "GnUziv";
        private const string AppNameConst = "AppName";
        private const string PCAliasConst = "PCAlias";
        private const string PathConst = "Path";
        private const string ValueAttributeNameConst = "value";
        private const string NameAttributeNameConst = "Name";
        private const string CenikyPathConst = "CenikyPath";
        private const string LogLevelConst = "Level";
        private const string ConsoleConst = "Console";
        private const string DocumentsPathConst = "DocumentsPath";

        #endregion

        #region Properties
        /// <summary>
        /// With SettingsPath "C:\App", this yields "C:\App\GlobalConfiguration.xml". When
        /// SettingsPath is null or empty, the bare file name is resolved by the file APIs against
        /// the current working directory.
        /// </summary>
        private static string SettingsFilePath
        {
            get
            {
                if (!string.IsNullOrEmpty(SettingsPath))
                {
                    return Path.Combine(SettingsPath, GlobalConfigurationFileName);
                }
                return GlobalConfigurationFileName;
            }
        }

        /// <summary>
        /// Stays 5 until SetParamter assigns "SMTPWaitingInterval".
        /// </summary>
        private static int smtpWaitingInterval = 5;

        public static int SMTPWaitingInterval { get => smtpWaitingInterval; set => smtpWaitingInterval = value; }

        public static string SettingsPath { get; set; }

        public static string LogPath { get; set; }

        public static string LogLevel { get; set; }

        public static string UseConsoleAppender { get; set; }

        public static string CenikyPath { get; set; }

        public static string FullAppName { get; set; }

        public static string AppName { get; set; }

        public static string OtherNCaNet { get; set; }

        public static string OtherNc { get; set; }

        public static string AppNameAndOtherNCaNet => AppName + OtherNCaNet;

        public static string SetSSWIdent { get; set; }

        public static string GnUziv { get; set; }

        public static string SSWName { get; set; }

        /// <summary>
        /// The string concatenation turns null parts into empty text, so this never throws. Before
        /// ReadConfiguration runs, it may be just FullAppName.
        /// </summary>
        public static string RegistryPath => FullAppName + OtherNCaNet;

        public static string ServerPath { get; set; }

        public static string ClientPath { get; set; }

        public static string RoamingPath { get; set; }

        public static string DocumentsPath { get; set; }

        public static string PcAlias { get; set; }

        public static bool IsStanice { get; set; }

        /// <summary>
        /// Prefixes the first letter of the AppType name: Stomat gives "SSetup.ini" and Labo gives
        /// "LSetup.ini". Path.Combine throws when SettingsPath is null.
        /// </summary>
        public static string AppSetupIniPath =>
            Path.Combine(SettingsPath, AppType.ToString()[..1] + GlobalConstants.AppSetupIni);

        public static string AppClienPoolIniPath => Path.Combine(SettingsPath, GlobalConstants.AppClienPoolIniPath ?? "");

        /// <summary>
        /// Combines ServerPath with "BIN\" and the pool file name. Path.Combine throws if
        /// ServerPath has not been assigned.
        /// </summary>
        public static string AppServerPoolIniPath => Path.Combine(ServerPath, GlobalConstants.BinFolder, GlobalConstants.AppServerPoolIniPath ?? "");

        #endregion

        #region Public

        /// <summary>
        /// A cached non-empty value wins. On first use, GetPath may block for 3 seconds if the file
        /// is missing, and its current-directory fallback is then cached, so later calls never
        /// re-read the file. The final return is reached only when the attribute exists but is
        /// empty.
        /// </summary>
        public static string GetLogPath()
        {
            if (!string.IsNullOrEmpty(LogPath))
            {
                return LogPath;
            }

            LogPath = GetPath(LogPathConst);
            if (!string.IsNullOrEmpty(LogPath))
            {
                return LogPath;
            }

            return Environment.CurrentDirectory;
        }

        /// <summary>
        /// Same caching and fallback as GetLogPath, for the CenikyPath element.
        /// </summary>
        public static string GetCenikyPath()
        {
            if (!string.IsNullOrEmpty(CenikyPath))
            {
                return CenikyPath;
            }

            CenikyPath = GetPath(CenikyPathConst);
            if (!string.IsNullOrEmpty(CenikyPath))
            {
                return CenikyPath;
            }

            return Environment.CurrentDirectory;
        }

        /// <summary>
        /// Same caching and fallback as GetLogPath, for the DocumentsPath element.
        /// </summary>
        public static string GetDocumentsPath()
        {
            if (!string.IsNullOrEmpty(DocumentsPath))
            {
                return DocumentsPath;
            }

            DocumentsPath = GetPath(DocumentsPathConst);
            if (!string.IsNullOrEmpty(DocumentsPath))
            {
                return DocumentsPath;
            }

            return Environment.CurrentDirectory;
        }

        /// <summary>
        /// Names are matched exactly, and unknown names are silently ignored. Passing the
        /// configuration file name re-reads the whole file and ignores parameterValue.
        /// </summary>
        public static void SetParamter(string parameterName, string parameterValue)
        {
            switch (parameterName)
            {
                case "SMTPWaitingInterval":
                    SMTPWaitingInterval = parameterValue.ParseAsInt();
                    break;
                case "ClientPath":
                    ClientPath = parameterValue;
                    break;
                case RoamingPathConst:
                    RoamingPath = parameterValue;
                    break;
                case GnUzivConst:
                    GnUziv = parameterValue;
                    break;
                case GlobalConfigurationFileName:
                    ReadConfiguration();
                    break;
            }
        }

        #endregion

        #region Methods

        public static string GetLogLevel()
        {
            // An empty result is not cached, so every call re-reads the file until the Level
            // attribute of the Log element returns something non-empty.
            if (string.IsNullOrEmpty(LogLevel))
            {
                LogLevel = GetElementAttributeValue(LogPathConst, LogLevelConst);
            }

            return LogLevel;
        }

        public static string GetLogInToConsole()
        {
            if (string.IsNullOrEmpty(UseConsoleAppender))
            {
                UseConsoleAppender = GetElementAttributeValue(LogPathConst, ConsoleConst);
            }

            return UseConsoleAppender;
        }

        /// <summary>
        /// Parses the file once and assigns every setting from that one document. Missing path
        /// elements become the current directory, and missing value elements become "". Any
        /// exception is logged and swallowed, which can leave the properties only partly updated.
        /// </summary>
        public static void ReadConfiguration()
        {
            try
            {
                Log.Info("ReadConfiguration: Reading " + SettingsFilePath + "...");
                if (File.Exists(SettingsFilePath))
                {
                    var xDocument = XDocument.Parse(File.ReadAllText(SettingsFilePath));
                    if (xDocument.Root == null || xDocument.Root.Name.LocalName != GlobalConstants.SelveTec)
                    {
                        Log.Error("Invalid format of  " + SettingsFilePath);
                        return;
                    }

                    // A LogPath already set, for example by GetLogPath or by a caller, is kept.
                    // All other properties are overwritten on every call.
                    if (string.IsNullOrEmpty(LogPath))
                    {
                        LogPath = GetPathFromXmlDocument(xDocument, LogPathConst);
                    }

                    CenikyPath = GetPathFromXmlDocument(xDocument, CenikyPathConst);

                    ServerPath = GetPathFromXmlDocument(xDocument, ServerPathConst);
                    DocumentsPath = GetPathFromXmlDocument(xDocument, DocumentsPathConst);
                    ClientPath = GetPathFromXmlDocument(xDocument, StanicePathConst);
                    RoamingPath = GetPathFromXmlDocument(xDocument, RoamingPathConst);
                    SetSSWIdent = GetElementValueAttribute(xDocument, SSWIdentValueConst);
                    SSWName = GetElementValueAttribute(xDocument, SSWNameValueConst);
                    IsStanice = GetElementValueAttribute(xDocument, StaniceValueConst).ParseAsBool();
                    OtherNc = GetElementValueAttribute(xDocument, OtherNCValueConst);
                    // For example, OtherNc "X" with IsStanice true gives "X.NET". When IsStanice
                    // is false, the value is just "X".
                    OtherNCaNet = IsStanice ? OtherNc + ".NET" : OtherNc;
                    GnUziv = GetElementValueAttribute(xDocument, GnUzivConst);
                    AppName = GetElementValueAttribute(xDocument, AppNameConst);
                    WebCredentials = CreateWebCredentials(AppType);
                    PcAlias = GetElementAttributeValue(xDocument, PCAliasConst, NameAttributeNameConst);
                }
                else
                {
                    Log.Error("Settings file: " + SettingsFilePath + " does not exist...");
                }
            }
            catch (Exception e)
            {
                Log.Error("ReadConfiguration failed...", e);
            }
        }

        #region RegistryMethods

        public static string ReadRoamingPathFromRegistry()
        {
            try
            {
                // Opens HKEY_CURRENT_USER\SOFTWARE\SelveTec\{RegistryPath}\Directories. A missing
                // key makes rootKey null, and the method falls through to an empty string.
                using (var rootKey = Registry.CurrentUser.OpenSubKey(GlobalConstants.RegistryRoot + "\\" + RegistryPath + "\\" + "Directories" + "\\"))
                {
                    object key = rootKey?.GetValue(GlobalConstants.KEY_AppRoaming);
                    if (key != null)
                    {
                        // A value that is not a string gives null here rather than an empty
                        // string.
                        return key as string;
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Reading installed value from registry failed...", e);
                return string.Empty;
            }

            return string.Empty;
        }

        #endregion

        #endregion

        #region XML reader functions

        /// <summary>
        /// Descendants searches the whole tree, not only direct children of the root. Only the
        /// first match is read, and a missing element or attribute gives "".
        /// </summary>
        private static string GetElementValueAttribute(XDocument xDocument, string elementName)
        {
            try
            {
                if (xDocument.Root != null)
                { 
                    return xDocument.Root.Descendants(elementName).FirstOrDefault()?.Attribute(ValueAttributeNameConst)?.Value ?? string.Empty;
                }

                Log.Error("Root for " + SettingsFilePath + " does not exist...");
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.Error("Reading attribute value of " + elementName + " from " + SettingsFilePath + " failed...", e);
                return string.Empty;
            }
        }

        private static string GetElementAttributeValue(XDocument xDocument, string elementName, string attributeName)
        {
            try
            {
                if (xDocument.Root != null)
                {
                    return xDocument.Root.Descendants(elementName).FirstOrDefault()?.Attribute(attributeName)?.Value ?? string.Empty;
                }

                Log.Error("Root for " + SettingsFilePath + " does not exist...");
                return string.Empty;
            }
            catch (Exception e)
            {
                Log.Error("Reading attribute value of " + elementName + " from " + SettingsFilePath + " failed...", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Re-reads the file on each call. It returns "" when the file is missing or reading fails,
        /// and does not retry the way GetPath does.
        /// </summary>
        private static string GetElementAttributeValue(string elementName, string attributeName)
        {
            try
            {
                Log.Info("GetElementAttributeValue: Reading " + SettingsFilePath + "...");
                if (File.Exists(SettingsFilePath))
                {
                    string attribute = GetAttributeFromElement(elementName, attributeName);
                    Log.Info("...attribute " + attributeName + " in " + elementName + " found - value: " + attribute);
                    return attribute;
                }
                Log.Warn("GetElementAttributeValue: " + SettingsFilePath + " was not found");
            }
            catch (Exception e)
            {
                Log.Error("Reading attribute " + attributeName + " of " + elementName + " from " + SettingsFilePath + " failed...", e);
            }

            return string.Empty;
        }

        private static string GetAttributeFromElement(string elementName, string attributeName)
        {
            var xDocument = XDocument.Parse(File.ReadAllText(SettingsFilePath));
            // A wrong or missing root returns the current directory even though an attribute
            // value, not a path, was requested.
            if (xDocument.Root == null || xDocument.Root.Name.LocalName != GlobalConstants.SelveTec)
            {
                return Environment.CurrentDirectory;
            }

            return xDocument.Root.Descendants(elementName).FirstOrDefault()?.Attribute(attributeName)?.Value ?? string.Empty;
        }

        /// <summary>
        /// When the file is missing, it waits 3 seconds on the calling thread and checks once more.
        /// A missing file, a read failure or a parse failure all end in the current directory.
        /// </summary>
        private static string GetPath(string pathName)
        {
            try
            {
                Log.Info("Reading " + SettingsFilePath + "...");
                if (File.Exists(SettingsFilePath))
                {
                    return GetPathFromXmlDocument(pathName);
                }
                Log.Warn(SettingsFilePath + " was not found");
                Log.Warn("Trying to wait 3 secs and check again because of antivir block");
                Thread.Sleep(3000);
                if (File.Exists(SettingsFilePath))
                {
                    return GetPathFromXmlDocument(pathName);
                }
                Log.Error("File was not found after 3 secs...");
            }
            catch (Exception e)
            {
                Log.Error("Reading " + pathName + " from " + SettingsFilePath + " failed...", e);
            }

            return Environment.CurrentDirectory;
        }

        /// <summary>
        /// Re-reads and parses the file on every call and checks the root name. A missing element
        /// or Path attribute gives the current directory.
        /// </summary>
        private static string GetPathFromXmlDocument(string pathName)
        {
            var xDocument = XDocument.Parse(File.ReadAllText(SettingsFilePath));
            if (xDocument.Root == null || xDocument.Root.Name.LocalName != GlobalConstants.SelveTec)
            {
                return Environment.CurrentDirectory;
            }

            return xDocument.Root.Descendants(pathName).FirstOrDefault()?.Attribute(PathConst)?.Value ?? Environment.CurrentDirectory;
        }

        /// <summary>
        /// Works on an already parsed document and does not check the root name, since
        /// ReadConfiguration has already done so. It returns "" only when there is no root.
        /// </summary>
        private static string GetPathFromXmlDocument(XDocument xDocument, string pathName)
        {
            if (xDocument.Root != null)
            {
                return xDocument.Root.Descendants(pathName).FirstOrDefault()?.Attribute(PathConst)?.Value ?? Environment.CurrentDirectory;
            }

            Log.Error("Path " + pathName + " does not exist...");
            return string.Empty;
        }
        #endregion



        #region Web settings
        /// <summary>
        /// Computed when the class is first initialized, from AppName as it is at that moment, and
        /// again by ReadConfiguration once it has read AppName.
        /// </summary>
        public static IWebCredentials WebCredentials = CreateWebCredentials(GlobalSettingsManager.AppType);

        private static IWebCredentials CreateWebCredentials(AppType appType)
        {
            switch (appType)
            {
                case AppType.Stomat:
                    return new WebCredentials("stomatolog", "STOMAT_WEB_PASSWORD");
                case AppType.Labo:
                    return new WebCredentials("laborator", "LABO_WEB_PASSWORD");
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }


        #endregion

        public static AppType AppType
        {
            get
            {
                // Ordinal equality with GlobalConstants.Stomat. Any other AppName, including null
                // or a different casing, maps to Labo.
                return AppName == GlobalConstants.Stomat ? AppType.Stomat : AppType.Labo;
            }
        }
    }
}
