/*
 * Stores media-object metadata, configuration pairs and metadata-extractor version records in one
 * SQLite file, through a connection opened when the adapter is constructed. The constructor checks
 * the path, creates the folder, opens the connection and brings the schema up to the newest entry
 * in databaseVersions, disposing itself if any of this fails. Each data method runs its SQL on the
 * connection of a connector obtained from BeginActions, and every connector shares the same
 * dbConnection. A DbException is routed to HandleDatabaseException, which traces it and then
 * always throws GlobalMetadataStoreDatabaseException. Column lists for MediaObject statements come
 * from the keys of DBMetadata.AvailableValues.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

using Ellemex.Framework.SmmBasics.Extensions;

namespace Ellemex.Framework.GlobalMetadataStore
{
    using DbCommand = System.Data.Common.DbCommand;
    using DbConnection = System.Data.Common.DbConnection;
    using DbDataReader = System.Data.Common.DbDataReader;
    using DbException = System.Data.Common.DbException;
    using DbParameter = System.Data.Common.DbParameter;
    using ISimpleIpc = Ellemex.Framework.SmmContracts.ISimpleIpc;
    using IMetadataChangedEventArgs = Ellemex.Framework.SmmContracts.IMetadataChangedEventArgs;
    

    /// <summary>
    /// The adapter owns dbConnection from construction until Dispose, and no connector gets a
    /// connection of its own.
    /// </summary>
    internal class SQLiteAdapter : IDataStorageAdapter, IDisposable
    {
        /// <summary>
        /// Null until a caller assigns it, which can only happen after the constructor returns, so
        /// connectors created during the schema upgrade receive null here.
        /// </summary>
        internal TransactionNumberManager TransactionNumberManager { get; set; }
        /// <summary>
        /// Created together with the adapter but opened only in InitializeDatabase; Dispose closes
        /// it and sets it to null.
        /// </summary>
        private System.Data.Common.DbConnection dbConnection = new System.Data.SQLite.SQLiteConnection();
        /// <summary>
        /// Assigned in the constructor before InitializeDatabase so that connectors created during
        /// the upgrade already receive it.
        /// </summary>
        private ISimpleIpc messenger;
        /// <summary>
        /// Written only by the MetadataChanged accessors; BeginActions hands each new connector the
        /// delegate held at that moment, so later subscriptions do not reach connectors created
        /// earlier.
        /// </summary>
        private SmmContracts.GlobalMetadataChangedEventHandler changedEventHandler;
        /// <summary>
        /// The database path is inserted verbatim as the Data Source.
        /// </summary>
        private const string connectStringTemplate = @"Data Source={0}";
        /// <summary>
        /// Returned by StoreMetadata when the metadata has no keys and therefore no SQL can be
        /// built.
        /// </summary>
        public const long INVALID_ID = 0;
        public const int INVALID_DBVERSION = 0;
        private const int dbVersion = 1;
        private const string DatabaseVersionKey = "Database.Version.Version";

        /// <summary>
        /// This is the list of database versions the driver can handle and how the database content is
        /// upgraded to this version. Each version is described together with the content that should be added
        /// on top of the previous version and an optional action that is invoked after the script file has been
        /// executed. The version itself specifies the major version of the SQlite databse structure.
        /// Minor version are ignored currently.
        /// </summary>
        private readonly List<DatabaseVersion> databaseVersions = new List<DatabaseVersion>()
        {
            new DatabaseVersion()
            {
                // The name is resolved against the namespace of SQLiteAdapter by
                // GetSqlScriptFromResources. This is the only entry, so the required version is
                // 1.0, and a new database reported as 0.0 runs this script and then
                // SetupActionStoreDbId.
                SetupScriptResource = "script.createtables1.sql",
                Version = new Version(1, 0),
                CustomSetupAction = SetupActionStoreDbId
            }
        };
        
        public SQLiteAdapter(string databasePath, ISimpleIpc messenger)
        {
            // Any failure here, including an empty path, a folder that cannot be created, a failed
            // open or a failed upgrade, reaches the catch below, which releases the connection.
            try
            {
                // check path
                if (string.IsNullOrEmpty(databasePath))
                {
                    throw new ArgumentException("You need to specify a path for the database", "databasePath");
                }

                // create path if needed
                Directory.CreateDirectory(Path.GetDirectoryName(databasePath));

                // setup database
                this.messenger = messenger;
                // Opens the connection and upgrades the schema, which needs messenger to have been
                // set first.
                InitializeDatabase(databasePath);
            }
            catch
            {
                // Closes the connection and suppresses finalization, so the finalizer's
                // NotDisposedError path does not run for an instance that failed in its
                // constructor.
                Dispose();
                // The bare throw keeps the original exception and its stack trace.
                throw;
            }
        }

        #region IDataBaseAdapter Members

        public bool GetMetadata(IDataStorageConnector connector, string id, DBMetadata metadata)
        {
            bool result = false;
            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = FormSQLiteMetadataQueryCommand(id.ToString(), metadata);
                    if (string.IsNullOrEmpty(sqlScript))
                    {
                        // No keys means there are no columns to select, so the database is not
                        // queried.
                        return false;
                    }

                    cmd.CommandText = sqlScript;
                    AddTextParameter(cmd, "@ObjectId", id);
                    using (DbDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleResult))
                    {
                        // Only the first matching row is used.
                        if (reader.Read())
                        {
                            // update metadata
                            int index = 0;
                            // The key order is fixed in a copy because the loop removes and
                            // overwrites entries of the same dictionary.
                            List<string> keys = new List<string>(metadata.AvailableValues.Keys);
                            foreach (string key in keys)
                            {
                                if (reader.IsDBNull(index))
                                {
                                    // A NULL column removes its key, so afterwards AvailableValues
                                    // holds only the fields that have values.
                                    metadata.AvailableValues.Remove(key);
                                }
                                else
                                {
                                    metadata.AvailableValues[key] = DBMetadata.ConvertToValue(key, reader.GetValue(index));
                                }
                                index++;
                            }
                            result = true;
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                // HandleDatabaseException always throws, so the return below is reached only when
                // no database error occurred.
                HandleDatabaseException("GetMetadata Failed", ex);
            }

            return result;
        }

        /// <summary>
        /// Get a single configuration value from the database
        /// </summary>
        /// <param name="connector">The connection and transaction that is used for database operation</param>
        /// <param name="key">The key</param>
        /// <returns></returns>
        public DBConfiguration GetConfiguration(IDataStorageConnector connector, string key)
        {
            // Returns null when ExecuteScalar finds no row for the key. A null key is bound as an
            // empty string.
            DBConfiguration result = null;
            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = "SELECT VValue FROM Configuration WHERE VKey = @VKey";
                    cmd.CommandText = sqlScript;
                    AddTextParameter(cmd, "@VKey", key);

                    object queryResult = cmd.ExecuteScalar();
                    if (queryResult != null)
                    {
                        result = new DBConfiguration() { Key = key, Value = string.Format(CultureInfo.InvariantCulture, "{0}", (string)queryResult) };
                    }
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("GetConfiguration Failed", ex);
            }

            return result;
        }

        /// <summary>
        /// Get version infomation of MetadataExtractor currently used to integrate
        /// with GMDS
        /// </summary>
        /// <param name="connector">Connector through which the database is accessed</param>
        /// <param name="evInfo">Version info</param>
        /// <returns>True if a ExtractorVersionHistory entry was found.</returns>
        public bool GetExtractorVersionHistory(IDataStorageConnector connector, DBExtractorVersionHistory evInfo)
        {
            // Works in two modes, chosen by whether FixedContent is already set. When it is
            // non-null, both columns of the first history row overwrite evInfo. When it is null,
            // only the version is fetched, and the result is true when that version is nonzero. A
            // DbException from GetCurrentExtractorVersion is caught by the handler below.
            bool result = false;
            try
            {
                if (evInfo.FixedContent != null)
                {
                    using (DbCommand cmd = connector.Connection.CreateCommand())
                    {
                        string sqlScript = "SELECT ExtractorVersion,FixedContent FROM ExtractorVersionHistory";

                        cmd.CommandText = sqlScript;
                        using (DbDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                evInfo.ExtractorVersion = reader.GetInt32(0);
                                evInfo.FixedContent = (byte[])reader.GetValue(1);
                                result = true;
                            }
                        }
                    }
                }
                else
                {
                    // not initialized
                    evInfo.ExtractorVersion = GetCurrentExtractorVersion(connector);
                    // Zero is what GetCurrentExtractorVersion returns for an empty history table.
                    result = (evInfo.ExtractorVersion != 0);
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("GetExtractorVersionHistory Failed", ex);
            }

            return result;
        }

        /// <summary>
        /// Inserts or updates a MediaObject row, depending on whether a row with this ObjectId
        /// already exists. A soft-deleted row counts as existing. Nothing is written when
        /// md.ObjectId is set to something other than id and no row exists for id. The return value
        /// is connector.ObjectId in every path except the no-keys case, which returns INVALID_ID;
        /// it is never a value taken from the statement.
        /// </summary>
        public long StoreMetadata(IDataStorageConnector connector, string id, DBMetadata md)
        {
            DbConnection connection = connector.Connection;
            try
            {
                using (DbCommand cmd = connection.CreateCommand())
                {
                    bool exists = IsMediaObjectExisted(connection, id.ToString());
                    // The write goes ahead when md carries no ObjectId, when md.ObjectId equals
                    // id, or when a row for id is already stored.
                    if ((md.ObjectId == null) || id.Equals(md.ObjectId) || exists)
                    {
                        string sqlScript = null;
                        if (exists)                                                         // update case
                        {
                            sqlScript = FormSQLiteMetadataUpdateCommand(id, md);
                        }
                        else                                                                // insert case
                        {
                            sqlScript = FormSQLiteMetadataStoreCommand(id, md);
                        }

                        if (string.IsNullOrEmpty(sqlScript))
                        {
                            return INVALID_ID;
                        }

                        cmd.CommandText = sqlScript;

                        // Each blob is bound only when its field is non-null, and the four blocks
                        // always add Metadata, ExtractedFields, DeletedFields and SourceTypes in
                        // that order.
                        if (md.Metadata != null)
                        {
                            DbParameter parameter = cmd.CreateParameter();
                            parameter.ParameterName = "Metadata";
                            parameter.DbType = System.Data.DbType.Binary;
                            parameter.Value = md.Metadata;
                            cmd.Parameters.Add(parameter);
                        }

                        if (md.ExtractedFields != null)
                        {
                            DbParameter parameter = cmd.CreateParameter();
                            parameter.ParameterName = "ExtractedFields";
                            parameter.DbType = System.Data.DbType.Binary;
                            parameter.Value = md.ExtractedFields;
                            cmd.Parameters.Add(parameter);
                        }

                        if (md.DeletedFields != null)
                        {
                            DbParameter parameter = cmd.CreateParameter();
                            parameter.ParameterName = "DeletedFields";
                            parameter.DbType = System.Data.DbType.Binary;
                            parameter.Value = md.DeletedFields;
                            cmd.Parameters.Add(parameter);
                        }

                        if (md.SourceTypes != null)
                        {
                            DbParameter parameter = cmd.CreateParameter();
                            parameter.ParameterName = "SourceTypes";
                            parameter.DbType = System.Data.DbType.Binary;
                            parameter.Value = md.SourceTypes;
                            cmd.Parameters.Add(parameter);
                        }

                        // Added after the blobs: the unnamed "?" blob values bind by their position in
                        // the parameter list, and only the named @ObjectId may come after them.
                        if (exists || !md.AvailableValues.ContainsKey("ObjectId"))
                        {
                            AddTextParameter(cmd, "@ObjectId", id);
                        }

                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("StoreMetadata Failed", ex);
            }

            // Reached only without a database error, because the handler above always throws.
            return connector.ObjectId;
        }

        /// <summary>
        /// Makes an insert-or-update decision from a prior existence check. IsConfigurationExisting
        /// reports false when its own query fails, so a failed check leads to the INSERT.
        /// </summary>
        public void StoreConfiguration(IDataStorageConnector connector, DBConfiguration configuration)
        {
            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = string.Empty;
                    bool existed = IsConfigurationExisting(connector.Connection, configuration.Key);
                    if (!existed)
                    {
                        sqlScript = "INSERT INTO Configuration (VKey, VValue)"
                        + "VALUES (@VKey, @VValue)";
                    }
                    else
                    {
                        sqlScript = "UPDATE Configuration SET VValue=@VValue "
                        + "WHERE VKey=@VKey";

                    }

                    cmd.CommandText = sqlScript;
                    // Both values are bound as text, so a null Value is stored as an empty string.
                    AddTextParameter(cmd, "@VKey", configuration.Key);
                    AddTextParameter(cmd, "@VValue", configuration.Value);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("StoreConfiguration Failed", ex);
            }
        }

        /// <summary>
        /// Save metadata extractor version information to database
        /// </summary>
        /// <param name="connector">Connector through which the database is accessed</param>
        /// <param name="versionInfo">Version info</param>
        public void StoreExtractorVersionHistory(IDataStorageConnector connector, DBExtractorVersionHistory versionInfo)
        {
            // Keeps the ExtractorVersionHistory table to one row. When the current version is 0,
            // meaning the table is empty, a row is inserted; otherwise the row holding the current
            // version is rewritten. For example, a current version of 3 and a new version of 4
            // give "UPDATE ExtractorVersionHistory SET ExtractorVersion=4, FixedContent=? WHERE
            // ExtractorVersion=3". Both version numbers are written into the SQL text, and
            // FixedContent is bound to the "?".
            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = null;
                    int curVer = GetCurrentExtractorVersion(connector);
                    if (curVer == 0)
                    {
                        // insert case
                        sqlScript = string.Format(CultureInfo.InvariantCulture, "INSERT INTO ExtractorVersionHistory (ExtractorVersion, FixedContent) VALUES ({0}, ?)", versionInfo.ExtractorVersion);
                    }
                    else
                    {
                        // update case
                        sqlScript = string.Format(CultureInfo.InvariantCulture, "UPDATE ExtractorVersionHistory SET ExtractorVersion={0}, FixedContent=? WHERE ExtractorVersion={1}", versionInfo.ExtractorVersion, curVer);
                    }

                    cmd.CommandText = sqlScript;

                    DbParameter parameter = cmd.CreateParameter();
                    parameter.ParameterName = "FixedContent";
                    parameter.DbType = System.Data.DbType.Binary;
                    parameter.Value = versionInfo.FixedContent;
                    cmd.Parameters.Add(parameter);
                    cmd.ExecuteNonQuery();
                    // Runs only after the history row was written. It reuses the same command to
                    // stamp the new version on MediaObject rows.
                    UpgradeExtractorVersion(cmd, versionInfo.ExtractorVersion);
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("StoreExtractorVersionHistory Failed", ex);
            }
        }

        /// <summary>
        /// Performs a soft delete. The row stays, IsDeleted becomes 1, LastChangedIndex takes
        /// md.LastChangeIndex.Value, and the content columns are cleared. Because the row keeps an
        /// updated LastChangedIndex, GetMetadataIdsBetween still reports it. Returns
        /// connector.ObjectId.
        /// </summary>
        public long DeleteMetadata(IDataStorageConnector connector, string id, DBMetadata md)
        {
            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = FormSQLiteMetadataDeleteCommand(id.ToString(), md.LastChangeIndex.Value);
                    cmd.CommandText = sqlScript;
                    AddTextParameter(cmd, "@ObjectId", id);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("DeleteMetadata Failed", ex);
            }

            return connector.ObjectId;
        }

        /// <summary>
        /// Deleting a key that is not present matches no rows and does not raise an error.
        /// </summary>
        public void DeleteConfguration(IDataStorageConnector connector, string key)
        {
            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = "DELETE FROM Configuration WHERE VKey = @VKey";
                    cmd.CommandText = sqlScript;
                    AddTextParameter(cmd, "@VKey", key);

                    cmd.ExecuteNonQuery();
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("DeleteConfguration Failed", ex);
            }
        }

        /// <summary>
        /// Selects ids whose LastChangedIndex lies in the half-open range (start, end]. For
        /// example, start=10 and end=15 return rows with indexes 11 through 15. Soft-deleted rows
        /// are included, because no IsDeleted filter is applied. Returns an empty list when nothing
        /// matches.
        /// </summary>
        public IEnumerable<string> GetMetadataIdsBetween(IDataStorageConnector connector, long start, long end)
        {
            List<string> idList = new List<string>();

            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = string.Format(CultureInfo.InvariantCulture,
                        "Select ObjectId FROM MediaObject WHERE LastChangedIndex>{0} AND LastChangedIndex<={1}", start, end);

                    cmd.CommandText = sqlScript;
                    using (DbDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.SingleResult))
                    {
                        while (reader.Read())
                        {
                            string objId = reader.GetString(0);
                            idList.Add(objId);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("GetMetadataIdsBetween Failed", ex);
            }

            return idList;
        }

        /// <summary>
        /// Appends condition verbatim after "FROM MediaObject", so the caller supplies the whole
        /// clause, for example "WHERE IsDeleted=0". A null condition becomes an empty string and
        /// selects every row. Each row becomes a new DBMetadata that holds only the template keys
        /// whose columns are non-NULL, read by the same running index as the SELECT list. A
        /// template with no keys returns an empty list without querying.
        /// </summary>
        public IEnumerable<DBMetadata> GetAllMetadataWhere(
                IDataStorageConnector connector,
                DBMetadata wantedValueTemplate,
                string condition)
        {
            if (condition == null)
                condition = string.Empty;

            List<DBMetadata> mdList = new List<DBMetadata>();

            try
            {
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    string sqlScript = FormSQLiteMetadataQueryCommand(wantedValueTemplate, condition);
                    if (string.IsNullOrEmpty(sqlScript))
                        return mdList;

                    cmd.CommandText = sqlScript;
                    using (DbDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            int index = 0;
                            List<string> keys = new List<string>(wantedValueTemplate.AvailableValues.Keys);
                            DBMetadata queryResult = new DBMetadata();
                            foreach (string key in keys)
                            {
                                if (!reader.IsDBNull(index))
                                {
                                    queryResult.AvailableValues[key] = DBMetadata.ConvertToValue(key, reader.GetValue(index));
                                }

                                index++;
                            }

                            mdList.Add(queryResult);
                        }
                    }
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("GetAllMetadataWhere Failed", ex);
            }

            return mdList;
        }

        /// <summary>
        /// Create a new sqlite connector(defined within sqlite adapter module) and then
        /// create a SQL transaction.
        /// </summary>
        /// <exception cref="System.Data.Common.DbException">Thrown when failure happened while connecting
        /// to SQL DB and creating SQLite transaction.</exception>
        /// <returns>The Sqlite connector object including a database connection and transaction.</returns>
        public IDataStorageConnector BeginActions(BeginActionTypes actionTypes)
        {
            // Each connector shares the single dbConnection and receives the handler delegate and
            // TransactionNumberManager as they are at this call.
            return new SQLiteConnector(dbConnection, actionTypes, messenger, changedEventHandler, this.TransactionNumberManager);
        }

        #endregion

        #region private

        /// <summary>
        /// Returns Guid.Empty when no DatabaseIdentifier is stored or its value is empty. A stored
        /// value that is not a GUID makes the Guid constructor throw FormatException.
        /// </summary>
        private System.Guid GetDatabaseIdentifier(IDataStorageConnector connector)
        {
            Guid guid = new Guid();
            DBConfiguration dbConfig = GetConfiguration(connector, "DatabaseIdentifier");
            if ((dbConfig != null) && !string.IsNullOrEmpty(dbConfig.Value))
            {
                guid = new Guid(dbConfig.Value);
            }

            return guid;
        }

        /// <summary>
        /// Checks existence through the primary key. A found row gives a nonzero key, and
        /// ExecuteScalar returns null for no row, which leaves the key at 0. SQLite integer columns
        /// come back as Int64, hence the cast to long.
        /// </summary>
        public static bool IsMediaObjectExisted(DbConnection connection, string objectId)
        {
            long pkMediaObject = 0;
            try
            {
                using (DbCommand cmd = connection.CreateCommand())
                {
                    string sqlScript = "SELECT PKMediaObject FROM MediaObject WHERE ObjectId = @ObjectId";
                    cmd.CommandText = sqlScript;
                    AddTextParameter(cmd, "@ObjectId", objectId);

                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        pkMediaObject = (long)result;
                    }
                }
            }
            catch (DbException ex)
            {
                HandleDatabaseException("GetPKMediaObject Failed", ex);
            }

            return (pkMediaObject != 0);
        }

        /// <summary>
        /// Swallows a DbException and reports false instead of rethrowing, unlike the other helpers
        /// in this class.
        /// </summary>
        private static bool IsConfigurationExisting(DbConnection connection, string key)
        {
            bool result = false;
            try
            {
                using (DbCommand cmd = connection.CreateCommand())
                {
                    string sqlScript = "SELECT VKey FROM Configuration WHERE VKey = @VKey";
                    cmd.CommandText = sqlScript;
                    AddTextParameter(cmd, "@VKey", key);

                    object queryResult = cmd.ExecuteScalar();
                    result = (queryResult != null) ? true : false;
                }
            }
            catch (DbException)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// A null value is bound as an empty string, so a null id or key matches rows holding ''
        /// rather than SQL NULL.
        /// </summary>
        private static void AddTextParameter(DbCommand cmd, string name, string value)
        {
            DbParameter parameter = cmd.CreateParameter();
            parameter.ParameterName = name;
            parameter.DbType = System.Data.DbType.String;
            parameter.Value = value ?? string.Empty;
            cmd.Parameters.Add(parameter);
        }

        private static string FormSQLiteMetadataQueryCommand(string objectId, DBMetadata metadata)
        {
            StringBuilder sbWhat = new StringBuilder();
            foreach (string key in metadata.AvailableValues.Keys)
            {
                if (sbWhat.Length > 0)
                    sbWhat.Append(",");

                sbWhat.Append(key);
            }

            string result = string.Empty;
            if (sbWhat.Length > 0)
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.AppendFormat(CultureInfo.InvariantCulture, "SELECT {0} FROM MediaObject ", sbWhat);
                sbQuery.Append("WHERE ObjectId=@ObjectId");
                result = sbQuery.ToString();
            }

            return result;
        }

        private static string FormSQLiteMetadataUpdateCommand(string objectId, DBMetadata metadata)
        {
            StringBuilder sbKeyValues = new StringBuilder();
            foreach (KeyValuePair<string, object> kvp in metadata.AvailableValues)
            {
                if (sbKeyValues.Length > 0)
                    sbKeyValues.Append(",");

                sbKeyValues.Append(kvp.Key + "=" + DBMetadata.ConvertToString(kvp.Key, kvp.Value));
            }

            string result = string.Empty;
            if (sbKeyValues.Length > 0)
            {
                StringBuilder sbUpdate = new StringBuilder();
                sbUpdate.AppendFormat(CultureInfo.InvariantCulture, "UPDATE MediaObject SET {0} ", sbKeyValues);
                sbUpdate.Append("WHERE ObjectId=@ObjectId");
                result = sbUpdate.ToString();
            }

            return result;
        }

        private static string FormSQLiteMetadataStoreCommand(string objectId, DBMetadata metadata)
        {
            const string sqlScriptTemplate = "INSERT INTO MediaObject ({0}) VALUES ({1})";

            StringBuilder sbKeys = new StringBuilder();
            StringBuilder sbValues = new StringBuilder();

            foreach (KeyValuePair<string, object> kvp in metadata.AvailableValues)
            {
                if (sbKeys.Length > 0)
                {
                    sbKeys.Append(",");
                    sbValues.Append(",");
                }

                sbKeys.Append(kvp.Key);
                sbValues.Append(DBMetadata.ConvertToString(kvp.Key, kvp.Value));
            }

            string result = string.Empty;
            if (sbKeys.Length > 0)
            {
                // The id is added as a bound parameter only when the dictionary does not already
                // supply an ObjectId column; StoreMetadata binds @ObjectId under the same
                // condition.
                if (!metadata.AvailableValues.ContainsKey("ObjectId"))
                {
                    sbKeys.Append(",ObjectId");
                    sbValues.Append(",@ObjectId");
                }

                result = string.Format(CultureInfo.InvariantCulture, sqlScriptTemplate, sbKeys, sbValues);
            }

            return result;
        }

        private static string FormSQLiteMetadataDeleteCommand(string objectId, long lastChangedIndex)
        {
            string sqlScript = string.Format(CultureInfo.InvariantCulture,
				"UPDATE MediaObject SET IsDeleted={0}, LastChangedIndex={1}," +
				 "Metadata=null, FileModificationTime=null, Size=null," +
				"IsPoisoned=null, IsLimitedByLicense=null, ExtractedFields=null," +
				"ExtractorVersion=null, DeletedFields=null, SourceTypes=null "+
				"WHERE ObjectId=@ObjectId", 1, lastChangedIndex);
            return sqlScript;
        }

        /// <summary>
        /// Unlike the other overload, it adds no filter of its own, so the condition text alone
        /// decides which rows are returned.
        /// </summary>
        private static string FormSQLiteMetadataQueryCommand(DBMetadata metadataTemplate, string condition)
        {
            StringBuilder sbWhat = new StringBuilder();
            // generate the querying which fields...
            foreach (string key in metadataTemplate.AvailableValues.Keys)
            {
                if (sbWhat.Length > 0)
                    sbWhat.Append(",");

                sbWhat.Append(key);
            }

            string result = string.Empty;
            if (sbWhat.Length > 0)
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.AppendFormat("SELECT {0} FROM MediaObject {1}", sbWhat, condition);
                result = sbQuery.ToString();
            }

            return result;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// After a call here GC.SuppressFinalize stops the finalizer, so Dispose(false) runs only
        /// for instances that were never disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both accessors use a lock-free loop. They read the current delegate, build a combined or
        /// reduced copy, and publish it with CompareExchange, retrying when another thread replaced
        /// the field in between so that no concurrent change is lost.
        /// </summary>
        public event SmmContracts.GlobalMetadataChangedEventHandler MetadataChanged
        {
            add
            {
                SmmContracts.GlobalMetadataChangedEventHandler added = this.changedEventHandler;
                SmmContracts.GlobalMetadataChangedEventHandler current;

                do
                {
                    current = added;
                    SmmContracts.GlobalMetadataChangedEventHandler desired = (SmmContracts.GlobalMetadataChangedEventHandler)Delegate.Combine(current, value);
                    added = System.Threading.Interlocked.CompareExchange(ref this.changedEventHandler, desired, current);
                }
                while (added != current);
            }
            remove
            {
                SmmContracts.GlobalMetadataChangedEventHandler added = this.changedEventHandler;
                SmmContracts.GlobalMetadataChangedEventHandler current;
                do
                {
                    current = added;
                    SmmContracts.GlobalMetadataChangedEventHandler desired = (SmmContracts.GlobalMetadataChangedEventHandler)Delegate.Remove(current, value);
                    added = System.Threading.Interlocked.CompareExchange(ref this.changedEventHandler, desired, current);
                }
                while (added != current);
            }
        }

        /// <summary>
        /// The null check makes repeated Dispose calls harmless. The finalizer path leaves
        /// dbConnection alone and calls NotDisposedError instead.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (dbConnection != null)
                {
                    dbConnection.Close();
                    dbConnection.Dispose();
                    dbConnection = null;
                }
            }
            else
            {
                this.NotDisposedError();
            }
        }

        /// <summary>
        /// Runs only for instances on which Dispose was never called.
        /// </summary>
        ~SQLiteAdapter()
        {
            Dispose(false);
        }
        #endregion

        /// <summary>
        /// ReleaseGlobalAccessor sits in the finally block so it runs even when opening the
        /// connection or upgrading the schema throws.
        /// </summary>
        private void InitializeDatabase(string databasePath)
        {
            try
            {
                // Use singleton Accessors
                GMDSFunctionalImpl.UseGlobalAccessor();

                dbConnection.ConnectionString = string.Format(CultureInfo.InvariantCulture,
                    connectStringTemplate, databasePath);
                dbConnection.Open();

                UpgradeDatabase();
            }
            finally
            {
                // delete singleton Accessor objects
                GMDSFunctionalImpl.ReleaseGlobalAccessor();
            }
        }

        /// <summary>
        /// GetManifestResourceStream(Type, string) prefixes resourceName with the namespace of
        /// SQLiteAdapter. A missing resource returns a null stream, and the StreamReader
        /// constructor then throws ArgumentNullException.
        /// </summary>
        private static string GetSqlScriptFromResources(string resourceName)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();
            Stream stream = currentAssembly.GetManifestResourceStream(typeof(SQLiteAdapter), resourceName);
            string sqlScript;

            using (StreamReader reader = new StreamReader(stream))
            {
                sqlScript = reader.ReadToEnd();
            }

            return sqlScript;
        }


        /// <summary>
        /// Sets every MediaObject row whose ExtractorVersion differs or is NULL to the new version.
        /// For example, with newVersion 4, rows holding 3 or NULL become 4, and rows already at 4
        /// are left untouched.
        /// </summary>
        private static void UpgradeExtractorVersion(DbCommand cmd, int newVersion)
        {
            try
            {
                StringBuilder sbQuery = new StringBuilder();
                sbQuery.AppendFormat(System.Globalization.CultureInfo.InvariantCulture,
                    "UPDATE MediaObject SET ExtractorVersion = {0} WHERE " +
                    " ExtractorVersion != {1} OR ExtractorVersion ISNULL", newVersion, newVersion);

                cmd.CommandText = sbQuery.ToString();
                cmd.ExecuteNonQuery();
            }
            catch (DbException ex)
            {
                HandleDatabaseException("UpgradeExtractorVersion Failed", ex);
            }
        }


        /// <summary>
        /// Helper to get and handle common database exception
        /// </summary>
        /// <param name="func">function name</param>
        /// <param name="ex">exception</param>
        public static void HandleDatabaseException(string func, System.Data.Common.DbException ex)
        {
            // Always ends by throwing, so its callers never continue past their catch blocks. The
            // original DbException becomes the inner exception.
            string traceMessage = "*******GMDS error*******" + func + ":" + ex.Message;
            System.Diagnostics.Trace.WriteLine(traceMessage);

            System.Data.SQLite.SQLiteException sqlEx = ex as System.Data.SQLite.SQLiteException;
            DBErrorCode dbCode = DBErrorCode.Unknown;
            string dbCodeDesc = string.Empty;
            // SQLite codes are mapped as follows: Full becomes DiskFull; Busy, Locked, Interrupt
            // and IoErr become the retryable Busy; Ok stays Unknown; every other code becomes
            // FatalError. A DbException that is not a SQLiteException keeps Unknown with an empty
            // description.
            if (sqlEx != null)
            {
                switch (sqlEx.ResultCode)
                {
                    case System.Data.SQLite.SQLiteErrorCode.Ok:
                        // out of logic, should never happen
                        dbCodeDesc = "Exception with OK error code, strange!";
                        break;
                    case System.Data.SQLite.SQLiteErrorCode.Full:
                        dbCode = DBErrorCode.DiskFull;
                        dbCodeDesc = "Disk is full of data.";
                        break;
                    case System.Data.SQLite.SQLiteErrorCode.Busy:
                    case System.Data.SQLite.SQLiteErrorCode.Locked:
                    case System.Data.SQLite.SQLiteErrorCode.Interrupt:
                    case System.Data.SQLite.SQLiteErrorCode.IoErr:
                        dbCode = DBErrorCode.Busy;
                        dbCodeDesc = "The Operation can not be finished, please try it again later";
                        break;
                    default:
                        dbCode = DBErrorCode.FatalError;
                        dbCodeDesc = "Fatal error interrupted the operation.";
                        break;
                };
            }

            // The suffix is appended without a separator. For example, Locked produces "...please
            // try it again later" followed directly by "Detailed information...".
            dbCodeDesc += @"Detailed information locates in GlobalMetadataStoreDatabaseException.InnerException.";
            throw new GlobalMetadataStoreDatabaseException(dbCode, dbCodeDesc, ex);
        }

        /// <summary>
        /// Helper to trace common hard database exception
        /// </summary>
        /// <param name="func">function name</param>
        /// <param name="ex">exception</param>
        public static void TraceDatabaseException(string func, System.Data.Common.DbException ex)
        {
            // Unlike HandleDatabaseException, this only writes a trace warning and returns. For
            // SQLite exceptions the code comes from the SQLite-specific ErrorCode property rather
            // than the base DbException one.
            System.Data.SQLite.SQLiteException sqlEx = ex as System.Data.SQLite.SQLiteException;
            int errorCode = ex.ErrorCode;
            if (sqlEx != null)
            {
                errorCode = (int)sqlEx.ErrorCode;
            }

            string tracingMsg = string.Format(CultureInfo.InvariantCulture, "Database operation({0}) failed, message={1}, error code={2}", func, ex.Message, errorCode);
            System.Diagnostics.Trace.TraceWarning(tracingMsg);
        }

        /// <summary>
        /// Get current extractor version number, 0 if it's not initialized.
        /// </summary>
        /// <param name="connector">Connector through which the database is accessed</param>
        /// <returns>Current extractor version</returns>
        private static int GetCurrentExtractorVersion(IDataStorageConnector connector)
        {
            // This method has no catch of its own, so a DbException reaches the caller's handler.
            // It reads the first history row, and the SQLite Int64 is narrowed to int. An empty
            // table gives 0.
            using (DbCommand cmd = connector.Connection.CreateCommand())
            {
                string sqlScript = "SELECT ExtractorVersion FROM ExtractorVersionHistory";

                cmd.CommandText = sqlScript;
                object queryResult = cmd.ExecuteScalar();
                int currentVersion = 0;
                if (queryResult != null)
                {
                    currentVersion = (int)(long)queryResult;
                }
                return currentVersion;
            }
        }

        /// <summary>
        /// Get the version description of the currently used database structure.
        /// This method accesses the SQLite specific user_version pragma as well as
        /// SMM specific database version information. The SQLite version is used by default.
        /// SMM database contents is compared with the SQLite information.
        /// </summary>
        /// <returns>The total description of the data store structure version</returns>
        private Version GetCurrentDataStoreSchemeVersion()
        {
            // access database so at the end the database connection used is released after check.
            using (IDataStorageConnector connector = BeginActions(BeginActionTypes.None))
            {
                // The connector is opened without a transaction and released when the check ends.
                // A user_version of 0 yields 0.0, and no Configuration lookup is made. When
                // user_version is nonzero and the key exists, the stored major must match it. For
                // example, user_version 1 with a stored "1" returns 1.0.0, while a stored "2"
                // throws.
                using (DbCommand cmd = connector.Connection.CreateCommand())
                {
                    // check the version via SQLite pragma information when requested..
                    Version version = new Version();
                    cmd.CommandText = "PRAGMA user_version;";
                    object result = cmd.ExecuteScalar();
                    if (result != null)
                    {
                        // always force to use dbVersion number as version here
                        version = new Version((int)(long)result, 0);
                    }

                    // compare it with the upgraded SMM database information, which might be missing
                    // this key when the SMM plugin is freshly installed.
                    if (version.Major != 0)
                    {
                        Version newVersion = null;

                        DBConfiguration dbConfig = GetConfiguration(connector, DatabaseVersionKey);
                        if (dbConfig != null)
                        {
                            newVersion = new Version(string.Format(CultureInfo.InvariantCulture, "{0}.0.0", dbConfig.Value));
                            if (version.Major != newVersion.Major)
                            {
                                throw new GlobalMetadataStoreDatabaseException(string.Format(CultureInfo.InvariantCulture, "Mismatch between extended version({0}) information and user_version({1}) pragma found.", newVersion.Major, version.Major));
                            }

                            version = newVersion;
                        }
                    }

                    return version;
                }
            }
        }

        /// <summary>
        /// Query the required data store scheme version based on the database versions descriptions there
        /// are known to use. The largest version is used here
        /// </summary>
        private Version RequiredDataStoreSchemeVersion
        {
            // First throws when databaseVersions is empty; with the single entry defined above the
            // result is 1.0.
            get
            {
                return databaseVersions.OrderByDescending(v => v.Version).First().Version;
            }
        }

        /// <summary>
        /// Check whether the used database version matches the version expected by the driver.
        /// If the versions do not match the database upgrade is called (if not supported by the driver
        /// the initialization fails).
        /// Script are executed one by on in the order of their version numbers. For each step a new
        /// database connection is used within a transaction. 
        /// </summary>
        private void UpgradeDatabase()
        {
            // The LINQ query below is lazy and is evaluated by both Any and foreach, which gives
            // the same steps because the current version and the list do not change in between.
            var currentDataSchemeVersion = GetCurrentDataStoreSchemeVersion();

            // check each database version and how it needs to be upgraded
            var upgradePath = from v in databaseVersions
                              where currentDataSchemeVersion < v.Version
                              orderby v.Version
                              select v;

            // no upgrade needed
            if (!upgradePath.Any())
            {
                return;
            }

            // Execute all database version upgrades in the list
            foreach (var databaseVersion in upgradePath)
            {
                // start transaction here since it makes sense to set single PRAGMA value and it must be done within a 
                // transaction 
                using (var connector = BeginActions(BeginActionTypes.StartTransaction))
                {
                    // Each step runs its script on its own connector with a transaction. The whole
                    // script text is sent in one ExecuteNonQuery call.
                    if (databaseVersion.SetupScriptResource != null)
                    {
                        using (DbCommand cmd = connector.Connection.CreateCommand())
                        {
                            cmd.CommandText = GetSqlScriptFromResources(databaseVersion.SetupScriptResource);
                            cmd.ExecuteNonQuery();
                        }
                    }

                    // NeededToCommit is set only after the script ran without throwing.
                    connector.NeededToCommit = true;
                }

                // now execute the version specific setups
                databaseVersion.CustomSetupAction(this, databaseVersion.Version);
            }

            // Ensure final version is used now..
            var expectedVersion = RequiredDataStoreSchemeVersion;
            // Rereading the version after the steps means the check passes only if the scripts
            // left user_version, and the Configuration key when present, at the required major.
            // For example, a required 1.0 against a found 1.0.0 passes, because 1.0.0 compares
            // greater than 1.0.
            var usedVersion = GetCurrentDataStoreSchemeVersion();
            if ((expectedVersion.Major != usedVersion.Major) ||
                (expectedVersion > usedVersion))
            {
                // omit minor version check since it is not required for a fix driver version.
                var exceptionMsg = string.Format(
                   CultureInfo.InvariantCulture,
                   "Incompatible database version\nExpected version: {0}\nFound version: {1}",
                   expectedVersion,
                   usedVersion);
                throw new GlobalMetadataStoreDatabaseException(exceptionMsg);
            }
        }

        /// <summary>
        /// user initialization on database after the schema has been created.
        /// Generate a new database instance identifier.
        /// </summary>
        /// <param name="adapter">The database adapter to setup.</param>
        /// <param name="version">The version to setup</param>
        private static void SetupActionStoreDbId(IDataStorageAdapter adapter, Version version)
        {
            // Stores a new random GUID under DatabaseIdentifier, the key that
            // GetDatabaseIdentifier reads. The connector is opened without a transaction, and
            // StoreConfiguration inserts the value or overwrites an existing one.
            using (var connector = adapter.BeginActions(BeginActionTypes.None))
            {
                DBConfiguration newGuid = new DBConfiguration()
                {
                    Key = "DatabaseIdentifier",
                    Value = Guid.NewGuid().ToString()
                };

                // store this value as configuration in the database
                adapter.StoreConfiguration(connector, newGuid);
            }
        }
    }
}
