/*
 * Holds a filter name and its extensions; the constructor stores both, taking the extensions as
 * params.
 */
namespace SFB {
    public struct ExtensionFilter {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions) {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }
}
