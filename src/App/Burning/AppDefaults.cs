namespace App.Burning
{
    /// <summary>
    /// Fixed values the form and the video editor start from.
    /// </summary>
    internal static class AppDefaults
    {
        /// <summary>
        /// Index of the input that the conversions read: the first one.
        /// </summary>
        public const int InputIndex = 0;

        public const int DefaultSetting = 0;

        public const int FirstModeValue = 0;

        public const int SecondModeValue = 1;
    }

    /// <summary>
    /// Texts of the erase dialog.
    /// </summary>
    internal static class Res
    {
        /// <summary>
        /// What the burner reports when an erase succeeded: no error text.
        /// </summary>
        public static readonly string m_strFinish = "";

        /// <summary>
        /// UILanguage key of the message shown when the erase is done.
        /// </summary>
        public static readonly string m_strEraseTitle = "DlgEraseFinished";
    }
}
