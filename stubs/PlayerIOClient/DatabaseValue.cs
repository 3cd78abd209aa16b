// Stand-in for the online game service's stored-value rules (not the service's code): how a stored
// value is read as another type, copied and printed, shared by DatabaseObject and DatabaseArray.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace PlayerIOClient
{
	static class DatabaseValue
	{
		// Numbers are coerced between numeric types; a text value is parsed.
		public static int ToInt(object v) { return Convert.ToInt32(v, CultureInfo.InvariantCulture); }
		public static bool ToBool(object v) { return Convert.ToBoolean(v, CultureInfo.InvariantCulture); }
		public static string ToText(object v) { return v as string ?? Convert.ToString(v, CultureInfo.InvariantCulture); }

		/// <summary>A deep copy, so a loaded object changes the store only when saved.</summary>
		public static object Copy(object v)
		{
			if (v is DatabaseObject o)
				return o.Copy();
			if (v is DatabaseArray a)
				return a.Copy();
			return v;
		}

		public static void Write(StringBuilder sb, object v)
		{
			if (v is string s)
				sb.Append('"').Append(s.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"');
			else if (v is bool flag)
				sb.Append(flag ? "true" : "false");
			else if (v is DateTime d)
				sb.Append('"').Append(d.ToString("o", CultureInfo.InvariantCulture)).Append('"');
			else if (v is byte[] bytes)
				sb.Append('"').Append(Convert.ToBase64String(bytes)).Append('"');
			else if (v is DatabaseObject o)
				o.Write(sb);
			else if (v is DatabaseArray a)
				a.Write(sb);
			else
				sb.Append(Convert.ToString(v, CultureInfo.InvariantCulture));
		}
	}
}
