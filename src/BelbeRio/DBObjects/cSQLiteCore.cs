/*
 * Wraps one System.Data.SQLite connection (dbconn) and runs all of this program's SQLite work
 * through it: building connection strings, reading results into DataSets, readers or scalars,
 * inserting and updating rows from parallel arrays of names, type codes and values, and creating
 * and reading the driver history tables. Most methods close dbconn if it is open, open it, execute
 * and close it again. AddDriverInformation, AddHistory and TableExists instead open it through
 * ConnectionOpen and leave it open. The bulk path has a set order: CreateConnection points
 * _bulkConnection at dbconn, FillEmptyDataSet loads oDsUpdate, the caller edits its first table,
 * and BulkUpdateByDataSet writes the changes back. Many methods catch, log through
 * GlobalObjects.AppLogger and return a default, while getCount, the three-argument getMax,
 * updateData, ExecuteQuery and GetDriverHistory let errors reach the caller.
 */
using BelbeRio.Base;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Documents;

namespace BelbeRio.DBObjects
{
    /// <summary>
    /// Every call replaces the shared comm, ds and ada fields, so a single instance is meant to be
    /// used by one caller at a time.
    /// </summary>
    public class cSQliteCore
    {
        #region "Constructor"      
        /// <summary>
        /// The connection that nearly every method here uses; CreateConnection may change its
        /// connection string in place.
        /// </summary>
        private System.Data.SQLite.SQLiteConnection dbconn;
        private System.Data.SQLite.SQLiteCommand comm;
        private System.Data.SQLite.SQLiteCommand syncSQLiteCommand;
        /// <summary>
        /// Each SelectCommand and getCount call assigns a new DataSet here, so a DataSet returned
        /// earlier stays with its caller and is not cleared by later calls.
        /// </summary>
        public DataSet ds;
        private System.Data.SQLite.SQLiteDataAdapter ada;
        public int uiMinId;
        private string m_UserName;
        private string m_Password;
        /// <summary>
        /// After CreateConnection this refers to the same object as dbconn, so opening or closing
        /// either one acts on both. Both constructors leave it null.
        /// </summary>
        public System.Data.SQLite.SQLiteConnection _bulkConnection;

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public cSQliteCore()
        {
            comm = new System.Data.SQLite.SQLiteCommand();
            syncSQLiteCommand = new System.Data.SQLite.SQLiteCommand();
            ada = new System.Data.SQLite.SQLiteDataAdapter();
            uiMinId = 100000;
            m_UserName = "";
            m_Password = "";

            // The arguments fill the format's {0}, {1} and {2} in order: database name, driver
            // database folder and journal mode setting.
            string connectionString = string.Format(Resources.DbSetupStrings.InitSqliteConnectionString, Resources.DbSetupStrings.DatabaseName, GlobalObjects.GetDriverDataBasePath(), Resources.DbSetupStrings.sSetJournalMode);
            dbconn = new System.Data.SQLite.SQLiteConnection(connectionString);
        }
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public cSQliteCore(string connectionString)
        {
            comm = new System.Data.SQLite.SQLiteCommand();
            syncSQLiteCommand = new System.Data.SQLite.SQLiteCommand();
            ada = new System.Data.SQLite.SQLiteDataAdapter();
            uiMinId = 100000;
            m_UserName = "";
            m_Password = "";
            dbconn = new System.Data.SQLite.SQLiteConnection(connectionString);
        }
        #endregion "Constructor"

        #region "Properties"
        
        /// <summary>
        /// Reads and writes the string on the current dbconn object, so it affects every method
        /// that uses dbconn.
        /// </summary>
        public string DatabaseConnectionString
        {
            [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
            get { return dbconn.ConnectionString; }
            [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
            set { dbconn.ConnectionString = value; }
        }

        /// <summary>
        /// The setter replaces dbconn but not _bulkConnection, which keeps referring to the
        /// previous object until CreateConnection runs again.
        /// </summary>
        public System.Data.SQLite.SQLiteConnection DatabaseConnection
        {
            [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
            get { return dbconn; }
            [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
            set { dbconn = value; }
        }
        #endregion "Properties"

        #region "Public Functions"
        
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public void CreateExistingConnection(string DatabasePath)
        {
            CreateConnection(DatabasePath, true, true, false, "", "");
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public void CreateConnection(string DatabasePath, Boolean bUsePassword = true, Boolean IsCompressed = true, Boolean CreateNew = true, string sUserName = "", string sPassword = "")
        {
            string DatabaseName = string.Empty, sDatabaseFolderPath = string.Empty;
            if (DatabasePath.Contains("\\"))
            {
                // For example, "C:\data\app.db" gives the folder "C:\data" and the name "app.db".
                // Path.Combine later joins them back together.
                sDatabaseFolderPath = DatabasePath.Substring(0, DatabasePath.LastIndexOf("\\"));
                DatabaseName = DatabasePath.Substring(DatabasePath.LastIndexOf("\\") + 1);
            }
            else
            {
                // A name with no backslash is placed in the security database folder.
                sDatabaseFolderPath = GlobalObjects.GetSecurityDBPath();
                DatabaseName = DatabasePath;
            }
            string strInConnectionstring = "";
            if (bUsePassword)
            {
                // The format's placeholders are filled in order: full path {0}, CreateNew {1},
                // IsCompressed {2}, user name {3}, password {4}.
                strInConnectionstring = string.Format(Resources.DbSetupStrings.InitSqliteConnectionStringPwd, System.IO.Path.Combine(sDatabaseFolderPath, DatabaseName), CreateNew, IsCompressed, sUserName, sPassword);
            }
            else
            {
                strInConnectionstring = string.Format(Resources.DbSetupStrings.InitSqliteConnectionStringNoPwd, System.IO.Path.Combine(sDatabaseFolderPath, DatabaseName), CreateNew, IsCompressed);
            }
            if (dbconn == null)
            {
                // This branch runs only when DatabaseConnection has been set to null. The new
                // connection also becomes the bulk connection.
                dbconn = new System.Data.SQLite.SQLiteConnection(strInConnectionstring);
                _bulkConnection = DatabaseConnection;
            }
            else
            {
                if (dbconn.State == ConnectionState.Open)
                {
                    // dbconn is closed first so that the new connection string takes effect the
                    // next time it is opened.
                    dbconn.Close();
                }
                dbconn.ConnectionString = strInConnectionstring;

                // The old bulk connection may be a different object, set through BulkConnection,
                // so it is closed here before it is replaced.
                if (_bulkConnection != null && _bulkConnection.State == ConnectionState.Open)
                {
                    _bulkConnection.Close();
                }
                // From here on _bulkConnection and dbconn are the same object.
                _bulkConnection = DatabaseConnection;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public string CreateConnectionString(string databaseName, Boolean IsCompressed, Boolean CreateNew)
        {
            return CreateConnectionString(GlobalObjects.GetSecurityDBPath(), databaseName, IsCompressed, CreateNew, m_UserName, m_Password);
        }
        
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public string CreateConnectionString(string DatabasePath, string databaseName, Boolean IsCompressed, Boolean CreateNew)
        {
            return CreateConnectionString(DatabasePath, databaseName, IsCompressed, CreateNew, m_UserName, m_Password);
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public string CreateConnectionString(string DatabasePath, string databaseName)
        {
            // Both flags are set to true: compressed, and create new.
            return CreateConnectionString(DatabasePath, databaseName, true, true, m_UserName, m_Password);
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public string CreateConnectionString(string DatabaseFullPath)
        {
            string DatabaseName = string.Empty, sDatabaseFolderPath = string.Empty;
            if (DatabaseFullPath.Contains("\\"))
            {
                sDatabaseFolderPath = DatabaseFullPath.Substring(0, DatabaseFullPath.LastIndexOf("\\"));
                DatabaseName = DatabaseFullPath.Substring(DatabaseFullPath.LastIndexOf("\\") + 1);
            }
            else
            {
                sDatabaseFolderPath = GlobalObjects.GetSecurityDBPath();
                DatabaseName = DatabaseFullPath;
            }
            return CreateConnectionString(sDatabaseFolderPath, DatabaseName, true, true, m_UserName, m_Password);
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public string CreateConnectionString(string DatabasePath, string databaseName, Boolean IsCompressed, Boolean CreateNew, string sUserName, string sPassword)
        {
            string connSettings = string.Format(Resources.DbSetupStrings.ConnFormatHardCoreString, System.IO.Path.Combine(DatabasePath, databaseName), CreateNew, IsCompressed);
            return connSettings;
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public void FillEmptyDataSet(string sQuery)
        {
            try
            {
                oDsUpdate = new DataSet();
                oCommand = new System.Data.SQLite.SQLiteCommand(sQuery, BulkConnection);
                oAdatpter = new System.Data.SQLite.SQLiteDataAdapter(oCommand);
                // The command builder attaches to the adapter and generates the insert, update and
                // delete commands that oAdatpter.Update needs. It must exist before
                // BulkUpdateByDataSet runs.
                oCommandBuilder = new System.Data.SQLite.SQLiteCommandBuilder(oAdatpter);

                oAdatpter.Fill(oDsUpdate);
            }
            catch (Exception e1)
            {
                // On failure the fields may be only partly replaced; for example, oDsUpdate can be
                // a new DataSet with no tables. The exception is logged and not rethrown.
                GlobalObjects.AppLogger.LogException("BkDBSqliteCore~FillEmptyDataSet() :", e1);
            }
        }

        /// <summary>
        /// Both constructors leave this null; CreateConnection or this setter must give it a value
        /// before the bulk methods are used.
        /// </summary>
        public System.Data.SQLite.SQLiteConnection BulkConnection
        {
            [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
            get { return _bulkConnection; }
            [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
            set { _bulkConnection = value; }
        }
        /// <summary>
        /// These four fields carry state from FillEmptyDataSet to BulkUpdateByDataSet and are
        /// overwritten by each fill.
        /// </summary>
        public System.Data.SQLite.SQLiteCommand oCommand;
        public System.Data.SQLite.SQLiteCommandBuilder oCommandBuilder;
        public System.Data.SQLite.SQLiteDataAdapter oAdatpter;
        public System.Data.DataSet oDsUpdate;

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public bool BulkUpdateByDataSet()
        {
            bool blnResult = false;
            try
            {
                if (oDsUpdate == null)
                {
                    return false;
                }
                // Rows.Count includes rows marked as deleted until their changes are accepted, so
                // a table whose rows are all deleted still goes on to the update. A DataSet with
                // no tables throws here, and the catch returns false.
                if (oDsUpdate.Tables[0].Rows.Count == 0)
                {
                    return false;
                }

                // Open throws if the connection is already open, for example after a SelectReader
                // call on the same shared object; the catch then logs and closes it.
                BulkConnection.Open();
                //Start a local transaction
                using (System.Data.SQLite.SQLiteTransaction dbTransaction = _bulkConnection.BeginTransaction())
                {
                    //Update the records.
                    oAdatpter.Update(oDsUpdate.Tables[0]);
                    //Commit the transaction
                    dbTransaction.Commit();
                    oDsUpdate.Dispose();
                    blnResult = true;
                }
                _bulkConnection.Close();
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException("BkDBSqliteCore~BulkUpdateByDataSet() :", e1);
                // Closes the connection on the error path, since the Close after the using block
                // is skipped when an exception is thrown.
                if (_bulkConnection != null && _bulkConnection.State == ConnectionState.Open)
                {
                    _bulkConnection.Close();
                }
            }
            return blnResult;
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public DataSet SelectCommand(string sSqlQuery)
        {
            ds = new DataSet();
            try
            {
                ds.Clear();
                // This local adapter hides the ada field, so the field is not changed by this
                // overload.
                System.Data.SQLite.SQLiteDataAdapter ada = new System.Data.SQLite.SQLiteDataAdapter();
                comm = new System.Data.SQLite.SQLiteCommand(sSqlQuery, dbconn);
                ada = new System.Data.SQLite.SQLiteDataAdapter(comm);
                ada.Fill(ds);
                comm.Dispose();
                return ds;
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~SelectCommand() sSqlQuery: {0} :", sSqlQuery), e1);
                return ds;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public System.Data.SQLite.SQLiteDataReader SelectReader(string sSqlQuery)
        {
            System.Data.SQLite.SQLiteDataReader sqlDataReader = null;
            try
            {
                comm = new System.Data.SQLite.SQLiteCommand(sSqlQuery, dbconn);
                if (dbconn.State == ConnectionState.Closed)
                {
                    dbconn.Open();
                }
                // The reader is not created with CommandBehavior.CloseConnection, so closing the
                // reader leaves dbconn open.
                sqlDataReader = comm.ExecuteReader();
                return sqlDataReader;
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~SelectReader() sSqlQuery: {0} :", sSqlQuery), e1);
                return sqlDataReader;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public DataSet SelectCommand(string sSqlQuery, string sWhere, object[] sFieldName, byte[] byFieldType, object[] sFieldValue)
        {
            ds = new DataSet();
            ds.Clear();
            string sSql = "";
            try
            {
                if (sFieldName.Length == byFieldType.Length && byFieldType.Length == sFieldValue.Length)
                {
                    sSql = sSqlQuery + " " + Resources.BkGlobalStrings.four + " " + sWhere;
                    comm = new System.Data.SQLite.SQLiteCommand(sSql, dbconn);
                    // The counter is a byte, so this overload handles fewer than 256 fields.
                    for (byte i = 0; i < sFieldValue.Length; i++)
                    {
                        // Type codes follow the DataType enum (1, 2, 3); any other code adds no
                        // parameter for that field.
                        if (byFieldType[i] == Convert.ToByte(DataType.String))
                        {
                            comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + sFieldName[i], System.Data.DbType.AnsiStringFixedLength, 4000).Value = Convert.ToString(sFieldValue[i]);
                        }
                        else if (byFieldType[i] == Convert.ToByte(DataType.Number))
                        {
                            // Number values go through Convert.ToInt32 before being bound as
                            // Double. A double 2.5 becomes 2 and 3.5 becomes 4, because of
                            // round-half-to-even, and text such as "3.7" throws, which is logged.
                            comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + sFieldName[i], System.Data.DbType.Double).Value = Convert.ToInt32(sFieldValue[i]);
                        }
                        else if (byFieldType[i] == Convert.ToByte(DataType.DateTime))
                        {
                            comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + sFieldName[i], System.Data.DbType.DateTime).Value = Convert.ToDateTime(sFieldValue[i]);
                        }

                    }
                    ada = new System.Data.SQLite.SQLiteDataAdapter(comm);
                    ada.Fill(ds);
                    return ds;
                }
                else
                    return ds;
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~SelectCommand()  sSqlQuery:{0} + sWhere:{1} :", sSqlQuery, sWhere), e1);
                return ds;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int getCount(string sTableName, string sFieldName)
        {
            ds = new DataSet();
            int iCnt = 0;
            System.Data.SQLite.SQLiteCommand comm = new System.Data.SQLite.SQLiteCommand(Resources.BkGlobalStrings.select_12 + sFieldName + Resources.BkGlobalStrings.from_7 + sTableName, dbconn);
            System.Data.SQLite.SQLiteDataAdapter ada = new System.Data.SQLite.SQLiteDataAdapter(comm);
            ada.Fill(ds);
            if (ds.Tables[0].Rows.Count > 0)
            {
                iCnt = Convert.ToInt32(ds.Tables[0].Rows[0][Resources.PkGlobalStrings.count_7]);
            }
            // Empties the shared ds after the count is read, leaving only the table's structure in
            // it.
            ds.Clear();
            return iCnt;
        }

        //Returns record count depending on numerious where condition
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int getCount(string sTableName, string sFieldName, string sWhere)
        {
            string sSql = "";
            sSql = Resources.BkGlobalStrings.select_12 + sFieldName + Resources.BkGlobalStrings.from_7 + sTableName;
            if (sWhere != string.Empty)
            {
                sSql = sSql + " " + Resources.BkGlobalStrings.four + " " + sWhere;
            }
            comm = new System.Data.SQLite.SQLiteCommand(sSql, dbconn);
            if (dbconn.State == ConnectionState.Open)
            {
                // Closing first means Open is never called on an already open connection, which
                // would throw.
                dbconn.Close();
            }
            dbconn.Open();
            // ExecuteScalar returns null when there are no rows, and Convert.ToInt32 turns that
            // into 0; a SQL NULL value throws instead.
            int iCnt = Convert.ToInt32(comm.ExecuteScalar());
            dbconn.Close();
            return iCnt;
        }

        //Get Records Count
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int getScalar(string Command)
        {
            int count = 0;
            try
            {
                comm = new System.Data.SQLite.SQLiteCommand(Command, dbconn);
                if (dbconn.State == ConnectionState.Open)
                {
                    dbconn.Close();
                }
                dbconn.Open();
                count = Convert.ToInt32(comm.ExecuteScalar());
                dbconn.Close();
                comm.Dispose();
                return count;
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~getScalar() Command : {0} :", Command), e1);
                if (dbconn.State == ConnectionState.Open)
                {
                    dbconn.Close();
                }
                return count;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public string getScalarString(string Command)
        {
            string sScalarString = string.Empty;
            try
            {
                comm = new System.Data.SQLite.SQLiteCommand(Command, dbconn);
                if (dbconn.State == ConnectionState.Open)
                {
                    dbconn.Close();
                }
                dbconn.Open();
                sScalarString = Convert.ToString(comm.ExecuteScalar());
                dbconn.Close();
                comm.Dispose();
                return sScalarString;
            }
            catch (Exception e1)
            {
                if (dbconn.State == ConnectionState.Open)
                {
                    dbconn.Close();
                }
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~getScalar() Command : {0} :", Command), e1);
                return sScalarString;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int getMax(string sTableName, string sFieldName)
        {
            int iMaxID = 0;
            try
            {
                string sql = Resources.BkGlobalStrings.selectmax_12 + sFieldName + Resources.BkGlobalStrings.maxfrom_7 + sTableName;
                comm = new System.Data.SQLite.SQLiteCommand(sql, dbconn);
                if (dbconn.State == ConnectionState.Open)
                {
                    dbconn.Close();
                }
                dbconn.Open();
                iMaxID = Convert.ToInt32(comm.ExecuteScalar());
                dbconn.Close();
                return iMaxID;
            }
            catch (Exception e1)
            {
                if (dbconn.State == ConnectionState.Open)
                {
                    dbconn.Close();
                }
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~getMax() sTableName: {0} :", sTableName), e1);
                return iMaxID;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int getMax(string sTableName, string sFieldName, string sWhere)
        {
            string com = Resources.BkGlobalStrings.selectmax_12 + sFieldName + Resources.BkGlobalStrings.maxfrom_8 + sTableName;
            if (sWhere != "")
            {
                com = com + " " + Resources.BkGlobalStrings.four + " " + sWhere;
            }

            comm = new System.Data.SQLite.SQLiteCommand(com, dbconn);
            if (dbconn.State == ConnectionState.Open)
            {
                dbconn.Close();
            }
            dbconn.Open();
            int iMaxID = Convert.ToInt32(comm.ExecuteScalar());
            dbconn.Close();
            return iMaxID;
        }
        
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int insertRecord(string sTableName, object[] sFieldName, byte[] sFieldType, object[] sFieldValue)
        {
            try
            {
                string sSql = "";
                string assign = "";
                string sqlwildcards = "";
                for (int i = 0; i < sFieldValue.Length; i++)
                {
                    // Every entry except the last gets a trailing comma. For the fields {"A","B"},
                    // sqlwildcards becomes "A,B" and assign becomes paramerrors_6 + "A," +
                    // paramerrors_6 + "B".
                    if (i != sFieldValue.Length - 1)
                    {
                        sqlwildcards = sqlwildcards + System.Convert.ToString(sFieldName[i]) + ",";
                        assign = assign + Resources.BkGlobalStrings.paramerrors_6 + System.Convert.ToString(sFieldName[i]) + ",";

                    }
                    else
                    {
                        sqlwildcards += System.Convert.ToString(sFieldName[i]);
                        assign = assign + Resources.BkGlobalStrings.paramerrors_6 + System.Convert.ToString(sFieldName[i]);
                    }
                }
                // Empty arrays leave assign as "", so nothing touches the database and 0 is
                // returned.
                if (assign != "" && assign != null && sTableName != "")
                {
                    // The statement is insertinto_7, the table name, openbracket, the column list,
                    // bracket_11, the parameter list and closebracket, in that order.
                    sSql = Resources.BkGlobalStrings.insertinto_7 + sTableName + Resources.PkGlobalStrings.openbracket + sqlwildcards + Resources.BkGlobalStrings.bracket_11 + assign + Resources.PkGlobalStrings.closebracket;
                    comm = dbconn.CreateCommand();
                    comm.CommandText = sSql;
                    for (byte i = 0; i < sFieldValue.Length; i++)
                    {
                        // Type codes are compared as text: the byte 1 becomes "1" before being
                        // compared with textfieldname_6, numoption and datetimefieldname_8. A code
                        // that matches none of them leaves its parameter unbound.
                        if (Convert.ToString(sFieldType[i]) == Resources.BkGlobalStrings.textfieldname_6)
                        {
                            comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(sFieldName[i]), System.Data.DbType.AnsiStringFixedLength, 5000).Value = Convert.ToString(sFieldValue[i]);
                        }
                        else if (Convert.ToString(sFieldType[i]) == Resources.PkGlobalStrings.numoption)
                        {
                            // An empty number value is stored as DBNull. A null entry throws in
                            // ToString and ends in the catch, which returns 0.
                            if (sFieldValue[i].ToString() != string.Empty)
                            {
                                // The input is lowercased before the compare: a match with strnot0
                                // stores 1, a match with strnot1 stores 0, and any other value
                                // goes through Convert.ToInt32.
                                if (sFieldValue[i].ToString().ToLower() == Resources.BkGlobalStrings.strnot0)
                                {
                                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(sFieldName[i]), System.Data.DbType.Double).Value = 1;
                                }
                                else if (sFieldValue[i].ToString().ToLower() == Resources.BkGlobalStrings.strnot1)
                                {
                                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(sFieldName[i]), System.Data.DbType.Double).Value = 0;
                                }
                                else
                                {
                                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(sFieldName[i]), System.Data.DbType.Double).Value = Convert.ToInt32(sFieldValue[i]);
                                }
                            }
                            else
                            {
                                comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(sFieldName[i]), System.Data.DbType.Double).Value = System.DBNull.Value;
                            }
                        }
                        else if (Convert.ToString(sFieldType[i]) == Resources.BkGlobalStrings.datetimefieldname_8)
                        {
                            comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(sFieldName[i]), System.Data.DbType.DateTime).Value = Convert.ToDateTime(sFieldValue[i]);
                        }
                    }
                    if (dbconn.State == ConnectionState.Open)
                    {
                        dbconn.Close();
                    }
                    dbconn.Open();
                    int iInsertStatus = comm.ExecuteNonQuery();
                    dbconn.Close();
                    comm.Dispose();
                    return iInsertStatus;
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~insertRecord() sTableName: {0} :", sTableName), e1);
                // Close is safe to call on a connection that is already closed, so the catch can
                // call it without checking the state.
                dbconn.Close();
                if (comm != null)
                {
                    comm.Dispose();
                }
                return 0;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public bool doesTableExist(string tableName)
        {
            bool blnDoesTableExist = false;
            try
            {
                // Lowercases the whole connection string so that the key is found in any letter
                // case; File.Exists is then given the lowercased path.
                string databaseFilePath = dbconn.ConnectionString.ToLower();

                if (databaseFilePath.IndexOf("data source=") != -1)
                {
                    // For example, "Data Source=C:\db\a.db;Version=3" yields "c:\db\a.db". If no
                    // ';' follows the path, Substring throws and the method returns false.
                    databaseFilePath = databaseFilePath.Substring(databaseFilePath.IndexOf("data source=") + "data source=".Length);
                    databaseFilePath = databaseFilePath.Substring(0, databaseFilePath.IndexOf(";"));
                    if (!File.Exists(databaseFilePath)) { return false; }
                }

                using (System.Data.SQLite.SQLiteCommand cmd = new System.Data.SQLite.SQLiteCommand(dbconn))
                {
                    if (dbconn.State == ConnectionState.Open)
                    {
                        dbconn.Close();
                    }
                    dbconn.Open();
                    // The table name is lowercased and placed between selecttablename and
                    // quotopenbracket.
                    cmd.CommandText = Resources.BkGlobalStrings.selecttablename + tableName.ToLower() + Resources.BkGlobalStrings.quotopenbracket;
                    System.Data.SQLite.SQLiteDataReader rdr = cmd.ExecuteReader();

                    if (rdr.HasRows)
                    {
                        blnDoesTableExist = true;
                    }
                    else
                    {
                        blnDoesTableExist = false;
                    }
                    rdr.Dispose();
                    dbconn.Close();
                    cmd.Dispose();

                }
            }
            catch (Exception e1)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDBSqliteCore~doesTableExist() tableName: {0} :", tableName), e1);
                blnDoesTableExist = false;
            }
            return blnDoesTableExist;
        }


        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int updateData(string sTableName, string[] aFieldNames, byte[] aFieldTypes, string[] aFieldValues, string sWhere, string[] aWhereFieldNames, byte[] aWhereFieldTypes, string[] aWhereFieldValues)
        {
            string sSql = "";
            string assign = "";
            for (byte i = 0; i < aFieldValues.Length; i++)
            {
                if (i != aFieldValues.Length - 1)
                {
                    // For the fields {"A","B"}: "A" + sqlequlaparamer + "A" + comma + "B" +
                    // sqlequlaparamer + "B".
                    assign = assign + aFieldNames[i] + Resources.BkGlobalStrings.sqlequlaparamer + aFieldNames[i] + Resources.PkGlobalStrings.comma;
                }
                else
                {
                    assign = assign + aFieldNames[i] + Resources.BkGlobalStrings.sqlequlaparamer + aFieldNames[i];
                }
            }
            sSql = Resources.BkGlobalStrings.updatesql + sTableName + Resources.BkGlobalStrings.set5 + assign + " " + Resources.BkGlobalStrings.four + " " + sWhere;
            comm = dbconn.CreateCommand();
            comm.CommandText = sSql;
            for (byte i = 0; i < aFieldValues.Length; i++)
            {
                // The codes are the DataType values written as literals: 1 for text, 2 for number,
                // 3 for date.
                if (aFieldTypes[i] == 1)
                {
                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + aFieldNames[i], System.Data.DbType.AnsiStringFixedLength).Value = Convert.ToString(aFieldValues[i]);
                }
                else if (aFieldTypes[i] == 2)
                {
                    // Same mapping as insertRecord: a match with strnot0 stores 1, strnot1 stores
                    // 0, and anything else goes through Convert.ToInt32.
                    if (aFieldValues[i].ToString().ToLower() == Resources.BkGlobalStrings.strnot0)
                    {
                        comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(aFieldNames[i]), System.Data.DbType.Double).Value = 1;
                    }
                    else if (aFieldValues[i].ToString().ToLower() == Resources.BkGlobalStrings.strnot1)
                    {
                        comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(aFieldNames[i]), System.Data.DbType.Double).Value = 0;
                    }
                    else
                    {
                        comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + Convert.ToString(aFieldNames[i]), System.Data.DbType.Double).Value = Convert.ToInt32(aFieldValues[i]);
                    }
                }
                else if (aFieldTypes[i] == 3)
                {
                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + aFieldNames[i], System.Data.DbType.DateTime).Value = Convert.ToDateTime(aFieldValues[i]);
                }
            }
            ////where conditions
            for (byte i = 0; i < aWhereFieldValues.Length; i++)
            {
                // Where values are bound as the raw strings with the declared DbType, without the
                // conversion that the set values get.
                if (aWhereFieldTypes[i] == 1)
                {
                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + aWhereFieldNames[i], System.Data.DbType.AnsiStringFixedLength).Value = aWhereFieldValues[i];
                }
                else if (aWhereFieldTypes[i] == 2)
                {
                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + aWhereFieldNames[i], System.Data.DbType.Double).Value = aWhereFieldValues[i];
                }
                else if (aWhereFieldTypes[i] == 3)
                {
                    comm.Parameters.Add(Resources.BkGlobalStrings.paramerrors_6 + aWhereFieldNames[i], System.Data.DbType.DateTime).Value = aWhereFieldValues[i];
                }
            }
            // The command is already built, but it runs only when a table name was given.
            if (sTableName != "")
            {
                // Any state other than Closed is closed before the connection is reopened.
                if (dbconn.State != ConnectionState.Closed)
                {
                    dbconn.Close();
                }
                dbconn.Open();
                int rows_ret = comm.ExecuteNonQuery();
                dbconn.Close();
                return rows_ret;
            }
            return 0;
        }

        
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public int ExecuteQuery(string sQuery)
        {
            if (sQuery != "")
            {
                comm = DatabaseConnection.CreateCommand();
                comm.CommandText = sQuery;
                if (DatabaseConnection.State != ConnectionState.Closed)
                {
                    DatabaseConnection.Close();
                }
                DatabaseConnection.Open();
                int rows_ret = comm.ExecuteNonQuery();
                DatabaseConnection.Close();
                comm.Dispose();
                return rows_ret;
            }
            else
            {
                return 0;
            }
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public void CreateDatabaseFile()
        {
            try
            {
                string sqlite3a = Resources.DbSetupStrings.CreateHistory;
                if (TableExists(Resources.DbSetupStrings.History) == false)
                {
                    // TableExists leaves dbconn open; ExecuteQuery sees that, closes it and opens
                    // it again.
                    ExecuteQuery(sqlite3a);
                }

                sqlite3a = Resources.DbSetupStrings.CreateDriverInformation;
                if (TableExists(Resources.DbSetupStrings.DriverInformation) == false)
                {
                    ExecuteQuery(sqlite3a);
                }
                
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BkDataBaseInitialize~CreateDatabaseFile()", ex);
            }
        }

        //Driver History
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public bool AddDriverInformation(DriverHistoryInfo driverInfo)
        {
            try
            {
                if (driverInfo != null)
                {
                    // If this fails to open the connection, the command below throws and the catch
                    // returns false.
                    ConnectionOpen();
                    string query = Resources.DbSetupStrings.DriverInformationQuery;
                    System.Data.SQLite.SQLiteCommand command = dbconn.CreateCommand();
                    command.CommandText = query;

                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_DriverKey, driverInfo.DriverKey);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_InstallId, driverInfo.InstallId);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_DriverId, driverInfo.DriverId);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_DriverName, driverInfo.DriverName);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_ClassGUID, driverInfo.ClassGUID);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_CategoryName, driverInfo.CategoryName);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_IconIndex, driverInfo.IconIndex);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_IsConnected, driverInfo.IsConnected);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_HardwareId, driverInfo.HardwareId);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_CompatibleId, driverInfo.CompatibleId);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_InstalledDate, driverInfo.InstalledDate);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_InstalledVersion, driverInfo.InstalledVersion);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_InstalledPublisher, driverInfo.InstalledPublisher);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_InstalledRank, driverInfo.InstalledRank);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_IsInstalledSigned, driverInfo.IsInstalledSigned);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_ExcludedMd5, driverInfo.ExcludedMd5);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_IsIgnored, driverInfo.IsIgnored);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_IsOutdated, driverInfo.IsOutdated);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_NodeStatus, driverInfo.NodeStatus);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_Date, driverInfo.Date);

                    return command.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDataBaseInitialize~AddDriverInformation({0}) has exception", driverInfo), ex);
                dbconn.Close();
            }
            return false;
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public bool AddHistory(DriverHistory history)
        {
            try
            {
                if (history != null)
                {
                    ConnectionOpen();
                    string query = Resources.DbSetupStrings.History_Query;
                    System.Data.SQLite.SQLiteCommand command = dbconn.CreateCommand();
                    command.CommandText = query;

                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_Type, history.Type);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_HistoryInstallId, history.InstallId);
                    command.Parameters.AddWithValue(Resources.DbSetupStrings.param_Date, history.Date);

                    return command.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDataBaseInitialize~AddInstallHistory({0}) has exception", history), ex);
                dbconn.Close();
            }
            return false;
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        public List<DriverHistoryDetails> GetDriverHistory()
        {
            List<DriverHistoryDetails> result = new List<DriverHistoryDetails>();
            ConnectionOpen();
            System.Data.SQLite.SQLiteCommand command = dbconn.CreateCommand();
            command.CommandText = Resources.DbSetupStrings.GetDriverHistory;
            IDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                DriverHistoryDetails item = new DriverHistoryDetails();
                item.Id = Convert.ToInt32(reader[Resources.DbSetupStrings.Id]);
                item.DriverName = reader[Resources.DbSetupStrings.DriverName].ToString();
                item.CategoryName = reader[Resources.DbSetupStrings.CategoryName].ToString();
                // The same column is parsed twice: once as text in the MMMMdyyyy resource format
                // and once as a DateTime for DtRecordTime. DateTime.Parse uses the current
                // culture.
                string strDate = DateTime.Parse(reader[Resources.DbSetupStrings.Date].ToString()).ToString(Resources.DbSetupStrings.MMMMdyyyy);
                item.Date = strDate;
                item.DtRecordTime = DateTime.Parse(reader[Resources.DbSetupStrings.Date].ToString());
                // Turns the stored type code into display text, using the category for the
                // excluded case.
                item.Type = GetHistoryDetail(reader[Resources.DbSetupStrings.Type].ToString(), item.CategoryName);
                item.CategoryGUID = reader[Resources.DbSetupStrings.ClassGUID].ToString();
                result.Add(item);
            }
            reader.Close();
            reader = null;

            dbconn.Close();
            return result;
        }
        #endregion "Public Functions"

        #region "Private"
        
        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        private string GetHistoryDetail(string type, string category)
        {
            string result = string.Format(Resources.DbSetupStrings.HistoryDetailFormat, type, Resources.DbSetupStrings.Space);
            try
            {
                switch (type)
                {
                    case Resources.DbSetupStrings.DriverUpdate:
                        result = StringLoader.GetString(Resources.Drivers.DriverUpdated);
                        break;
                    case Resources.DbSetupStrings.DriverBkup:
                        result = StringLoader.GetString(Resources.Drivers.DriverBackup);
                        break;
                    case Resources.DbSetupStrings.DriverExcluded:
                        // If the category equals the localized MyComputer text, the result is
                        // HideForAllDevices; any other category gives HideForThisDevice.
                        result = StringLoader.GetString((category == StringLoader.GetString(Resources.Controls.MyComputer)) ? Resources.Drivers.HideForAllDevices : Resources.Drivers.HideForThisDevice);
                        break;
                    case Resources.DbSetupStrings.DriverInstallation:
                        result = StringLoader.GetString(Resources.Drivers.OtherDriver);
                        break;
                    case Resources.DbSetupStrings.DriverInstall:
                        result = StringLoader.GetString(Resources.Drivers.DriverInstalled);
                        break;
                }
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(Resources.DbSetupStrings.GetHistoryDetailExcp, ex);
            }

            return result;
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        private bool TableExists(string tableName)
        {
            try
            {
                ConnectionOpen();
                System.Data.SQLite.SQLiteCommand command = dbconn.CreateCommand();
                command.CommandText = Resources.DbSetupStrings.TableExists_query;

                command.Parameters.Add(Resources.DbSetupStrings.SqliteMaster_name, DbType.String).Value = tableName;
                object result = command.ExecuteScalar();

                return result != null;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException(string.Format("BkDataBaseInitialize~TableExists({0}) query execution has exception", tableName), ex);
                dbconn.Close();
            }
            return false;
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        private bool ConnectionOpen()
        {
            bool result;
            try
            {
                if (dbconn != null && dbconn.State == ConnectionState.Closed)
                {
                    dbconn.Open();
                }
                result = true;
            }
            catch (Exception ex)
            {
                GlobalObjects.AppLogger.LogException("BkDataBaseInitialize~ConnectionOpen() receive exception", ex);
                return false;
            }
            return result;
        }

        [MethodImpl(methodImplOptions: MethodImplOptions.NoInlining)]
        private bool ConnectionClosed()
        {
            bool result;
            try
            {
                if (dbconn != null && dbconn.State == ConnectionState.Open)
                {
                    dbconn.Close();
                }
                result = true;
            }
            catch
            {
                return false;
            }
            return result;
        }
        #endregion "Private"

        #region Enumerations

        /// <summary>
        /// The numeric type codes that the SelectCommand overload compares, after converting them
        /// to bytes, against byFieldType.
        /// </summary>
        public enum DataType
        {
            String = 1,
            Number = 2,
            DateTime = 3
        };

        #endregion
    }
}
