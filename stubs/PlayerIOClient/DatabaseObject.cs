// Stand-in for the online game service's stored object (not the service's code): named values
// kept in the order they were set; typed getters coerce numbers; Save writes a copy back to the
// BigDB store it was loaded from.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace PlayerIOClient
{
	public class DatabaseObject : IEnumerable<KeyValuePair<string, object>>
	{
		private readonly OrderedDictionary<string, object> properties = new OrderedDictionary<string, object>();

		/// <summary>The table this object is stored in (null until stored).</summary>
		public string Table { get; internal set; }
		/// <summary>The key this object is stored under (null until stored).</summary>
		public string Key { get; internal set; }

		public int Count { get { return properties.Count; } }

		public bool Contains(string propertyExpression)
		{
			return properties.ContainsKey(propertyExpression);
		}

		/// <summary>The stored value, or null when there is none.</summary>
		public object GetValue(string propertyExpression)
		{
			object value;
			properties.TryGetValue(propertyExpression, out value);
			return value;
		}

		public string GetString(string propertyExpression) { return DatabaseValue.ToText(Get(propertyExpression)); }
		public int GetInt(string propertyExpression) { return DatabaseValue.ToInt(Get(propertyExpression)); }
		public bool GetBool(string propertyExpression) { return DatabaseValue.ToBool(Get(propertyExpression)); }
		// A missing object or array reads as null (the game reads some that are absent and never uses them).
		public DatabaseObject GetObject(string propertyExpression) { return GetValue(propertyExpression) as DatabaseObject; }
		public DatabaseArray GetArray(string propertyExpression) { return GetValue(propertyExpression) as DatabaseArray; }

		public DatabaseObject Set(string property, string value) { return Put(property, value); }
		public DatabaseObject Set(string property, int value) { return Put(property, value); }
		public DatabaseObject Set(string property, long value) { return Put(property, value); }
		public DatabaseObject Set(string property, float value) { return Put(property, value); }
		public DatabaseObject Set(string property, bool value) { return Put(property, value); }
		public DatabaseObject Set(string property, DateTime value) { return Put(property, value); }
		public DatabaseObject Set(string property, DatabaseObject value) { return Put(property, value); }
		public DatabaseObject Set(string property, DatabaseArray value) { return Put(property, value); }

		/// <summary>Writes a copy of this object back to its table under its key.</summary>
		public void Save()
		{
			BigDB.Store(Table, Key, this);
		}

		public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
		{
			return properties.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('{');
			bool first = true;
			foreach (KeyValuePair<string, object> pair in properties)
			{
				if (!first)
					sb.Append(',');
				first = false;
				DatabaseValue.Write(sb, pair.Key);
				sb.Append(':');
				DatabaseValue.Write(sb, pair.Value);
			}
			sb.Append('}');
		}

		internal DatabaseObject Copy()
		{
			DatabaseObject copy = new DatabaseObject { Table = Table, Key = Key };
			foreach (KeyValuePair<string, object> pair in properties)
				copy.properties.Add(pair.Key, DatabaseValue.Copy(pair.Value));
			return copy;
		}

		private object Get(string propertyExpression)
		{
			object value;
			if (!properties.TryGetValue(propertyExpression, out value))
				throw new KeyNotFoundException("Property does not exist: " + propertyExpression);
			return value;
		}

		private DatabaseObject Put(string property, object value)
		{
			properties[property] = value;
			return this;
		}
	}
}
