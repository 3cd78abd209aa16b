// Stand-in for the online game service's message (not the service's code): a type and ordered
// values. Typed getters coerce the value, so a server message typed as text ("3", "true", base64
// for bytes) reads as the number, flag or bytes the code expects.
using System;
using System.Collections.Generic;
using System.Text;

namespace PlayerIOClient
{
	public class Message
	{
		private readonly List<object> values = new List<object>();

		public string Type { get; }
		public uint Count { get { return (uint)values.Count; } }

		public Message(string type, params object[] parameters)
		{
			Type = type;
			Add(parameters);
		}

		public static Message Create(string type, params object[] parameters)
		{
			return new Message(type, parameters);
		}

		public void Add(params object[] parameters)
		{
			values.AddRange(parameters);
		}

		public object this[uint index] { get { return values[(int)index]; } }

		public string GetString(uint index) { return DatabaseValue.ToText(values[(int)index]); }
		public int GetInt(uint index) { return DatabaseValue.ToInt(values[(int)index]); }
		public bool GetBoolean(uint index) { return DatabaseValue.ToBool(values[(int)index]); }

		public byte[] GetByteArray(uint index)
		{
			object value = values[(int)index];
			if (value is string text)
				return Convert.FromBase64String(text);
			return (byte[])value;
		}

		/// <summary>The type and values on one line, e.g. "Chat player1 hello"; bytes as base64.</summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder(Type);
			foreach (object value in values)
			{
				sb.Append(' ');
				if (value is byte[] bytes)
					sb.Append(Convert.ToBase64String(bytes));
				else
					sb.Append(DatabaseValue.ToText(value));
			}
			return sb.ToString();
		}
	}
}
