/*
 * String parsing used by the settings and ini readers. Text that does not parse gives the default
 * (0 or false), which the callers treat as "not set".
 */
namespace DraveMex.Helpers.ParsingHelpers
{
    public static class ParsingHelper
    {
        public static int ParseAsInt(this string text)
        {
            return int.TryParse(text, out var value) ? value : 0;
        }

        /// <summary>
        /// "true" in any casing or "1" gives true; anything else, null included, gives false.
        /// </summary>
        public static bool ParseAsBool(this string text)
        {
            return string.Equals(text, "true", System.StringComparison.OrdinalIgnoreCase) || text == "1";
        }
    }
}
