namespace BelbeRio.DBObjects.Resources
{
    /// <summary>
    /// SQL text, connection strings and column names of the driver-history database
    /// </summary>
    internal static class DbSetupStrings
    {
        // connection strings
        internal const string DatabaseName = "DriverHistory.db";
        internal static readonly string InitSqliteConnectionString = "Data Source={1}" + System.IO.Path.DirectorySeparatorChar + "{0};Version=3;{2}";
        internal const string sSetJournalMode = "Journal Mode=Delete;";
        // {3}/{4} are the user name and password, which cSQliteCore always holds empty: an empty Password= key opens
        // the file unencrypted on Windows but calls the codec that SQLite's non-Windows native part lacks, so none is written
        internal const string InitSqliteConnectionStringPwd = "Data Source={0};Version=3;New={1};Compress={2};";
        internal const string InitSqliteConnectionStringNoPwd = "Data Source={0};Version=3;New={1};Compress={2};";
        internal const string ConnFormatHardCoreString = "Data Source={0};Version=3;New={1};Compress={2};";

        // schema
        internal const string History = "History";
        internal const string DriverInformation = "DriverInformation";
        internal const string CreateHistory = "CREATE TABLE History (Id INTEGER PRIMARY KEY AUTOINCREMENT, Type TEXT NOT NULL, InstallId TEXT, Date TEXT NOT NULL)";
        internal const string CreateDriverInformation = "CREATE TABLE DriverInformation (Id INTEGER PRIMARY KEY AUTOINCREMENT, DriverKey TEXT, InstallId TEXT, DriverId INTEGER, DriverName TEXT, ClassGUID TEXT, CategoryName TEXT, IconIndex INTEGER, IsConnected TEXT, HardwareId TEXT, CompatibleId TEXT, InstalledDate TEXT, InstalledVersion TEXT, InstalledPublisher TEXT, InstalledRank TEXT, IsInstalledSigned TEXT, ExcludedMd5 TEXT, IsIgnored TEXT, IsOutdated TEXT, NodeStatus INTEGER, Date TEXT)";
        internal const string TableExists_query = "SELECT name FROM sqlite_master WHERE type = 'table' AND name = @name";
        internal const string SqliteMaster_name = "@name";

        // rows
        internal const string DriverInformationQuery = "INSERT INTO DriverInformation (DriverKey, InstallId, DriverId, DriverName, ClassGUID, CategoryName, IconIndex, IsConnected, HardwareId, CompatibleId, InstalledDate, InstalledVersion, InstalledPublisher, InstalledRank, IsInstalledSigned, ExcludedMd5, IsIgnored, IsOutdated, NodeStatus, Date) VALUES (@DriverKey, @InstallId, @DriverId, @DriverName, @ClassGUID, @CategoryName, @IconIndex, @IsConnected, @HardwareId, @CompatibleId, @InstalledDate, @InstalledVersion, @InstalledPublisher, @InstalledRank, @IsInstalledSigned, @ExcludedMd5, @IsIgnored, @IsOutdated, @NodeStatus, @Date)";
        internal const string History_Query = "INSERT INTO History (Type, InstallId, Date) VALUES (@Type, @InstallId, @Date)";
        internal const string GetDriverHistory = "SELECT History.Id AS Id, DriverInformation.DriverName AS DriverName, DriverInformation.CategoryName AS CategoryName, History.Date AS Date, History.Type AS Type, DriverInformation.ClassGUID AS ClassGUID FROM History LEFT JOIN DriverInformation ON DriverInformation.Id = (SELECT MAX(Id) FROM DriverInformation WHERE DriverInformation.InstallId = History.InstallId) ORDER BY History.Id DESC";

        internal const string param_DriverKey = "@DriverKey";
        internal const string param_InstallId = "@InstallId";
        internal const string param_DriverId = "@DriverId";
        internal const string param_DriverName = "@DriverName";
        internal const string param_ClassGUID = "@ClassGUID";
        internal const string param_CategoryName = "@CategoryName";
        internal const string param_IconIndex = "@IconIndex";
        internal const string param_IsConnected = "@IsConnected";
        internal const string param_HardwareId = "@HardwareId";
        internal const string param_CompatibleId = "@CompatibleId";
        internal const string param_InstalledDate = "@InstalledDate";
        internal const string param_InstalledVersion = "@InstalledVersion";
        internal const string param_InstalledPublisher = "@InstalledPublisher";
        internal const string param_InstalledRank = "@InstalledRank";
        internal const string param_IsInstalledSigned = "@IsInstalledSigned";
        internal const string param_ExcludedMd5 = "@ExcludedMd5";
        internal const string param_IsIgnored = "@IsIgnored";
        internal const string param_IsOutdated = "@IsOutdated";
        internal const string param_NodeStatus = "@NodeStatus";
        internal const string param_Date = "@Date";
        internal const string param_Type = "@Type";
        internal const string param_HistoryInstallId = "@InstallId";

        // columns read back
        internal const string Id = "Id";
        internal const string DriverName = "DriverName";
        internal const string CategoryName = "CategoryName";
        internal const string Date = "Date";
        internal const string Type = "Type";
        internal const string ClassGUID = "ClassGUID";
        internal const string MMMMdyyyy = "MMMM d, yyyy";

        // history types (BelbeRio.DriverLib.OPERATION_TYPE names) and their display
        internal const string DriverUpdate = "INSTALL";
        internal const string DriverBkup = "BACKUP";
        internal const string DriverInstall = "RESTORE";
        internal const string DriverInstallation = "ROLLBACK";
        internal const string DriverExcluded = "UNINSTALL";
        internal const string HistoryDetailFormat = "{0}{1}";
        internal const string Space = " ";
        internal const string GetHistoryDetailExcp = "BkDataBaseInitialize~GetHistoryDetail() has exception";
    }

    /// <summary>
    /// SQL fragments of the generic select/insert/update helpers
    /// </summary>
    internal static class BkGlobalStrings
    {
        internal const string four = "WHERE";
        internal const string paramerrors_6 = "@";
        internal const string select_12 = "SELECT COUNT(";
        internal const string from_7 = ") AS Count FROM ";
        internal const string selectmax_12 = "SELECT MAX(";
        internal const string maxfrom_7 = ") FROM ";
        internal const string maxfrom_8 = ") FROM ";
        internal const string insertinto_7 = "INSERT INTO ";
        internal const string bracket_11 = ") VALUES (";
        internal const string textfieldname_6 = "1";
        internal const string datetimefieldname_8 = "3";
        internal const string strnot0 = "true";
        internal const string strnot1 = "false";
        internal const string selecttablename = "SELECT name FROM sqlite_master WHERE type = 'table' AND lower(name) = '";
        internal const string quotopenbracket = "'";
        internal const string sqlequlaparamer = " = @";
        internal const string updatesql = "UPDATE ";
        internal const string set5 = " SET ";
    }

    /// <summary>
    /// SQL punctuation and names shared by the helpers
    /// </summary>
    internal static class PkGlobalStrings
    {
        internal const string openbracket = " (";
        internal const string closebracket = ")";
        internal const string comma = ", ";
        internal const string count_7 = "Count";
        internal const string numoption = "2";
    }

    /// <summary>
    /// Language-string keys of the history entries
    /// </summary>
    internal static class Drivers
    {
        internal const string DriverUpdated = "HistoryDriverUpdated";
        internal const string DriverBackup = "HistoryDriverBackup";
        internal const string DriverInstalled = "HistoryDriverRestored";
        internal const string OtherDriver = "HistoryDriverRolledBack";
        internal const string HideForAllDevices = "HistoryHideForAllDevices";
        internal const string HideForThisDevice = "HistoryHideForThisDevice";
    }

    /// <summary>
    /// Language-string keys of controls
    /// </summary>
    internal static class Controls
    {
        internal const string MyComputer = "Computer";
    }
}
