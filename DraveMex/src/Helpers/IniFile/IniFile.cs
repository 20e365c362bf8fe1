/*
 * Reads values from an ini file: [section] headers, key=value lines, ; comments. Section and key
 * names compare case-insensitively and values are trimmed. The file is read on each call.
 */
using System;
using System.IO;

namespace DraveMex.Helpers.IniFile
{
    public class IniFile
    {
        private readonly string _path;

        public IniFile(string path)
        {
            _path = path;
        }

        /// <summary>
        /// Returns the value of key in section, or "" when the section or the key is missing.
        /// </summary>
        public string Read(string key, string section)
        {
            var inSection = false;
            foreach (var rawLine in File.ReadLines(_path))
            {
                var line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                    continue;

                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    inSection = string.Equals(line[1..^1].Trim(), section, StringComparison.OrdinalIgnoreCase);
                    continue;
                }

                var separator = line.IndexOf('=');
                if (inSection && separator > 0 && string.Equals(line[..separator].Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return line[(separator + 1)..].Trim();
            }

            return string.Empty;
        }
    }
}
