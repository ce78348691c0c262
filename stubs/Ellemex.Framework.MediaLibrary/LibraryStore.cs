// Stand-in for the suite's media library, absent from the first commit: the SQLite file that keeps a
// library's tables between program starts (MediaLibrary.db in the library's storage folder). A
// table's columns are named after the properties of its rows; a table with an INTEGER PRIMARY KEY
// gives new rows their key, the others are told apart by their rowid. The rows are read into
// memory when a table is attached; Save writes, in one transaction, what changed since they were
// read or last saved (new rows, changed values, rows no longer in memory) and tells which rows that
// were. Reload reads a table again, the stored values winning over those in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Ellemex.Framework.MediaLibrary
{
    internal sealed class LibraryStore
    {
        public const string FileName = "MediaLibrary.db";

        private const string createTablesSql =
            "CREATE TABLE IF NOT EXISTS Drive (PKDrive INTEGER PRIMARY KEY AUTOINCREMENT, DriveName TEXT, VolumeId TEXT, IsSlowDevice INTEGER);" +
            "CREATE TABLE IF NOT EXISTS Folder (PKFolder INTEGER PRIMARY KEY AUTOINCREMENT, FKDrive INTEGER, FolderName TEXT, MediaObjectFolderId INTEGER);" +
            "CREATE TABLE IF NOT EXISTS File (PKFile INTEGER PRIMARY KEY AUTOINCREMENT, FKFolder INTEGER, FileName TEXT, Extension TEXT, Title TEXT," +
            " FileSize INTEGER, FileModificationTime INTEGER, FileCreationTime INTEGER, MediaKindString TEXT, EventName TEXT, Guid TEXT," +
            " ThumbnailState INTEGER, ErrorState INTEGER, IsHidden INTEGER, State INTEGER, FileState INTEGER, IsSourceUpdating INTEGER," +
            " StateInternal INTEGER, Width INTEGER, Height INTEGER, IsRemoved INTEGER, Rating REAL, RecordAddedTime INTEGER, LastPlayedTime INTEGER);" +
            "CREATE TABLE IF NOT EXISTS FileTag2 (PrimaryKey INTEGER, KeyType INTEGER, Tag TEXT, IsFolderTagParsed INTEGER, IsUserTagParsed INTEGER, KeyNumber INTEGER);" +
            "CREATE TABLE IF NOT EXISTS Tag (PKTag INTEGER PRIMARY KEY AUTOINCREMENT, TagName TEXT, TagType INTEGER);" +
            "CREATE TABLE IF NOT EXISTS Playlist (PKPlaylist INTEGER PRIMARY KEY AUTOINCREMENT, TypeAsNumber INTEGER, Name TEXT, SortingMode INTEGER);" +
            "CREATE TABLE IF NOT EXISTS PlaylistFile (FKPlaylist INTEGER, FKFile INTEGER);" +
            "CREATE TABLE IF NOT EXISTS FileInQueue (FKQueue INTEGER, FilePropertyId INTEGER, StateInternal INTEGER);" +
            "CREATE TABLE IF NOT EXISTS MediaItem (PKMediaItem INTEGER PRIMARY KEY AUTOINCREMENT, Flagged INTEGER, MediaKind TEXT, StateInternal INTEGER);" +
            "CREATE TABLE IF NOT EXISTS MediaCollectionMedia (FKMedia INTEGER);" +
            "CREATE TABLE IF NOT EXISTS SmartAlbum (PKSmartAlbum INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, AlbumType INTEGER, SortMode INTEGER);" +
            "CREATE TABLE IF NOT EXISTS SmartAlbumTag (FKSmartAlbum INTEGER, FKTagorPerson INTEGER, TagName TEXT, TagType INTEGER, TagState INTEGER);" +
            "CREATE TABLE IF NOT EXISTS Face (PKFace INTEGER PRIMARY KEY AUTOINCREMENT, Guid TEXT, FKFile INTEGER, StateInternal INTEGER, IsManual INTEGER," +
            " IsIgnored INTEGER, Location TEXT, FKPerson INTEGER, FKMatchingFace INTEGER, MatchingScore REAL);" +
            "CREATE TABLE IF NOT EXISTS Person (PKPerson INTEGER PRIMARY KEY AUTOINCREMENT, PersonName TEXT, FKKeyFace INTEGER);" +
            "CREATE TABLE IF NOT EXISTS FaceGroup (PKGroup INTEGER PRIMARY KEY AUTOINCREMENT, GroupName TEXT, FaceGroupSortingMode INTEGER);" +
            "CREATE TABLE IF NOT EXISTS FaceGroupPerson (FKGroup INTEGER, FKPerson INTEGER);" +
            "CREATE TABLE IF NOT EXISTS Configuration (\"Key\" TEXT, Value TEXT);" +
            "CREATE TABLE IF NOT EXISTS IndexedFolder (FKDrive INTEGER, FolderPath TEXT);";

        private readonly SQLiteConnection connection;
        private readonly List<Table> tables = new List<Table>();

        public LibraryStore(string storageFolder)
        {
            Directory.CreateDirectory(storageFolder);
            var builder = new SQLiteConnectionStringBuilder { DataSource = Path.Combine(storageFolder, FileName) };
            connection = new SQLiteConnection(builder.ConnectionString);
            connection.Open();
            using (var command = new SQLiteCommand(createTablesSql, connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Reads the table of that name into the rows, each read row handed to onLoad. Tables are
        /// saved in the order they were attached; beforeSave runs before the rows of its table are
        /// written (to take the keys of parent rows saved just before).
        /// </summary>
        public void Attach<T>(string name, List<T> rows, Action<T> onLoad, Action beforeSave) where T : class
        {
            var table = new Table(connection, name, typeof(T), rows, row => onLoad?.Invoke((T)row), beforeSave);
            tables.Add(table);
            table.Load();
        }

        public StoredChanges Save()
        {
            var changes = new StoredChanges();
            using (var transaction = connection.BeginTransaction())
            {
                foreach (var table in tables)
                    table.Save(changes);
                transaction.Commit();
            }
            return changes;
        }

        /// <summary>
        /// Reads the table of those rows again: stored values replace those in memory, stored rows
        /// not in memory are added, rows no longer stored are removed; unsaved new rows stay.
        /// </summary>
        public void Reload(Type rowType)
        {
            foreach (var table in tables.Where(item => item.RowType == rowType))
                table.Load();
        }

        private sealed class StoredRow
        {
            public StoredRow(long rowId, object[] values)
            {
                RowId = rowId;
                Values = values;
            }

            public long RowId { get; private set; }

            public object[] Values { get; private set; }
        }

        private sealed class Table
        {
            private readonly SQLiteConnection connection;
            private readonly string name;
            private readonly IList rows;
            private readonly Action<object> onLoad;
            private readonly Action beforeSave;
            private readonly PropertyInfo[] columns;
            private readonly int key = -1;
            private readonly Dictionary<object, StoredRow> stored = new Dictionary<object, StoredRow>();

            public Table(SQLiteConnection connection, string name, Type rowType, IList rows, Action<object> onLoad, Action beforeSave)
            {
                this.connection = connection;
                this.name = name;
                this.rows = rows;
                this.onLoad = onLoad;
                this.beforeSave = beforeSave;
                RowType = rowType;
                var names = new List<string>();
                using (var command = new SQLiteCommand("PRAGMA table_info(\"" + name + "\")", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        if (Convert.ToInt32(reader["pk"], CultureInfo.InvariantCulture) != 0)
                            key = names.Count;
                        names.Add((string)reader["name"]);
                    }
                }
                columns = names.Select(column => rowType.GetProperty(column, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)).ToArray();
            }

            public Type RowType { get; private set; }

            private string ColumnList
            {
                get { return string.Join(", ", columns.Select(column => "\"" + column.Name + "\"")); }
            }

            public void Load()
            {
                var known = stored.ToDictionary(item => item.Value.RowId, item => item.Key);
                var read = new HashSet<object>();
                using (var command = new SQLiteCommand("SELECT rowid, " + ColumnList + " FROM \"" + name + "\"", connection))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        long rowId = reader.GetInt64(0);
                        object row;
                        if (!known.TryGetValue(rowId, out row))
                        {
                            row = Activator.CreateInstance(RowType, true);
                            rows.Add(row);
                        }
                        var values = new object[columns.Length];
                        for (int i = 0; i < columns.Length; i++)
                        {
                            values[i] = FromStore(reader.GetValue(i + 1), columns[i].PropertyType);
                            columns[i].SetValue(row, values[i]);
                        }
                        stored[row] = new StoredRow(rowId, values);
                        read.Add(row);
                        onLoad(row);
                    }
                }
                foreach (var gone in known.Values.Where(row => !read.Contains(row)))
                {
                    stored.Remove(gone);
                    rows.Remove(gone);
                }
            }

            public void Save(StoredChanges changes)
            {
                beforeSave?.Invoke();
                var present = new HashSet<object>();
                foreach (object row in rows)
                {
                    present.Add(row);
                    var values = columns.Select(column => column.GetValue(row)).ToArray();
                    StoredRow old;
                    if (!stored.TryGetValue(row, out old))
                    {
                        stored[row] = new StoredRow(Insert(row, values), values);
                        changes.Added.Add(row);
                        continue;
                    }
                    var changed = Enumerable.Range(0, columns.Length).Where(i => !Equals(values[i], old.Values[i])).ToArray();
                    if (changed.Length == 0)
                        continue;
                    Execute("UPDATE \"" + name + "\" SET " + string.Join(", ", changed.Select(i => "\"" + columns[i].Name + "\" = @p" + i)) + " WHERE rowid = @rowid",
                        old.RowId, changed.ToDictionary(i => i, i => values[i]));
                    stored[row] = new StoredRow(old.RowId, values);
                    changes.Modified.Add(new KeyValuePair<object, string[]>(row, changed.Select(i => columns[i].Name).ToArray()));
                }
                foreach (var gone in stored.Keys.Where(row => !present.Contains(row)).ToList())
                {
                    Execute("DELETE FROM \"" + name + "\" WHERE rowid = @rowid", stored[gone].RowId, new Dictionary<int, object>());
                    stored.Remove(gone);
                    changes.Deleted.Add(gone);
                }
            }

            /// <summary>
            /// Stores a new row; a key of 0 is left to the table, which gives the row its next key.
            /// </summary>
            private long Insert(object row, object[] values)
            {
                var parameters = Enumerable.Range(0, columns.Length).ToDictionary(i => i, i => i == key && Convert.ToInt64(values[i], CultureInfo.InvariantCulture) == 0 ? null : values[i]);
                Execute("INSERT INTO \"" + name + "\" (" + ColumnList + ") VALUES (" + string.Join(", ", parameters.Keys.Select(i => "@p" + i)) + ")", null, parameters);
                long rowId = connection.LastInsertRowId;
                if (key >= 0 && parameters[key] == null)
                {
                    columns[key].SetValue(row, Convert.ChangeType(rowId, columns[key].PropertyType, CultureInfo.InvariantCulture));
                    values[key] = columns[key].GetValue(row);
                }
                return rowId;
            }

            private void Execute(string sql, long? rowId, IDictionary<int, object> parameters)
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    if (rowId.HasValue)
                        command.Parameters.AddWithValue("@rowid", rowId.Value);
                    foreach (var parameter in parameters)
                        command.Parameters.AddWithValue("@p" + parameter.Key, ToStore(parameter.Value));
                    command.ExecuteNonQuery();
                }
            }

            /// <summary>
            /// Times are stored with their kind (DateTime.ToBinary), enumerations as numbers.
            /// </summary>
            private static object ToStore(object value)
            {
                if (value == null)
                    return DBNull.Value;
                if (value is DateTime)
                    return ((DateTime)value).ToBinary();
                if (value is Enum)
                    return Convert.ToInt64(value, CultureInfo.InvariantCulture);
                return value;
            }

            private static object FromStore(object value, Type type)
            {
                var valueType = Nullable.GetUnderlyingType(type) ?? type;
                if (value is DBNull)
                    return type == valueType && type.IsValueType ? Activator.CreateInstance(type) : null;
                if (valueType == typeof(DateTime))
                    return DateTime.FromBinary(Convert.ToInt64(value, CultureInfo.InvariantCulture));
                if (valueType.IsEnum)
                    return Enum.ToObject(valueType, Convert.ToInt64(value, CultureInfo.InvariantCulture));
                return Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
            }
        }
    }
}
