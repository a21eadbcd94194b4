// Part of the stand-in for SQL Server Compact (see SqlServerCe.cs): the T-SQL of the program's
// queries made to run on SQLite. GETDATE, PATINDEX, DATALENGTH, NCHAR, DATEADD and DATEDIFF are
// SQLite functions written here; LIKE and the NOCASE collation are replaced so that they ignore
// case beyond ASCII and know T-SQL's [..] and [^..]; the rest is rewritten in the command text.
// CREATE/ALTER TABLE gives text columns NOCASE, datetime columns a collation that compares dates,
// and an IDENTITY primary key SQLite's AUTOINCREMENT with the same seed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
	internal static class SqlCeDialect
	{
		private static bool registered;

		internal static void Register()
		{
			if (registered)
				return;
			registered = true;
			foreach (Type t in new Type[] { typeof(GetDate), typeof(PatIndex), typeof(Like), typeof(DataLength),
				typeof(NChar), typeof(DateAdd), typeof(DateDiff), typeof(NoCase), typeof(DateOrder) })
				SqliteFunction.RegisterFunction(t);
		}

		// ---- dates ----

		internal static string FormatDate(DateTime d)
		{
			return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
		}

		private static readonly Regex dateText = new Regex(@"^\d{4}-\d{2}-\d{2}[ T]\d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?$");

		internal static bool IsDateText(string s)
		{
			return dateText.IsMatch(s);
		}

		internal static DateTime ParseDate(string s)
		{
			return DateTime.Parse(s, CultureInfo.InvariantCulture);
		}

		/// <summary>A T-SQL date argument: a date, its text, or a number of days since 1900-01-01.</summary>
		private static DateTime ToDate(object v)
		{
			if (v is DateTime)
				return (DateTime)v;
			if (v is string)
				return ParseDate((string)v);
			return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v, CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Text with case taken away, for comparing. The Turkish i letters (i, ı, I, İ) are all one
		/// letter here, so a search finds a name whichever way it was typed.
		/// </summary>
		internal static string Fold(string s)
		{
			char[] c = s.ToCharArray();
			for (int i = 0; i < c.Length; i++)
				c[i] = c[i] == 'ı' || c[i] == 'İ' || c[i] == 'i' ? 'I' : char.ToUpperInvariant(c[i]);
			return new string(c);
		}

		// ---- T-SQL patterns (% _ [..] [^..]) ----

		private static Dictionary<string, Regex> patterns = new Dictionary<string, Regex>();

		/// <summary>The pattern as a regex; unanchored at an end where the pattern has %.</summary>
		private static Regex Pattern(string pattern, bool whole)
		{
			string key = (whole ? "L" : "P") + pattern;
			Regex r;
			lock (patterns)
				if (patterns.TryGetValue(key, out r))
					return r;
			StringBuilder sb = new StringBuilder();
			string p = pattern;
			if (!whole)
			{
				// PATINDEX finds the pattern anywhere only when it starts with %; the position is
				// where the part after the leading % begins.
				bool anyStart = p.StartsWith("%");
				bool anyEnd = p.EndsWith("%");
				p = p.Trim('%');
				sb.Append(anyStart ? "" : "^");
				AppendPattern(sb, p);
				sb.Append(anyEnd ? "" : "$");
			}
			else
			{
				sb.Append("^");
				AppendPattern(sb, p);
				sb.Append("$");
			}
			r = new Regex(sb.ToString(), RegexOptions.Singleline | RegexOptions.CultureInvariant);
			lock (patterns)
				patterns[key] = r;
			return r;
		}

		private static void AppendPattern(StringBuilder sb, string p)
		{
			for (int i = 0; i < p.Length; i++)
			{
				char c = p[i];
				int close = c == '[' ? p.IndexOf(']', i + 1) : -1;
				if (c == '%')
					sb.Append(".*");
				else if (c == '_')
					sb.Append('.');
				else if (close > i + 1)
				{
					string set = p.Substring(i + 1, close - i - 1);
					bool not = set.StartsWith("^");
					if (not)
						set = set.Substring(1);
					sb.Append(not ? "[^" : "[");
					foreach (char s in set)
						sb.Append(s == '-' ? "-" : Regex.Escape(s.ToString()).Replace("]", "\\]"));
					sb.Append(']');
					i = close;
				}
				else
					sb.Append(Regex.Escape(c.ToString()));
			}
		}

		[SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
		private class GetDate : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				return FormatDate(DateTime.Now);
			}
		}

		[SqliteFunction(Name = "PATINDEX", Arguments = 2, FuncType = FunctionType.Scalar)]
		private class PatIndex : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[0] is DBNull || args[1] is DBNull)
					return DBNull.Value;
				Match m = Pattern(Fold(Convert.ToString(args[0], CultureInfo.InvariantCulture)), false)
					.Match(Fold(Convert.ToString(args[1], CultureInfo.InvariantCulture)));
				return m.Success ? m.Index + 1 : 0;
			}
		}

		/// <summary>x LIKE p calls like(p, x).</summary>
		[SqliteFunction(Name = "like", Arguments = 2, FuncType = FunctionType.Scalar)]
		private class Like : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[0] is DBNull || args[1] is DBNull)
					return DBNull.Value;
				return Pattern(Fold(Convert.ToString(args[0], CultureInfo.InvariantCulture)), true)
					.IsMatch(Fold(Convert.ToString(args[1], CultureInfo.InvariantCulture))) ? 1 : 0;
			}
		}

		/// <summary>Bytes of an nvarchar value: two a character.</summary>
		[SqliteFunction(Name = "DATALENGTH", Arguments = 1, FuncType = FunctionType.Scalar)]
		private class DataLength : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[0] is DBNull)
					return DBNull.Value;
				if (args[0] is byte[])
					return ((byte[])args[0]).Length;
				return Convert.ToString(args[0], CultureInfo.InvariantCulture).Length * 2;
			}
		}

		[SqliteFunction(Name = "NCHAR", Arguments = 1, FuncType = FunctionType.Scalar)]
		private class NChar : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[0] is DBNull)
					return DBNull.Value;
				return ((char)Convert.ToInt32(args[0], CultureInfo.InvariantCulture)).ToString();
			}
		}

		/// <summary>DATEADD(part, n, date); Translate puts the datepart in quotes.</summary>
		[SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
		private class DateAdd : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[1] is DBNull || args[2] is DBNull)
					return DBNull.Value;
				DateTime d = ToDate(args[2]);
				int n = Convert.ToInt32(args[1], CultureInfo.InvariantCulture);
				switch (Part(args[0]))
				{
					case "year": return FormatDate(d.AddYears(n));
					case "month": return FormatDate(d.AddMonths(n));
					case "day": return FormatDate(d.AddDays(n));
					case "hour": return FormatDate(d.AddHours(n));
					case "minute": return FormatDate(d.AddMinutes(n));
					case "second": return FormatDate(d.AddSeconds(n));
					default: return FormatDate(d.AddMilliseconds(n));
				}
			}
		}

		/// <summary>DATEDIFF(part, start, end): the number of part boundaries crossed.</summary>
		[SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
		private class DateDiff : SqliteFunction
		{
			public override object Invoke(object[] args)
			{
				if (args[1] is DBNull || args[2] is DBNull)
					return DBNull.Value;
				DateTime a = ToDate(args[1]);
				DateTime b = ToDate(args[2]);
				switch (Part(args[0]))
				{
					case "year": return (long)(b.Year - a.Year);
					case "month": return (long)((b.Year - a.Year) * 12 + b.Month - a.Month);
					case "day": return (long)(b.Date - a.Date).TotalDays;
					case "hour": return (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
					case "minute": return (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
					case "second": return (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
					default: return (long)(b - a).TotalMilliseconds;
				}
			}

			private static long Trunc(DateTime d, long unit)
			{
				return d.Ticks - d.Ticks % unit;
			}
		}

		private static string Part(object part)
		{
			switch (Convert.ToString(part, CultureInfo.InvariantCulture).ToLowerInvariant())
			{
				case "yy": case "yyyy": case "year": return "year";
				case "mm": case "m": case "month": return "month";
				case "dd": case "d": case "day": case "dy": case "y": case "dayofyear": return "day";
				case "hh": case "hour": return "hour";
				case "mi": case "n": case "minute": return "minute";
				case "ss": case "s": case "second": return "second";
				default: return "millisecond";
			}
		}

		/// <summary>
		/// SQL CE compares text without case and without trailing spaces; NOCASE is made to do so
		/// beyond ASCII too.
		/// </summary>
		[SqliteFunction(Name = "NOCASE", FuncType = FunctionType.Collation)]
		private class NoCase : SqliteFunction
		{
			public override int Compare(string x, string y)
			{
				// Letters with marks (Ç, Ş, Ö ...) sort beside their plain letters; only the same
				// text is equal.
				string a = Fold(x).TrimEnd(' '), b = Fold(y).TrimEnd(' ');
				int c = string.Compare(a, b, StringComparison.InvariantCulture);
				return c != 0 ? c : string.CompareOrdinal(a, b);
			}
		}

		/// <summary>
		/// Dates are kept as text, written as '2026-12-13' by some statements and as
		/// '2026-12-13 00:00:00.000' by others. Datetime columns compare by the date the text
		/// names, as SQL CE compares datetime values.
		/// </summary>
		[SqliteFunction(Name = "SQLCEDATE", FuncType = FunctionType.Collation)]
		private class DateOrder : SqliteFunction
		{
			public override int Compare(string x, string y)
			{
				DateTime a, b;
				if (IsDate(x, out a) && IsDate(y, out b))
					return a.CompareTo(b);
				return string.CompareOrdinal(x, y);
			}

			private static bool IsDate(string s, out DateTime d)
			{
				d = DateTime.MinValue;
				return s.Length >= 10 && s[4] == '-' && char.IsDigit(s[0])
					&& DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d);
			}
		}

		// ---- text rewriting ----

		private static readonly Regex literal = new Regex(@"'(?:[^']|'')*'");
		private static readonly Regex spacedCompare = new Regex(@"([<>!])\s+=");
		// T-SQL ends a number where a letter follows it ("ToID <> 0AND isSent = 1"); SQLite needs a space.
		private static readonly Regex numberThenWord = new Regex(@"(?<![\w.@#$])(\d+(?:\.\d+)?)(?=[A-Za-z_])(?![eE][-+]?\d|x[0-9A-Fa-f])");
		private static readonly Regex identity = new Regex(@"@@IDENTITY\b", RegexOptions.IgnoreCase);
		private static readonly Regex plusBefore = new Regex(@"\s*\+\s*(?=\u0001)");
		private static readonly Regex plusAfter = new Regex(@"(?<=\u0001\d+\u0002)\s*\+\s*");
		private static readonly Regex call = new Regex(@"\b(CONVERT|DATEADD|DATEDIFF)\s*\(", RegexOptions.IgnoreCase);
		private static readonly Regex table = new Regex(@"^\s*(CREATE|ALTER)\s+TABLE\b", RegexOptions.IgnoreCase);
		// A type name where a column definition has it: after "(" or "," (or ADD) and the column's name.
		private const string columnType = @"(?<=(?:[(,]|\bADD(?:\s+COLUMN)?)\s*\w+\s+)";
		private static readonly Regex textType = new Regex(columnType + @"(N?VARCHAR|N?CHAR|NTEXT|TEXT)\b(\s*\(\s*\d+\s*\))?(?!\s*COLLATE)", RegexOptions.IgnoreCase);
		private static readonly Regex dateType = new Regex(columnType + @"DATETIME\b(?!\s*COLLATE)", RegexOptions.IgnoreCase);
		private static readonly Regex identityKey = new Regex(@"\bINT(EGER)?\s+IDENTITY\s*\(\s*(\d+)\s*,\s*\d+\s*\)(\s+NOT\s+NULL)?\s+PRIMARY\s+KEY\b", RegexOptions.IgnoreCase);
		private static readonly Regex tableName = new Regex(@"^\s*CREATE\s+TABLE\s+(\w+)", RegexOptions.IgnoreCase);
		private static readonly Regex usDate = new Regex(@"^(\d{1,2})/(\d{1,2})/(\d{4})( .*)?$");
		private static readonly Regex dottedDate = new Regex(@"^(\d{1,2})\.(\d{1,2})\.(\d{4})( .*)?$");
		private static readonly Regex dayText = new Regex(@"^\d{8}$");
		private static readonly Regex isoDay = new Regex(@"^\d{4}-\d{1,2}-\d{1,2}$");
		private static readonly Regex rangeBefore = new Regex(@"(?<![<>!])[<>]=?\s*\G", RegexOptions.RightToLeft);

		/// <summary>
		/// The command text in SQLite's dialect. String literals are set aside first so that only
		/// the SQL around them is rewritten; date literals written MM/dd/yyyy (or yyyyMMdd in a range
		/// comparison) become ISO text.
		/// </summary>
		internal static string Translate(string sql, out bool positional)
		{
			List<string> literals = new List<string>();
			string s = literal.Replace(sql, m =>
			{
				literals.Add(DateLiteral(m.Value, rangeBefore.IsMatch(sql, m.Index)));
				return "\u0001" + (literals.Count - 1) + "\u0002";
			});

			positional = s.IndexOf('?') >= 0;
			s = spacedCompare.Replace(s, "$1=");
			s = numberThenWord.Replace(s, "$1 ");
			s = identity.Replace(s, "last_insert_rowid()");
			// "+" next to a string literal joins text: NAME + ' ' + SURNAME.
			s = plusBefore.Replace(s, " || ");
			s = plusAfter.Replace(s, " || ");
			s = Calls(s);
			s = CompoundMembers(s);
			if (table.IsMatch(s))
			{
				// An identity column becomes SQLite's own; a seed above 1 is set in sqlite_sequence.
				Match id = identityKey.Match(s);
				Match name = tableName.Match(s);
				s = identityKey.Replace(s, "INTEGER PRIMARY KEY AUTOINCREMENT");
				long seed = id.Success ? long.Parse(id.Groups[2].Value) : 1;
				if (seed > 1 && name.Success)
					s = s.TrimEnd().TrimEnd(';') + "; INSERT INTO sqlite_sequence (name, seq) VALUES ('" + name.Groups[1].Value + "', " + (seed - 1) + ")";
				s = textType.Replace(s, "$0 COLLATE NOCASE");
				s = dateType.Replace(s, "$0 COLLATE SQLCEDATE");
			}

			return Regex.Replace(s, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
		}

		private static readonly Regex openSelect = new Regex(@"\(\s*SELECT\b", RegexOptions.IgnoreCase);
		private static readonly Regex beforeMember = new Regex(@"(^|\b(UNION(\s+ALL)?|EXCEPT|INTERSECT))\s*$", RegexOptions.IgnoreCase);
		private static readonly Regex afterMember = new Regex(@"^\s*($|;|ORDER\b|UNION\b|EXCEPT\b|INTERSECT\b)", RegexOptions.IgnoreCase);

		/// <summary>
		/// T-SQL lets the selects of a UNION stand in parentheses, "(SELECT ..) UNION (SELECT ..)";
		/// SQLite does not, so each such member becomes "SELECT * FROM (SELECT ..)".
		/// </summary>
		private static string CompoundMembers(string s)
		{
			Match m;
			for (int at = 0; (m = openSelect.Match(s, at)).Success; )
			{
				at = m.Index + 1;
				int depth = 0, close = m.Index;
				for (; close < s.Length; close++)
					if (s[close] == '(')
						depth++;
					else if (s[close] == ')' && --depth == 0)
						break;
				string before = s.Substring(0, m.Index), after = close < s.Length ? s.Substring(close + 1) : "";
				if (close < s.Length && beforeMember.IsMatch(before) && afterMember.IsMatch(after) && (before.Trim() != "" || after.Trim().Length > 1))
				{
					s = before + "SELECT * FROM " + s.Substring(m.Index);
					at += 14;
				}
			}
			return s;
		}

		private static readonly Regex selectList = new Regex(@"^\s*SELECT\s+(DISTINCT\s+)?", RegexOptions.IgnoreCase);
		private static readonly Regex from = new Regex(@"\G\sFROM\b", RegexOptions.IgnoreCase);
		private static readonly Regex roundOfNumeric = new Regex(@"^ROUND\s*\(.*[^\w.]\d*\.\d+(?![\d.eE])", RegexOptions.IgnoreCase | RegexOptions.Singleline);

		/// <summary>
		/// The positions of the select list's columns that SQL CE gives as numeric (decimal):
		/// ROUND keeps the type of its argument, and a decimal constant such as 0.000001 makes the
		/// argument numeric, as in "Round(Price*0.000001, 2)*1000000". SQLite gives them REAL.
		/// Columns after a "*" are not counted.
		/// </summary>
		internal static bool[] NumericColumns(string sql)
		{
			List<bool> numeric = new List<bool>();
			sql = literal.Replace(sql, "''");
			Match m = selectList.Match(sql);
			if (!m.Success)
				return numeric.ToArray();
			int depth = 0, start = m.Length;
			for (int i = start; i <= sql.Length; i++)
			{
				char c = i < sql.Length ? sql[i] : ',';
				if (c == '(')
					depth++;
				else if (c == ')')
					depth--;
				bool end = depth == 0 && (c == ',' || from.IsMatch(sql, i));
				if (!end)
					continue;
				string item = sql.Substring(start, i - start).Trim();
				if (item.EndsWith("*"))
					break;
				numeric.Add(roundOfNumeric.IsMatch(item));
				if (c != ',')
					break;
				start = i + 1;
			}
			return numeric.ToArray();
		}

		private static string DateLiteral(string quoted, bool range)
		{
			string text = quoted.Substring(1, quoted.Length - 2);
			Match m = usDate.Match(text);
			bool us = m.Success;
			if (!us)
				m = dottedDate.Match(text);
			// SQL CE takes a 'yyyyMMdd' compared with a date as that date (SQLite would take it as a
			// number); only where < > <= >= compare it, as an 8-digit code may stand beside = or IN.
			if (!m.Success && range && dayText.IsMatch(text))
				m = dottedDate.Match(text.Substring(6) + "." + text.Substring(4, 2) + "." + text.Substring(0, 4));
			// A 'yyyy-M-d' (the reports write month and day unpadded) is that date on SQL CE too; SQLite
			// would compare it as text with the stored yyyy-MM-dd.
			if (!m.Success && isoDay.IsMatch(text))
			{
				string[] part = text.Split('-');
				m = dottedDate.Match(part[2] + "." + part[1] + "." + part[0]);
			}
			if (!m.Success)
				return quoted;
			int month = int.Parse(m.Groups[us ? 1 : 2].Value);
			int day = int.Parse(m.Groups[us ? 2 : 1].Value);
			DateTime d;
			try
			{
				d = new DateTime(int.Parse(m.Groups[3].Value), month, day);
				if (m.Groups[4].Success)
					d = d + DateTime.Parse(m.Groups[4].Value.Trim(), CultureInfo.InvariantCulture).TimeOfDay;
			}
			catch (FormatException)
			{
				return quoted;
			}
			catch (ArgumentOutOfRangeException)
			{
				return quoted;
			}
			return "'" + (m.Groups[4].Success ? FormatDate(d) : d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) + "'";
		}

		/// <summary>CONVERT(type, x[, style]) becomes a CAST; the datepart of DATEADD/DATEDIFF is quoted.</summary>
		private static string Calls(string s)
		{
			Match m = call.Match(s);
			while (m.Success)
			{
				int open = m.Index + m.Length;
				List<string> args = new List<string>();
				int depth = 0, start = open, i = open;
				for (; i < s.Length; i++)
				{
					char c = s[i];
					if (c == '(')
						depth++;
					else if (c == ')' && depth-- == 0)
						break;
					else if (c == ',' && depth == 0)
					{
						args.Add(s.Substring(start, i - start));
						start = i + 1;
					}
				}
				if (i >= s.Length)
					break;
				args.Add(s.Substring(start, i - start));
				string replacement = null;
				string name = m.Groups[1].Value.ToUpperInvariant();
				if (name == "CONVERT" && args.Count >= 2)
					replacement = Cast(args[0].Trim(), Calls(args[1]));
				else if (name != "CONVERT" && args.Count == 3)
					replacement = name + "('" + args[0].Trim() + "'," + Calls(args[1]) + "," + Calls(args[2]) + ")";
				if (replacement == null)
				{
					m = call.Match(s, open);
					continue;
				}
				s = s.Substring(0, m.Index) + replacement + s.Substring(i + 1);
				m = call.Match(s, m.Index + replacement.Length);
			}
			return s;
		}

		private static readonly Regex sizedType = new Regex(@"^(\w+)\s*(\(\s*(\d+)\s*(,\s*\d+\s*)?\))?$");

		private static string Cast(string type, string value)
		{
			Match t = sizedType.Match(type);
			string name = t.Success ? t.Groups[1].Value.ToUpperInvariant() : type.ToUpperInvariant();
			switch (name)
			{
				case "INT": case "INTEGER": case "BIGINT": case "SMALLINT": case "TINYINT": case "BIT":
					return "CAST(" + value + " AS INTEGER)";
				case "FLOAT": case "REAL": case "NUMERIC": case "DECIMAL": case "MONEY":
					return "CAST(" + value + " AS REAL)";
				case "DATETIME":
					return "(" + value + ")";
				default:
					// A character type of length n keeps the first n characters, so style 20 of a
					// date in nvarchar(10) is its yyyy-MM-dd; it compares as text columns do.
					if (t.Success && t.Groups[3].Success)
						return "substr(CAST(" + value + " AS TEXT),1," + t.Groups[3].Value + ") COLLATE NOCASE";
					return "CAST(" + value + " AS TEXT) COLLATE NOCASE";
			}
		}
	}
}
