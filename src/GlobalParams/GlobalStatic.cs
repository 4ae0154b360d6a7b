namespace GlobalParams
{
    /// <summary>
    /// Paths that Main records for the rest of the program.
    /// </summary>
    internal static class GlobalStatic
    {
        internal static string AppStartFile;

        internal static string AppData;
    }
}
