/*
 * Holds shared string constants: an edition value, two list view names and a file extension.
 */
namespace FormsLibrary
{
    public static class HelperMethods
    {
        public const string edition = "4";
        public const string listViewNameForDisplay = "display";
        public const string listViewNameForSearch = "search";
        public const string FILETYPE = ".plsdm";
    }
}
