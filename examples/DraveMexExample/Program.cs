/*
 * Reads GlobalConfiguration.xml (and the setup ini, where present) from the folder given as the
 * one argument and prints the values read and derived from it.
 */
using System;
using DraveMex.GlobalSettings;
using DraveMex.Helpers.IniFile;

// Exactly one argument, the settings folder, is accepted; any other count prints the usage line
// and exits with code 1.
if (args.Length != 1)
{
    Console.WriteLine("usage: DraveMexExample <folder with GlobalConfiguration.xml>");
    return 1;
}

// SettingsPath has to be set before ReadConfiguration, because the configuration file is looked up
// in that folder.
GlobalSettingsManager.SettingsPath = args[0];
GlobalSettingsManager.ReadConfiguration();

// These values are printed as ReadConfiguration left them; the tests expect a missing path element
// to give the current directory and a missing value to give "".
Console.WriteLine($"ServerPath: {GlobalSettingsManager.ServerPath}");
Console.WriteLine($"ClientPath: {GlobalSettingsManager.ClientPath}");
Console.WriteLine($"RoamingPath: {GlobalSettingsManager.RoamingPath}");
Console.WriteLine($"DocumentsPath: {GlobalSettingsManager.DocumentsPath}");
Console.WriteLine($"CenikyPath: {GlobalSettingsManager.CenikyPath}");
Console.WriteLine($"SetSSWIdent: {GlobalSettingsManager.SetSSWIdent}");
Console.WriteLine($"SSWName: {GlobalSettingsManager.SSWName}");
Console.WriteLine($"IsStanice: {GlobalSettingsManager.IsStanice}");
Console.WriteLine($"OtherNCaNet: {GlobalSettingsManager.OtherNCaNet}");
Console.WriteLine($"AppName: {GlobalSettingsManager.AppName}");
Console.WriteLine($"AppType: {GlobalSettingsManager.AppType}");
Console.WriteLine($"RegistryPath: {GlobalSettingsManager.RegistryPath}");
Console.WriteLine($"PcAlias: {GlobalSettingsManager.PcAlias}");
Console.WriteLine($"AppSetupIniPath: {GlobalSettingsManager.AppSetupIniPath}");
// These three come from the setup ini, not the XML; the tests expect GetPort to give 9001 and
// GetWebApiState "0" when the ini or its entry is missing.
Console.WriteLine($"Port: {IniFilesManager.GetPort()}");
Console.WriteLine($"CorePort: {IniFilesManager.GetCorePort()}");
Console.WriteLine($"WebApiState: {IniFilesManager.GetWebApiState()}");
return 0;
