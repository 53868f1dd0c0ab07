namespace BelbeRio.Base
{
    /// <summary>
    /// Engine constants: INF and driver-store names for backup, Office registry codes, the string-loader
    /// table names and texts.
    /// </summary>
    public static class Constants
    {
        // INF / driver store (driver backup)
        public const string SOURCE_PATH = "SourcePath";
        public const string NTF = "ntf";
        public const string HYPEN = "-";
        public const string DRIVER_STORE_FOLDER_NAME = @"DriverStore\FileRepository";
        public const string FILEREPOSITORY = @"DriverStore\FileRepository";
        public const string HKLM_SW_MICROSOFT_WINDOWS_CURRENT_VERSION = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion";
        public const string DIRID = "dirid";
        public const string STR_COMMA = ",";
        public const string STR_PERIOD = ".";
        public const string FORWARD_SLASH = "/";
        public const string COLON = ":";
        public const string BACKSLASH = @"\";
        public const string STR_SOURCEDISKFILES = "[sourcedisksfiles]";
        public const string STR_CATALOG = "catalogfile";
        public const string VERSION = "[version]";

        // Office components (HKLM\SOFTWARE\Microsoft\Office\<code>\Registration\{product guid})
        public const string OfficeHomeKey = @"Registration\";
        public const string Office12Code = "12.0";
        public const string Office14Code = "14.0";
        public const string Office15Code = "15.0";
        public const string Office16Code = "16.0";
        public const string Office64OnlyCode = @"16.0\ClickToRun";

        // UI
        public const string STRING_COLON = ":";
        public const string COMPANY_NAME = "CompanyName";

        public static class commonRegVar
        {
            public const string AvailableOperations = "AvailableOperations";
        }

        public static class SQLStrings
        {
            /// <summary>Followed by the language's table name.</summary>
            public const string LOAD_STRINGS = "SELECT TITLE2, TEXT2 FROM ";
            public const string S481 = "Call us: ";
            /// <summary>The answer of StringLoader.GetString for a key the language does not hold.</summary>
            public const string ERROR_NA = "N/A";
        }

        public static class STRING_LOADER
        {
            public const string TITLE2 = "TITLE2";
            public const string TEXT2 = "TEXT2";
        }

        public static class CONFIG_SETTINGS
        {
            /// <summary>The key (and the placeholder in localised texts) that stands for the product's name.</summary>
            public const string PRODUCTDESCRIPTION = "PRODUCTDESCRIPTION";
        }

        public static class ERRORMSG
        {
            public const string HISTORY_INITALIZE_FAILED = "StringLoader: the driver history database could not be initialised";
        }
    }
}
