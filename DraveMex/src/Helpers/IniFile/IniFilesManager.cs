/*
 * Reads port numbers and a web-API flag from the setup ini file at
 * GlobalSettingsManager.AppSetupIniPath, falling back to defaults when the file or the value is
 * missing. That path is built from SettingsPath and AppType, so SettingsPath and AppName must be
 * set before these methods are called. Only GetCorePort catches exceptions. GetPort and
 * GetWebApiState let failures from building the path or reading the file propagate to the caller.
 */
#region

using System;
using System.IO;
using System.Reflection;
using DraveMex.GlobalSettings;
using DraveMex.Helpers.ParsingHelpers;
using log4net;

#endregion

namespace DraveMex.Helpers.IniFile
{
    public static class IniFilesManager
    {
        #region Constants

        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        #endregion

        #region API

        public static int GetPort() => GetPort(9001,"WebApi");

        /// <summary>
        /// Any exception from GetPort is logged and swallowed here, so this method always yields a
        /// port, 9010 on failure.
        /// </summary>
        public static int GetCorePort()
        {
            try
            { 
                return GetPort(9010, "WebApiCore");
            }
            catch (Exception ex)
            {
                Log.Error("Reading ini file from path: " + GlobalSettingsManager.AppSetupIniPath + " failed...", ex);
                return 9010;
            }
        }

        public static int GetPort(int defaultPort, string section)
        {
            Log.Info("Reading ini file from path: " + GlobalSettingsManager.AppSetupIniPath);
            if (File.Exists(GlobalSettingsManager.AppSetupIniPath) == false)
            {
                Log.Error("Ini file does not exist...");
                return defaultPort;
            }

            var ini = new IniFile(GlobalSettingsManager.AppSetupIniPath);
            Log.Info("Getting data from section: " + section + " and entry: " + "Port");
            var readPort = ini.Read("Port", section).ParseAsInt();
            // A parsed result of 0 is treated as absent, so a port written as 0 in the file also
            // becomes the default, for example 9001 for section WebApi.
            if (readPort == 0)
            {
                readPort = defaultPort;
                Log.Info($"Port in ini file was not found, using default {readPort}");
            }

            return readPort;
        }

        public static string GetWebApiState()
        {
            Log.Info("Reading ini file from path: " + GlobalSettingsManager.AppSetupIniPath);
            if (File.Exists(GlobalSettingsManager.AppSetupIniPath) == false)
            {
                Log.Error("Ini file does not exist...");
                // When the file is missing, "0" is returned. Otherwise the raw text from Read is
                // returned unparsed.
                return "0";
            }

            var ini = new IniFile(GlobalSettingsManager.AppSetupIniPath);
            var section = "WebApi";
            Log.Info("Getting data from section: " + section + " and entry: " + "WebApiConfigured");
            var webApiState = ini.Read("WebApiConfigured", section);
            Log.Info("read webApiState: " + webApiState);
            return webApiState;
        }

        #endregion
    }
}
