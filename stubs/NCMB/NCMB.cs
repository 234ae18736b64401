// Stand-in for the NCMB (NIFCLOUD mobile backend) data store, a server that can't be had here:
// one local JSON file holds every class's rows; its path is a setting shared by every player run on
// this machine. Saves give new rows an objectId and createDate and stamp updateDate; queries filter
// the stored rows for real. Callbacks run before the call returns.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json.Nodes;

namespace NCMB
{
    public delegate void NCMBCallback(NCMBException error);

    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

    public class NCMBException : Exception
    {
        public NCMBException(string errorCode, string message) : base(message) { ErrorCode = errorCode; }

        public string ErrorCode { get; }

        public override string ToString() => ErrorCode + " " + Message;
    }

    internal static class Store
    {
        internal static string path = "ncmb-store.json";

        internal static JsonObject Read()
            => File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)).AsObject() : new JsonObject();

        internal static void Write(JsonObject store) => File.WriteAllText(path, store.ToJsonString());

        internal static JsonArray Rows(JsonObject store, string className)
        {
            if (!(store[className] is JsonArray rows)) store[className] = rows = new JsonArray();
            return rows;
        }

        internal static JsonObject Find(JsonArray rows, string objectId)
        {
            foreach (JsonNode row in rows)
                if ((string)row["objectId"] == objectId) return row.AsObject();
            return null;
        }

        internal static string Now() => DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);

        internal static object Value(JsonNode node)
        {
            if (node is JsonValue v)
            {
                if (v.TryGetValue(out string s)) return s;
                if (v.TryGetValue(out bool b)) return b;
                if (v.TryGetValue(out double d)) return d;
            }
            if (node is JsonArray a)
            {
                List<string> ids = new List<string>();
                foreach (JsonNode n in a) ids.Add((string)n);
                return ids;
            }
            return null;
        }

        internal static JsonNode Node(object value)
        {
            switch (value)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                // A date is kept as plain text and comes back from Fill as a string. The real SDK
                // stores a date as a typed value and gives back a DateTime.
                case DateTime d: return JsonValue.Create(d.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture));
                case List<string> ids:
                    JsonArray a = new JsonArray();
                    foreach (string id in ids) a.Add(JsonValue.Create(id));
                    return a;
                default: return JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
        }
    }

    public class NCMBObject
    {
        internal readonly string className;
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public NCMBObject(string className) { this.className = className; }

        public object this[string key]
        {
            get => fields.TryGetValue(key, out object v) ? v : null;
            set => fields[key] = value;
        }

        public string ObjectId { get; set; }

        public static NCMBObject CreateWithoutData(string className, string objectId)
            => new NCMBObject(className) { ObjectId = objectId };

        public NCMBRelation<T> GetRelation<T>(string key) where T : NCMBObject => new NCMBRelation<T>(this, key);

        /// <summary>A new object gets a fresh objectId and createDate; every save stamps updateDate.</summary>
        public void SaveAsync(NCMBCallback callback)
        {
            JsonObject store = Store.Read();
            JsonArray rows = Store.Rows(store, className);
            JsonObject row = ObjectId == null ? null : Store.Find(rows, ObjectId);
            if (row == null)
            {
                if (ObjectId == null) ObjectId = Guid.NewGuid().ToString("N").Substring(0, 16);
                row = new JsonObject { ["objectId"] = ObjectId, ["createDate"] = Store.Now() };
                rows.Add(row);
            }
            foreach (KeyValuePair<string, object> field in fields)
                if (field.Key != "objectId" && field.Key != "createDate" && field.Key != "updateDate") row[field.Key] = Store.Node(field.Value);
            row["updateDate"] = Store.Now();
            Store.Write(store);
            Fill(row);
            callback?.Invoke(null);
        }

        public void FetchAsync(NCMBCallback callback)
        {
            JsonObject row = ObjectId == null ? null : Store.Find(Store.Rows(Store.Read(), className), ObjectId);
            if (row == null)
            {
                callback?.Invoke(new NCMBException("E404001", "No data available: " + className + " " + ObjectId));
                return;
            }
            Fill(row);
            callback?.Invoke(null);
        }

        public void DeleteAsync(NCMBCallback callback)
        {
            JsonObject store = Store.Read();
            JsonArray rows = Store.Rows(store, className);
            JsonObject row = ObjectId == null ? null : Store.Find(rows, ObjectId);
            if (row == null)
            {
                callback?.Invoke(new NCMBException("E404001", "No data available: " + className + " " + ObjectId));
                return;
            }
            rows.Remove(row);
            Store.Write(store);
            callback?.Invoke(null);
        }

        internal void Fill(JsonObject row)
        {
            foreach (KeyValuePair<string, JsonNode> field in row) fields[field.Key] = Store.Value(field.Value);
        }
    }

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        readonly List<Func<JsonObject, bool>> conditions = new List<Func<JsonObject, bool>>();

        public NCMBQuery(string theClassName) { className = theClassName; }

        internal NCMBQuery<T> Where(Func<JsonObject, bool> condition)
        {
            conditions.Add(condition);
            return this;
        }

        public NCMBQuery<T> WhereEqualTo(string key, object value) => Where(row => row.ContainsKey(key) && Compare(row[key], value) == 0);

        /// <summary>A row without the key counts as not equal.</summary>
        public NCMBQuery<T> WhereNotEqualTo(string key, object value) => Where(row => !row.ContainsKey(key) || Compare(row[key], value) != 0);

        public NCMBQuery<T> WhereLessThanOrEqualTo(string key, object value) => Where(row => row.ContainsKey(key) && Compare(row[key], value) <= 0);

        /// <summary>Dates compare as dates, numbers as numbers, the rest by their text; a mismatch of kinds is unequal.</summary>
        static int? Compare(JsonNode node, object value)
        {
            object stored = Store.Value(node);
            if (value is DateTime date)
                return stored is string s && DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out DateTime d)
                    ? d.CompareTo(date.ToUniversalTime()) : (int?)null;
            if (value is bool b) return stored is bool sb ? sb.CompareTo(b) : (int?)null;
            if (value is string text) return stored is string st ? string.CompareOrdinal(st, text) : (int?)null;
            if (value == null) return stored == null ? 0 : (int?)null;
            return stored is double n ? n.CompareTo(Convert.ToDouble(value, CultureInfo.InvariantCulture)) : (int?)null;
        }

        /// <summary>
        /// Returns every matching row. The real service returns at most 100 rows per query unless a
        /// limit is set.
        /// </summary>
        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            List<T> found = new List<T>();
            foreach (JsonNode node in Store.Rows(Store.Read(), className))
            {
                JsonObject row = node.AsObject();
                if (!conditions.TrueForAll(c => c(row))) continue;
                T obj = (T)new NCMBObject(className) { ObjectId = (string)row["objectId"] };
                obj.Fill(row);
                found.Add(obj);
            }
            callback(found, null);
        }
    }

    /// <summary>The related objects' ids, kept under the key of the owning object when it is saved.</summary>
    public class NCMBRelation<T> where T : NCMBObject
    {
        readonly NCMBObject owner;
        readonly string key;

        internal NCMBRelation(NCMBObject owner, string key)
        {
            this.owner = owner;
            this.key = key;
        }

        List<string> Ids
        {
            get
            {
                if (!(owner[key] is List<string> ids)) owner[key] = ids = new List<string>();
                return ids;
            }
        }

        public void Add(T obj)
        {
            if (!Ids.Contains(obj.ObjectId)) Ids.Add(obj.ObjectId);
            owner[key + "Class"] = obj.className;
        }

        public void Remove(T obj) => Ids.Remove(obj.ObjectId);

        public NCMBQuery<T> GetQuery()
        {
            List<string> ids = Ids;
            return new NCMBQuery<T>(owner[key + "Class"] as string ?? key).Where(row => ids.Contains((string)row["objectId"]));
        }
    }
}
