namespace AppStorage
{
    public static class Display
    {
        /// <summary>The program's assembly version, shown by the close dialog.</summary>
        public static readonly string AppVersion = typeof(Display).Assembly.GetName().Version.ToString();
    }

    public static class Folder
    {
        /// <summary>The folder of the program's data files, relative to the program folder.</summary>
        public const string DataPath = "Data";
    }
}
