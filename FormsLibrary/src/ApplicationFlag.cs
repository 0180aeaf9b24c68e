namespace FormsLibrary
{
    /// <summary>
    /// The appType values that the tree, the folder picker and the properties dialog share.
    /// </summary>
    public static class ApplicationFlag
    {
        public const int SDMANAGER = 0;
        public const int CHOOSE_FOLDER = 1;
        public const int COPY_TO_SELECT = 2;
        public const int MOVE_TO_SELECT = 3;
        public const int FILE_READER = 20;
        public const int ONLYDISPLAY = 21;
        public const int FOLDER_MANAGER = 22;
    }
}
