namespace CalnoRix.General.Localization
{
    /// <summary>
    /// The library's user-visible texts (English).
    /// </summary>
    public static class LocalizationManager
    {
        /// <summary>Followed by the exit code.</summary>
        public static string tr_CMDPROC_EXIT_ERROR
        {
            get { return "The process exited with error code "; }
        }

        public static string tr_CMDPROC_EXIT_WITH_NO_ERROR
        {
            get { return "The process exited with no error."; }
        }
    }
}
