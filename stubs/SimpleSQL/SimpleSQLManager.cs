// Replacement for the SimpleSQL database plug-in (SimpleSQLManager and its column attributes). It
// hands the work to the NuGet package sqlite-net-pcl. On first use it copies databaseFile's bytes to
// the working database under Application.persistentDataPath, as the plug-in does, and opens that.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	[AttributeUsage(AttributeTargets.Property)] public class PrimaryKeyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Property)] public class NotNullAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Property)]
	public class DefaultAttribute : Attribute
	{
		public readonly object Value;
		public DefaultAttribute(object value) { Value = value; }
	}

	public class SimpleSQLManager : MonoBehaviour
	{
		public TextAsset databaseFile;
		SQLiteConnection connection;

		/// <summary>The working database file.</summary>
		string DatabasePath
		{
			get { return Path.Combine(Application.persistentDataPath, (databaseFile != null ? databaseFile.name : "Database") + ".db"); }
		}

		SQLiteConnection Connection
		{
			get
			{
				if (connection != null) return connection;
				Directory.CreateDirectory(Application.persistentDataPath);
				if (!File.Exists(DatabasePath) && databaseFile != null) File.WriteAllBytes(DatabasePath, databaseFile.bytes);
				return connection = new SQLiteConnection(DatabasePath);
			}
		}

		public List<T> Query<T>(string query, params object[] args) where T : new() { return Connection.Query<T>(query, args); }
		public int Execute(string query, params object[] args) { return Connection.Execute(query, args); }
		public int Insert(object obj) { return Connection.Insert(obj); }
		public int InsertAll(IEnumerable objects) { return Connection.InsertAll(objects); }

		/// <summary>Writes every column of the row whose primary key matches.</summary>
		public int UpdateTable(object obj)
		{
			var props = Columns(obj.GetType());
			var key = props.First(p => p.IsDefined(typeof(PrimaryKeyAttribute)));
			var set = props.Where(p => p != key).ToList();
			string sql = "UPDATE \"" + obj.GetType().Name + "\" SET " + string.Join(", ", set.Select(p => "\"" + p.Name + "\" = ?")) + " WHERE \"" + key.Name + "\" = ?";
			var args = set.Select(p => p.GetValue(obj)).Concat(new[] { key.GetValue(obj) }).ToArray();
			return Connection.Execute(sql, args);
		}

		/// <summary>Creates the table of T's properties with their primary key, NOT NULL and DEFAULT.</summary>
		public int CreateTable<T>()
		{
			var cols = Columns(typeof(T)).Select(p =>
			{
				string col = "\"" + p.Name + "\" " + SqlType(p.PropertyType);
				if (p.IsDefined(typeof(PrimaryKeyAttribute))) col += " PRIMARY KEY";
				if (p.IsDefined(typeof(NotNullAttribute))) col += " NOT NULL";
				var def = p.GetCustomAttribute<DefaultAttribute>();
				if (def != null) col += " DEFAULT " + (def.Value is string s ? "'" + s.Replace("'", "''") + "'" : Convert.ToString(def.Value, System.Globalization.CultureInfo.InvariantCulture));
				return col;
			});
			return Connection.Execute("CREATE TABLE IF NOT EXISTS \"" + typeof(T).Name + "\" (" + string.Join(", ", cols) + ")");
		}

		static List<PropertyInfo> Columns(Type t)
		{
			return t.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(p => p.CanRead && p.CanWrite).ToList();
		}

		static string SqlType(Type t)
		{
			if (t == typeof(string)) return "varchar";
			if (t == typeof(float) || t == typeof(double) || t == typeof(decimal)) return "float";
			if (t == typeof(DateTime)) return "bigint";
			return "integer";
		}

		public void Close()
		{
			if (connection != null) connection.Close();
			connection = null;
		}

		void OnDestroy() { Close(); }
	}
}
