// Stand-in for the online game service's stored array (not the service's code): values in order;
// typed getters coerce numbers as DatabaseObject's do.
using System.Collections.Generic;
using System.Text;

namespace PlayerIOClient
{
	public class DatabaseArray
	{
		private readonly List<object> values = new List<object>();

		public int Count { get { return values.Count; } }

		public object this[int index] { get { return values[index]; } }

		public string GetString(int index) { return DatabaseValue.ToText(values[index]); }
		public int GetInt(int index) { return DatabaseValue.ToInt(values[index]); }
		public DatabaseObject GetObject(int index) { return (DatabaseObject)values[index]; }

		public DatabaseArray Add(string value) { values.Add(value); return this; }
		public DatabaseArray Add(int value) { values.Add(value); return this; }
		public DatabaseArray Add(long value) { values.Add(value); return this; }
		public DatabaseArray Add(float value) { values.Add(value); return this; }
		public DatabaseArray Add(bool value) { values.Add(value); return this; }
		public DatabaseArray Add(DatabaseObject value) { values.Add(value); return this; }
		public DatabaseArray Add(DatabaseArray value) { values.Add(value); return this; }

		public void Clear()
		{
			values.Clear();
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			Write(sb);
			return sb.ToString();
		}

		internal void Write(StringBuilder sb)
		{
			sb.Append('[');
			for (int i = 0; i < values.Count; i++)
			{
				if (i > 0)
					sb.Append(',');
				DatabaseValue.Write(sb, values[i]);
			}
			sb.Append(']');
		}

		internal DatabaseArray Copy()
		{
			DatabaseArray copy = new DatabaseArray();
			foreach (object value in values)
				copy.values.Add(DatabaseValue.Copy(value));
			return copy;
		}
	}
}
