// Replaces the framework's data layer (Dot.StreamObject) for this program: entities mapped by
// attribute onto PostgreSQL tables, read and written through Npgsql with parameters.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Npgsql;

namespace Dot.StreamObject
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMapping : Attribute
    {
        public String TableName { get; set; } = "";
        public String ColumnName { get; set; } = "";
        /// <summary>The column's name in a query: TABLE.COLUMN.</summary>
        public String Name
        {
            get { return TableName == "" ? ColumnName : TableName + "." + ColumnName; }
        }
    }

    public class EntityObject
    {
        /// <summary>True once the row was read from the database.</summary>
        public bool Verified { get; internal set; }
    }

    /// <summary>A statement and the values of its parameters @p0, @p1, ...</summary>
    public class SQLText
    {
        public String Text;
        public List<object> Values = new List<object>();

        public SQLText(String text, params object[] values)
        {
            Text = text;
            Values.AddRange(values);
        }

        public static implicit operator SQLText(String text)
        {
            return new SQLText(text);
        }

        /// <summary>Quotes a column or table name, "TABLE.COLUMN" or "COLUMN".</summary>
        internal static String Name(String name)
        {
            return String.Join(".", name.Split('.').Select(p => "\"" + p.Trim().ToLowerInvariant().Replace("\"", "\"\"") + "\""));
        }

        internal String Add(object value)
        {
            Values.Add(value);
            return "@p" + (Values.Count - 1);
        }
    }

    public class Condition
    {
        private List<Tuple<String, String, object>> _Terms = new List<Tuple<String, String, object>>();
        private List<Condition> _Children = new List<Condition>();

        public void Equals(String column, object value) { Add(column, "=", value); }
        public void GreaterThan(String column, object value) { Add(column, ">", value); }
        public void LessThan(String column, object value) { Add(column, "<", value); }
        /// <summary>The column contains the text, case-insensitive.</summary>
        public void Expression(String column, String text) { Add(column, "LIKE", text); }

        /// <summary>A child; the children of one condition are joined with OR.</summary>
        public Condition NewCondition()
        {
            Condition child = new Condition();
            _Children.Add(child);
            return child;
        }

        private void Add(String column, String op, object value)
        {
            if (!String.IsNullOrEmpty(column)) { _Terms.Add(Tuple.Create(column, op, value)); }
        }

        internal String Where(SQLText sql)
        {
            List<String> parts = new List<String>();
            foreach (Tuple<String, String, object> t in _Terms)
            {
                String column = SQLText.Name(t.Item1);
                parts.Add(t.Item2 == "LIKE"
                    ? "strpos(lower(" + column + "::text), lower(" + sql.Add(t.Item3 ?? "") + ")) > 0"
                    : column + " " + t.Item2 + " " + sql.Add(t.Item3));
            }
            List<String> ors = _Children.Select(c => c.Where(sql)).Where(s => s != "").ToList();
            if (ors.Count > 0) { parts.Add("(" + String.Join(" OR ", ors.Select(s => "(" + s + ")")) + ")"); }
            return String.Join(" AND ", parts);
        }
    }

    public class CriteriaRetrieve
    {
        internal Type EntityType;
        private Condition _Condition = new Condition();
        private List<String> _OrderBy = new List<String>();

        /// <summary>Rows read, 0 = all.</summary>
        public int Top = 0;

        public CriteriaRetrieve(Type entityType)
        {
            EntityType = entityType;
        }

        /// <summary>The root condition.</summary>
        public Condition NewCondition()
        {
            return _Condition;
        }

        public void OrderBy(String column, bool ascending)
        {
            _OrderBy.Add(SQLText.Name(column) + (ascending ? " ASC" : " DESC"));
        }

        internal SQLText Select(int top)
        {
            EntityMap map = EntityMap.Of(EntityType);
            SQLText sql = new SQLText("");
            String where = _Condition.Where(sql);
            sql.Text = map.Select
                + (where != "" ? " WHERE " + where : "")
                + (_OrderBy.Count > 0 ? " ORDER BY " + String.Join(", ", _OrderBy) : "")
                + (top > 0 ? " LIMIT " + top : "");
            return sql;
        }
    }

    /// <summary>The table and columns of an entity type, from its properties' AttributeMapping.</summary>
    internal class EntityMap
    {
        private static ConcurrentDictionary<Type, EntityMap> MAPS = new ConcurrentDictionary<Type, EntityMap>();

        public String Table = "";
        public List<KeyValuePair<PropertyInfo, String>> Columns = new List<KeyValuePair<PropertyInfo, String>>();

        /// <summary>"SELECT the columns FROM the table".</summary>
        public String Select
        {
            get { return "SELECT " + String.Join(", ", Columns.Select(c => SQLText.Name(c.Value))) + " FROM " + SQLText.Name(Table); }
        }

        public static EntityMap Of(Type type)
        {
            return MAPS.GetOrAdd(type, t =>
            {
                EntityMap map = new EntityMap();
                foreach (PropertyInfo p in t.GetProperties())
                {
                    AttributeMapping a = p.GetCustomAttribute<AttributeMapping>();
                    if (a == null) { continue; }
                    map.Table = a.TableName;
                    map.Columns.Add(new KeyValuePair<PropertyInfo, String>(p, a.ColumnName));
                }
                return map;
            });
        }
    }

    public class StreamContext
    {
        private String _DbName;
        private NpgsqlConnection _Connection;
        private NpgsqlTransaction _Transaction;
        private Dictionary<String, List<String>> _Keys = new Dictionary<String, List<String>>();

        /// <summary>A writeable context begins a transaction on first use; others only read.</summary>
        public bool Writeable { get; set; }

        public StreamContext(String dbName)
        {
            _DbName = dbName;
        }

        /// <summary>
        /// Runs one statement, DateTime.MinValue bound as NULL; a context that is not writeable opens
        /// a pooled connection for it.
        /// </summary>
        internal T Run<T>(SQLText sql, Func<NpgsqlCommand, T> body)
        {
            NpgsqlConnection conn = _Connection;
            if (conn == null)
            {
                conn = new NpgsqlConnection(ConfigurationManager.AppSettings["ConnectionString"] + ";Database=" + _DbName);
                conn.Open();
                if (Writeable) { _Connection = conn; }
            }
            try
            {
                if (Writeable && _Transaction == null) { _Transaction = conn.BeginTransaction(); }
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql.Text, conn, _Transaction))
                {
                    for (int i = 0; i < sql.Values.Count; i++)
                    {
                        object value = sql.Values[i];
                        bool empty = value == null || (value is DateTime && (DateTime)value == DateTime.MinValue);
                        cmd.Parameters.AddWithValue("p" + i, empty ? DBNull.Value : value);
                    }
                    return body(cmd);
                }
            }
            finally
            {
                if (conn != _Connection) { conn.Dispose(); }
            }
        }

        /// <summary>Reads the rows of a query (top: at most that many, 0 = all); the names come upper case.</summary>
        internal List<object[]> Query(SQLText sql, int top, List<String> names)
        {
            return Run(sql, cmd =>
            {
                List<object[]> rows = new List<object[]>();
                using (NpgsqlDataReader reader = cmd.ExecuteReader())
                {
                    for (int i = 0; i < reader.FieldCount; i++) { names?.Add(reader.GetName(i).ToUpperInvariant()); }
                    while ((top <= 0 || rows.Count < top) && reader.Read())
                    {
                        object[] row = new object[reader.FieldCount];
                        reader.GetValues(row);
                        rows.Add(row);
                    }
                }
                return rows;
            });
        }

        private void Execute(SQLText sql)
        {
            if (!Writeable) { throw new InvalidOperationException("The context is not writeable."); }
            Run(sql, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>The primary key columns of a table, from the database's catalog.</summary>
        internal List<String> PrimaryKey(String table)
        {
            List<String> keys;
            if (!_Keys.TryGetValue(table, out keys))
            {
                keys = Query(new SQLText("SELECT a.attname FROM pg_index i JOIN pg_attribute a ON a.attrelid = i.indrelid AND a.attnum = ANY(i.indkey) "
                    + "WHERE i.indisprimary AND i.indrelid = to_regclass(@p0)", table.ToLowerInvariant()), 0, null)
                    .Select(r => r[0].ToString().ToUpperInvariant()).ToList();
                _Keys[table] = keys;
            }
            return keys;
        }

        public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
        {
            return Read(criteria.EntityType, criteria.Select(criteria.Top));
        }

        public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
        {
            return RetrieveEntitys(criteria).Cast<T>().ToList();
        }

        /// <summary>The first entity that the criteria find, or null.</summary>
        public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
        {
            return Read(criteria.EntityType, criteria.Select(1)).FirstOrDefault();
        }

        /// <summary>Reads the row of the entity's primary key into it; Verified tells if it was found.</summary>
        public void RetrieveEntity(EntityObject entity)
        {
            EntityMap map = EntityMap.Of(entity.GetType());
            SQLText sql = new SQLText("");
            sql.Text = map.Select
                + " WHERE " + KeyWhere(map, entity, sql);
            List<String> names = new List<String>();
            List<object[]> rows = Query(sql, 1, names);
            entity.Verified = rows.Count > 0;
            if (entity.Verified) { Fill(map, entity, rows[0], names); }
        }

        /// <summary>Inserts a new entity, or updates by primary key one that was read.</summary>
        public void SaveChanges(EntityObject entity)
        {
            EntityMap map = EntityMap.Of(entity.GetType());
            SQLText sql = new SQLText("");
            if (entity.Verified)
            {
                List<String> keys = PrimaryKey(map.Table);
                String set = String.Join(", ", map.Columns.Where(c => !keys.Contains(c.Value.ToUpperInvariant()))
                    .Select(c => SQLText.Name(c.Value) + " = " + sql.Add(c.Key.GetValue(entity))));
                sql.Text = "UPDATE " + SQLText.Name(map.Table) + " SET " + set + " WHERE " + KeyWhere(map, entity, sql);
            }
            else
            {
                sql.Text = "INSERT INTO " + SQLText.Name(map.Table) + " (" + String.Join(", ", map.Columns.Select(c => SQLText.Name(c.Value)))
                    + ") VALUES (" + String.Join(", ", map.Columns.Select(c => sql.Add(c.Key.GetValue(entity)))) + ")";
            }
            Execute(sql);
            entity.Verified = true;
        }

        /// <summary>Deletes the entity's row by primary key.</summary>
        public void DeleteEntity(EntityObject entity)
        {
            EntityMap map = EntityMap.Of(entity.GetType());
            SQLText sql = new SQLText("");
            sql.Text = "DELETE FROM " + SQLText.Name(map.Table) + " WHERE " + KeyWhere(map, entity, sql);
            Execute(sql);
        }

        public void Commit()
        {
            if (_Transaction != null) { _Transaction.Commit(); _Transaction = null; }
        }

        public void RollBack()
        {
            if (_Transaction != null) { _Transaction.Rollback(); _Transaction = null; }
        }

        /// <summary>Closes the context; what was not committed is dropped.</summary>
        public void Close()
        {
            try { RollBack(); }
            finally
            {
                if (_Connection != null) { _Connection.Dispose(); _Connection = null; }
            }
        }

        private String KeyWhere(EntityMap map, EntityObject entity, SQLText sql)
        {
            List<String> keys = PrimaryKey(map.Table);
            return String.Join(" AND ", map.Columns.Where(c => keys.Contains(c.Value.ToUpperInvariant()))
                .Select(c => SQLText.Name(c.Value) + " = " + sql.Add(c.Key.GetValue(entity))));
        }

        private List<EntityObject> Read(Type type, SQLText sql)
        {
            EntityMap map = EntityMap.Of(type);
            List<String> names = new List<String>();
            List<EntityObject> entitys = new List<EntityObject>();
            foreach (object[] row in Query(sql, 0, names))
            {
                EntityObject entity = (EntityObject)Activator.CreateInstance(type);
                Fill(map, entity, row, names);
                entity.Verified = true;
                entitys.Add(entity);
            }
            return entitys;
        }

        /// <summary>A NULL reads as the property's empty value ("", 0, MinValue).</summary>
        private static void Fill(EntityMap map, EntityObject entity, object[] row, List<String> names)
        {
            foreach (KeyValuePair<PropertyInfo, String> c in map.Columns)
            {
                object value = row[names.IndexOf(c.Value.ToUpperInvariant())];
                Type type = c.Key.PropertyType;
                if (value == DBNull.Value)
                {
                    value = type == typeof(String) ? "" : type == typeof(DateTime) ? DateTime.MinValue : Activator.CreateInstance(type);
                }
                c.Key.SetValue(entity, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
            }
        }
    }

    public class QueryRows
    {
        private StreamContext _Trans;
        private List<object[]> _Rows = new List<object[]>();
        private int _Index;

        public SQLText CommandText = "";
        /// <summary>Rows read, 0 = all.</summary>
        public int Top = 0;

        public QueryRows(StreamContext trans)
        {
            _Trans = trans;
        }

        public void Open()
        {
            _Rows = _Trans.Query(CommandText, Top, null);
            _Index = 0;
        }

        public bool EOF
        {
            get { return _Index >= _Rows.Count; }
        }

        /// <summary>A column of the current row; a NULL reads as "".</summary>
        public object this[int column]
        {
            get { object value = _Rows[_Index][column]; return value == DBNull.Value ? "" : value; }
        }

        public void MoveNext()
        {
            _Index++;
        }

        public void Close()
        {
            _Rows = new List<object[]>();
        }
    }
}
