/*
 * Stores string key/value pairs for the game behind one singleton, with optional XXTEA encryption.
 * DatabaseManager owns a DatabaseAccess, which forwards each call to a PlayerPrefs-backed or
 * SQLite-backed IDatabaseAccess chosen at construction; the manager's Awake picks PlayerPrefs.
 * Callers should pass their keys to DatabaseManager.registerKey before clearing, dropping or
 * exporting, because the PlayerPrefs backend walks that key list; registerKey also opens the
 * store. Writes to PlayerPrefs raise a dirty flag that the manager's Update flushes on the next
 * frame, and losing application focus forces a save. SqliteHelper wraps one connection and one
 * reused command for the SQLite backend.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using GameLib;
using Mono.Data.Sqlite;
using UnityEngine;

public class DatabaseAccess : IDatabaseAccess {
    IDatabaseAccess _db;
    /// <summary>
    /// Only PlayerPrefs and Sqlite are matched; any other DBType leaves _db null, so every
    /// forwarded call then throws NullReferenceException.
    /// </summary>
    public DatabaseAccess (DBType type) {
        if (type == DBType.PlayerPrefs) {
            _db = new PlayerPrefAccess ();
        } else if (type == DBType.Sqlite) {
            // Constructing SqliteAccess opens the database file at once, so this branch throws if
            // the connection cannot be made.
            _db = new SqliteAccess ();
        }
    }

    public void registerKey (string[] keys) {
        _db.registerKey (keys);
    }

    public void openDB () {
        _db.openDB ();
    }

    public void closeDB () {
        _db.closeDB ();
    }

    public void dropDB () {
        _db.dropDB ();
    }

    public void clearDB () {
        _db.clearDB ();
    }

    public string getValue (string key) {
        return _db.getValue (key);
    }

    public void setValue (string key, string value) {
        _db.setValue (key, value);
    }

    public void removeValue (string key) {
        _db.removeValue (key);
    }

    public void saveDB () {
        _db.saveDB ();
    }

    public Dictionary<string, object> exportDB () {
        return _db.exportDB ();
    }

    public void update (float dt) {
        _db.update (dt);
    }
}

/// <summary>
/// Singleton front end that adds optional encryption on top of DatabaseAccess; _secret holds the
/// derived key used when a caller passes an empty secret.
/// </summary>
sealed class DatabaseManager : Singleton<DatabaseManager> {
    string _secret;
    DatabaseAccess _db;

    protected override void Awake () {
        base.Awake ();
        // Duplicate singleton instances stop here and never get a backend, so only the surviving
        // Instance stores data.
        if (this != Instance) {
            return;
        }
        _db = new DatabaseAccess (DBType.PlayerPrefs);
    }

    protected override void OnDestroy () {
        // Duplicate instances that returned early from Awake have a null _db and close nothing.
        base.OnDestroy ();
        _db?.closeDB ();
    }

    void Update () {
        // The null-conditional covers duplicates with no backend; on the live instance this lets
        // PlayerPrefAccess flush pending writes once per frame.
        _db?.update (Time.deltaTime);
    }

    /// <summary>
    /// Registers the module's keys and opens the store in one step; PlayerPrefAccess needs the key
    /// list before clearDB, dropDB or exportDB, which iterate it.
    /// </summary>
    public void registerKey (string[] moduleKeys) {
        _db.registerKey (moduleKeys);
        _db.openDB ();
    }

    public void setSecretSourceKey (string key) {
        // _secret stays null until this runs, so calls that pass an empty secret depend on it
        // having been made first.
        _secret = genSecret (key);
    }

    public void dropDB () {
        _db.dropDB ();
    }

    public void clearDB () {
        _db.clearDB ();
    }

    /// <summary>
    /// The secret argument picks the mode: null returns the stored text as is, a non-empty string
    /// decrypts with that string, and an empty string decrypts with the key from
    /// setSecretSourceKey. Missing or empty stored values return null before any decryption, so
    /// getValue("score", "") on an absent key yields null.
    /// </summary>
    public string getValue (string key, string secret = null) {
        var value = _db.getValue (key);
        if (string.IsNullOrEmpty (value)) {
            return null;
        }

        if (secret == null) {
            return value;
        } else if (!string.IsNullOrEmpty (secret)) {
            return XXTEA.Decrypt (value, secret);
        }

        return XXTEA.Decrypt (value, _secret);
    }

    /// <summary>
    /// Mirrors getValue: null stores plain text, a non-empty secret encrypts with it, and an empty
    /// one encrypts with _secret, so getValue must be given the same kind of secret argument for
    /// that key.
    /// </summary>
    public void setValue (string key, string value, string secret = null) {
        string chiperText = string.Empty;

        if (secret == null) {
            chiperText = value;
        } else if (!string.IsNullOrEmpty (secret)) {
            chiperText = XXTEA.Encrypt (value, secret);
        } else {
            chiperText = XXTEA.Encrypt (value, _secret);
        }

        _db.setValue (key, chiperText);
    }

    /// <summary>
    /// Builds the MD5 input by interleaving key characters with slices of XdMdm: two leading
    /// characters, then four after each key character, and only two after the last. For key "abc"
    /// the input is XdMdm[0..2] + a + XdMdm[2..6] + b + XdMdm[6..10] + c + XdMdm[10..12]. An empty
    /// key leaves only the two-character prefix, and a key long enough that index*4+2 runs past
    /// XdMdm's end makes Substring throw.
    /// </summary>
    public string genSecret (string key) {
        var builder = new StringBuilder ();
        builder.Append (XdMdm.Substring (0, 2));

        for (int index = 0; index < key.Length; index++) {
            builder.Append (key.Substring (index, 1));
            if (index == key.Length - 1) {
                builder.Append (XdMdm.Substring (index * 4 + 2, 2));
                break;
            }
            builder.Append (XdMdm.Substring (index * 4 + 2, 4));
        }

        return StringConvert.MD5 (builder.ToString ());
    }

    public void OnApplicationFocus (bool focusStatus) {
        Debug.Log (string.Format ("DatabaseManager OnApplicationFocus:focusStatus.{0}", focusStatus));
        // Saving on focus loss writes pending PlayerPrefs data even if the app is suspended before
        // the next Update.
        if (focusStatus == false) {
            _db.saveDB ();
        }
    }

    /// <summary>
    /// Supplies the fixed characters that genSecret mixes into the key; changing it changes the
    /// secret derived from every source key.
    /// </summary>
    public string XdMdm = "NQ0BxeS1JRmaXzY7uT25uDfXQ0GbaL2dm9AbHcXYjwrY7p0un1x0hRk1FkntZuQgPt4yxVyyjnjYCyCB6zAFOeS4Icp6R9944UoMkePaWbEiTcsZVaykcBm3eQz3JUsOyjoyl3w48lusp33BwrbEe3M8BXYgvVte";
}


// IDatabaseAccess
public class PlayerPrefAccess : IDatabaseAccess {
    /// <summary>
    /// Set by registerKey; clearDB and exportDB walk this list, so they throw
    /// NullReferenceException before it is set, and stored keys outside it are not touched.
    /// </summary>
    public string[] keys { get; private set; }

    /// <summary>
    /// Dirty flag raised by every write or delete and cleared by update after PlayerPrefs.Save, so
    /// several writes in one frame lead to one save.
    /// </summary>
    public bool saveByUpdate { get; private set; }

    public Dictionary<string, object> dataCache { get; private set; }

    public PlayerPrefAccess () {
        dataCache = new Dictionary<string, object> ();
    }

    public void registerKey (string[] keys) {
        this.keys = keys;
    }

    /// <summary>
    /// PlayerPrefs needs no connection, so opening and closing do nothing.
    /// </summary>
    public void openDB () {

    }

    public void closeDB () {

    }

    /// <summary>
    /// PlayerPrefs has no table to drop, so dropping means deleting each registered key.
    /// </summary>
    public void dropDB () {
        clearDB ();
    }

    public void clearDB () {
        foreach (var key in keys) {
            removeValue (key);
        }
    }

    public string getValue (string key) {
        // HasKey separates an absent key, returned as null, from a stored empty string.
        if (!PlayerPrefs.HasKey (key)) {
            return null;
        }

        return PlayerPrefs.GetString (key);
    }

    public void setValue (string key, string value) {
        PlayerPrefs.SetString (key, value);
        saveByUpdate = true;
    }

    public void removeValue (string key) {
        PlayerPrefs.DeleteKey (key);
        saveByUpdate = true;
    }

    public void saveDB () {
        PlayerPrefs.Save ();
    }

    /// <summary>
    /// Refills and returns the same cached dictionary on each call, so a caller holding the
    /// previous result sees it change; registered keys absent from PlayerPrefs map to null.
    /// </summary>
    public Dictionary<string, object> exportDB () {
        dataCache.Clear ();

        foreach (var key in keys) {
            dataCache[key] = getValue (key);
        }

        return dataCache;
    }

    /// <summary>
    /// Runs each frame through DatabaseManager.Update and saves at most once per frame, only after
    /// a change.
    /// </summary>
    public void update (float dt) {
        if (saveByUpdate) {
            saveDB ();
            saveByUpdate = false;
        }
    }

}

/// <summary>
/// SQLite backend that stores each pair as a row of one two-column table in game.db under the
/// persistent data path.
/// </summary>
public class SqliteAccess : IDatabaseAccess {
    public string[] keys { get; private set; }

    public bool saveByUpdate { get; private set; }

    public Dictionary<string, object> dataCache { get; private set; }

    public SqliteHelper db { get; private set; }

    public string dbName { get; private set; }

    public string tableName { get; private set; }

    public SqliteAccess () {
        dbName = "game.db";
        tableName = "game";
        dataCache = new Dictionary<string, object> ();
        // The connection is opened in the constructor; if opening fails, a warning is logged and
        // the error is thrown on.
        db = SqliteHelper.DbInDefaultPath (dbName);
    }

    public void registerKey (string[] keys) {
        this.keys = keys;
    }

    /// <summary>
    /// CREATE TABLE IF NOT EXISTS leaves an existing table and its rows unchanged; the columns have
    /// no declared types, and the primary key on key allows one row per key.
    /// </summary>
    public void openDB () {
        // A connection closed by closeDB is opened again first.
        if (!db.isOpen) {
            db.Open (SqliteHelper.DefaultPathForDb (dbName));
        }
        var sqlQuery = string.Format ("CREATE TABLE IF NOT EXISTS {0} (key PRIMARY KEY, value)", tableName);

        using (var reader = db.ExecuteQuery (sqlQuery)) {
            reader.Dispose ();
        }
    }

    public void closeDB () {
        db.Close ();
    }

    /// <summary>
    /// Drops the table and recreates it empty, whereas clearDB below deletes the rows but keeps the
    /// table.
    /// </summary>
    public void dropDB () {
        if (!db.isOpen) {
            openDB ();
        }

        var sqlQuery = string.Format ("DROP TABLE {0}", tableName);
        using (var reader = db.ExecuteQuery (sqlQuery)) {
            reader.Dispose ();
        }

        sqlQuery = string.Format ("CREATE TABLE IF NOT EXISTS {0} (key PRIMARY KEY, value)", tableName);
        using (var reader = db.ExecuteQuery (sqlQuery)) {
            reader.Dispose ();
        }
    }

    public void clearDB () {
        if (!db.isOpen) {
            openDB ();
        }

        var sqlQuery = string.Format ("DELETE FROM {0}", tableName);
        using (var reader = db.ExecuteQuery (sqlQuery)) {
            reader.Dispose ();
        }
    }

    public string getValue (string key) {
        if (!db.isOpen) {
            openDB ();
        }

        string value = null;
        using (var reader = db.SelectWhere (tableName, new string[] { "value" }, new string[] { "key" }, new string[] { "=" }, new string[] { key })) {
            while (reader.Read ()) {
                value = reader.GetString (reader.GetOrdinal ("value"));
            }
            reader.Dispose ();
        }

        return value;
    }

    public void setValue (string key, string value) {
        if (!db.isOpen) {
            openDB ();
        }

        // REPLACE INTO removes any row with the same primary key before inserting, so this acts as
        // insert-or-update; a null key or value is stored as an empty string.
        var sqlQuery = string.Format ("REPLACE INTO {0} VALUES (@key, @value)", tableName);
        using (var reader = db.ExecuteQuery (sqlQuery, new SqliteParameter ("@key", key ?? string.Empty), new SqliteParameter ("@value", value ?? string.Empty))) {
            reader.Dispose ();
        }
    }

    public void removeValue (string key) {
        var sqlQuery = string.Format ("DELETE FROM {0} WHERE key = @key", tableName);
        using (var reader = db.ExecuteQuery (sqlQuery, new SqliteParameter ("@key", key ?? string.Empty))) {
            reader.Dispose ();
        }
    }

    /// <summary>
    /// SQLite commits each statement as it runs when no explicit transaction is open, so there is
    /// no separate save step.
    /// </summary>
    public void saveDB () {

    }

    /// <summary>
    /// Reads every row, registered or not, into the cache dictionary, which is cleared first and
    /// then returned itself.
    /// </summary>
    public Dictionary<string, object> exportDB () {
        dataCache.Clear ();

        using (var reader = db.ReadFullTable (tableName)) {
            while (reader.Read ()) {
                var key = reader.GetString (reader.GetOrdinal ("key"));
                var value = reader.GetString (reader.GetOrdinal ("value"));
                dataCache[key] = value;
            }
            reader.Dispose ();
        }

        return dataCache;
    }

    public void update (float dt) {
        if (saveByUpdate) {
            saveDB ();
            saveByUpdate = false;
        }
    }
}

/// <summary>
/// Thin wrapper over one SqliteConnection and one SqliteCommand that every query reuses; each
/// ExecuteQuery overwrites the command's text and parameters, so callers dispose each returned
/// reader before the next query, as SqliteAccess does.
/// </summary>
public class SqliteHelper {
    public bool isOpen { get; private set; }

    public SqliteConnection connection { get; private set; }

    public SqliteCommand command { get; private set; }

    /// <summary>
    /// Opens the connection immediately, so a failure propagates out of the constructor.
    /// </summary>
    public SqliteHelper (string dbPath) {
        Open (dbPath);
    }

    public static SqliteHelper DbInDefaultPath (string dbName) {
        return new SqliteHelper (DefaultPathForDb (dbName));
    }

    /// <summary>
    /// The finalizer closes the connection if the owner never called Close.
    /// </summary>
    ~SqliteHelper () {
        Close ();
    }

    public void Open (string dbPath) {
        try {
            connection = new SqliteConnection ("Data Source=" + dbPath);
            connection.Open ();
            // isOpen becomes true only after connection.Open succeeds; on failure the exception is
            // logged and rethrown.
            isOpen = true;

            command = connection.CreateCommand ();
            Debug.Log ("SqliteHelper: Connected to database " + dbPath);
        } catch (SqliteException e) {
            Debug.LogWarning ("SqliteHelper: " + e.ToString ());
            throw;
        }
    }

    public static string DefaultPathForDb (string dbName) {
        // Databases live in a .data/db folder under Application.persistentDataPath, created on
        // first use, so game.db becomes persistentDataPath/.data/db/game.db.
        var dbDir = Application.persistentDataPath + "/.data/db";
        if (!Directory.Exists (dbDir)) {
            Directory.CreateDirectory (dbDir);
        }
        return dbDir + "/" + dbName;
    }

    /// <summary>
    /// Disposes the command before closing the connection and nulls both, so queries fail until
    /// Open runs again; the null checks let Close run twice.
    /// </summary>
    public void Close () {
        if (command != null) {
            command.Dispose ();
        }
        command = null;

        if (connection != null) {
            connection.Close ();
            connection.Dispose ();
        }
        connection = null;

        isOpen = false;
    }

    public SqliteDataReader ExecuteQuery (string sqlQuery) {
        command.CommandText = sqlQuery;
        // Clearing drops parameters left from an earlier parameterized call so they cannot bind to
        // this query.
        command.Parameters.Clear ();
        return command.ExecuteReader ();
    }

    public SqliteDataReader ExecuteQuery (string sqlQuery, params SqliteParameter[] parameters) {
        command.CommandText = sqlQuery;
        command.Parameters.Clear ();
        foreach (var parameter in parameters) {
            command.Parameters.Add (parameter);
        }
        return command.ExecuteReader ();
    }

    public SqliteDataReader ReadFullTable (string tableName) {
        string query = "SELECT * FROM " + tableName;
        return ExecuteQuery (query);
    }

    public SqliteDataReader InsertInto (string tableName, string[] values) {
        // Values are concatenated into the SQL text as given, so each must already be a SQL
        // literal: {"'a'", "1"} gives INSERT INTO t VALUES ('a', 1). An empty array throws
        // IndexOutOfRangeException.
        string query = "INSERT INTO " + tableName + " VALUES (" + values[0];
        for (int i = 1; i < values.Length; i++) {
            query += ", " + values[i];
        }
        query += ")";
        return ExecuteQuery (query);
    }

    public SqliteDataReader UpdateInto (string tableName, string[] cols, string[] colsvalues, string selectkey, string selectvalue) {
        // The loop runs over colsvalues, so cols needs at least as many entries; selectvalue is
        // also inserted as literal SQL text.
        string query = "UPDATE " + tableName + " SET " + cols[0] + " = " + colsvalues[0];
        for (int i = 1; i < colsvalues.Length; i++) {
            query += ", " + cols[i] + " =" + colsvalues[i];
        }
        query += " WHERE " + selectkey + " = " + selectvalue + " ";
        return ExecuteQuery (query);
    }

    public SqliteDataReader Delete (string tableName, string[] cols, string[] colsvalues) {
        // Conditions are joined with or, so a row matching any one column/value pair is deleted.
        string query = "DELETE FROM " + tableName + " WHERE " + cols[0] + " = " + colsvalues[0];
        for (int i = 1; i < colsvalues.Length; i++) {
            query += " or " + cols[i] + " = " + colsvalues[i];
        }
        return ExecuteQuery (query);
    }

    public SqliteDataReader InsertIntoSpecific (string tableName, string[] cols, string[] values) {
        if (cols.Length != values.Length) {
            throw new SqliteException ("columns.Length != values.Length");
        }
        string query = "INSERT INTO " + tableName + "(" + cols[0];
        for (int i = 1; i < cols.Length; i++) {
            query += ", " + cols[i];
        }
        query += ") VALUES (" + values[0];
        for (int i = 1; i < values.Length; i++) {
            query += ", " + values[i];
        }
        query += ")";
        return ExecuteQuery (query);
    }

    public SqliteDataReader DeleteContents (string tableName) {
        string query = "DELETE FROM " + tableName;
        return ExecuteQuery (query);
    }

    public SqliteDataReader CreateTable (string name, string[] col, string[] colType) {
        if (col.Length != colType.Length) {
            throw new SqliteException ("columns.Length != colType.Length");
        }
        string query = "CREATE TABLE " + name + " (" + col[0] + " " + colType[0];
        for (int i = 1; i < col.Length; i++) {
            query += ", " + col[i] + " " + colType[i];
        }
        query += ")";
        return ExecuteQuery (query);
    }

    public SqliteDataReader SelectWhere (string tableName, string[] items, string[] col, string[] operation, string[] values) {
        if (col.Length != operation.Length || operation.Length != values.Length) {
            throw new SqliteException ("col.Length != operation.Length != values.Length");
        }
        var parameters = new SqliteParameter[values.Length];
        string query = "SELECT " + items[0];
        for (int i = 1; i < items.Length; i++) {
            query += ", " + items[i];
        }
        query += " FROM " + tableName + " WHERE " + col[0] + operation[0] + "@value0 ";
        parameters[0] = new SqliteParameter ("@value0", values[0] ?? string.Empty);
        for (int i = 1; i < col.Length; i++) {
            query += " AND " + col[i] + operation[i] + "@value" + i + " ";
            parameters[i] = new SqliteParameter ("@value" + i, values[i] ?? string.Empty);
        }
        return ExecuteQuery (query, parameters);
    }
}
