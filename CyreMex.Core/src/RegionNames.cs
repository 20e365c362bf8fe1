/*
 * Shared name of the content region, so every reference to it uses one spelling.
 */
namespace CyreMex.Core
{
    public static class RegionNames
    {
        public const string ContentRegion = "ContentRegion";
    }
}
