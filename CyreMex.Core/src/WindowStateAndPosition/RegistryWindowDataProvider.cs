/*
 * Saves and restores a named window's geometry, state and zoom as string values under a
 * current-user registry key. Both directions walk the public properties of WindowProperties by
 * reflection, and each value is named with the window name, a dot and the property name. Loading
 * converts the text back to double or WindowState. It marks the result as default when any value
 * is missing or unreadable, and errors are logged rather than thrown.
 */
using System;
using System.Globalization;
using System.Reflection;

using log4net;
using Microsoft.Win32;
using System.Windows;
using DraveMex.Constants;

namespace CyreMex.Core.WindowStateAndPosition
{
    public class RegistryWindowDataProvider<TProps> : IWindowDataProvider where TProps : IWindowInfo, new()
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly string _runtimeRegistryPath = GlobalConstants.RegistryRoot + "\\" + DraveMex.GlobalSettings.GlobalSettingsManager.RegistryPath + "\\" + GlobalConstants.Runtime;

        public IWindowInfo Load(string windowName)
        {
            return LoadProperties(windowName);
        }

        public void Save(IWindowInfo windowInfo)
        {
            SaveProperties(windowInfo);
        }

        private IWindowInfo LoadProperties(string windowName)
        {
            var result = Activator.CreateInstance(typeof(TProps)) as IWindowInfo;
            try
            {
                // A missing key gives null here, so every read below returns null and the result
                // is marked as default.
                using (var runtimeRegistryKey = Registry.CurrentUser.OpenSubKey(_runtimeRegistryPath))
                {
                    var valueExistsInRegistry = true;
                    foreach (var propertyInfo in result.WindowProperties.GetType().GetProperties())
                    {
                        try
                        {
                            // For a window named "Main" this reads the value named
                            // "Main.WindowTop".
                            var propValue = ReadWindowProperty(runtimeRegistryKey, windowName + "." + propertyInfo.Name);
                            if (propValue == null)
                                valueExistsInRegistry = false;

                            // An unparsable WindowState comes back as raw text and SetValue then
                            // throws; the catch below marks only this property as missing.
                            propertyInfo.SetValue(result.WindowProperties, ConvertPropertyValue(propValue, propertyInfo.PropertyType));
                        }
                        catch (Exception ex)
                        {
                            valueExistsInRegistry = false;
                            Log.Error("Reading window property for " + windowName + "." + propertyInfo.Name + " failed...", ex);
                        }
                    }

                    result.WindowName = windowName;
                    result.IsDefault = !valueExistsInRegistry;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Reading window properties for " + windowName + " failed...", ex);
                // Only failures outside the per-property catch, such as opening the key, reach
                // here, and the caller then gets null.
                return null;
            }
            return result;
        }

        private void SaveProperties(IWindowInfo windowInfo)
        {
            var props = windowInfo.WindowProperties.GetType().GetProperties();
            try
            {
                using var runtimeRegistryKey = Registry.CurrentUser.CreateSubKey(_runtimeRegistryPath, true);

                foreach (var prop in props)
                {
                    var value = prop.GetValue(windowInfo.WindowProperties);
                    // A Zoom below 80 is not written, which leaves any value already stored in
                    // place; the cast requires Zoom to be a double.
                    if (prop.Name == "Zoom" && (double)value < 80)
                        continue;
                    var type = prop.PropertyType;
                    // Values are written as invariant-culture strings, so 1234.5 is stored as
                    // "1234.5" whatever the user's decimal separator. An exception here stops the
                    // remaining writes.
                    runtimeRegistryKey?.SetValue(windowInfo.WindowName + "." + prop.Name, Convert.ToString(value, CultureInfo.InvariantCulture), GetRegistryValueKind(type));
                }
            }
            catch (Exception ex)
            {
                Log.Error("Saving " + windowInfo.WindowName + " window info into registry failed...", ex);
            }
        }

        /// <summary>
        /// Every branch returns String, so all values are stored as REG_SZ.
        /// </summary>
        private RegistryValueKind GetRegistryValueKind(Type propertyType)
        {
            if (propertyType == typeof(double))
                return RegistryValueKind.String;
            if (propertyType == typeof(string))
                return RegistryValueKind.String;
            return RegistryValueKind.String;
        }

        private object ConvertPropertyValue(object value, Type propertyType)
        {
            if (value is null)
                return null;

            if (propertyType == typeof(WindowState))
            {
                if (Enum.TryParse(value.ToString(), out WindowState windowState))
                    return windowState;
            }
            // Reads "1234.5" back as 1234.5, using the same invariant culture as saving.
            if (propertyType == typeof(double))
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            return value;
        }

        private object ReadWindowProperty(RegistryKey registryKey, string propertyName)
        {
            return registryKey?.GetValue(propertyName);
        }
    }
}
