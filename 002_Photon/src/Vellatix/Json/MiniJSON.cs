/*
 * JSON text to plain objects and back: objects decode to JsonHash, arrays to List<object>,
 * numbers to long (integral) or double, plus string, bool and null. jsonDecode returns null for
 * text that is not valid JSON.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Vellatix.Json
{
	public static class MiniJSON
	{
		public static object jsonDecode(string json)
		{
			if (json == null) {
				return null;
			}

			int index = 0;
			try {
				object value = parseValue(json, ref index);
				skipWhite(json, ref index);
				// Only whitespace may follow the value, so "1 2" gives null rather than 1.
				return index == json.Length ? value : null;
			} catch (FormatException) {
				return null;
			}
		}

		public static string jsonEncode(object json)
		{
			var builder = new StringBuilder();
			encodeValue(json, builder);
			return builder.ToString();
		}

		static void skipWhite(string json, ref int index)
		{
			while (index < json.Length && char.IsWhiteSpace(json[index])) {
				++index;
			}
		}

		/// <summary>
		/// Peeks at the next non-space character without consuming it. Running out of text throws,
		/// so no caller indexes past the end.
		/// </summary>
		static char next(string json, ref int index)
		{
			skipWhite(json, ref index);
			if (index >= json.Length) {
				throw new FormatException("Unexpected end of JSON");
			}
			return json[index];
		}

		static void expect(string json, ref int index, char c)
		{
			if (next(json, ref index) != c) {
				throw new FormatException("Expected " + c + " at " + index);
			}
			++index;
		}

		static object parseValue(string json, ref int index)
		{
			char c = next(json, ref index);
			switch (c) {
			case '{':
				return parseObject(json, ref index);
			case '[':
				return parseArray(json, ref index);
			case '"':
				return parseString(json, ref index);
			}

			if (c == '-' || char.IsDigit(c)) {
				return parseNumber(json, ref index);
			}

			// A literal is matched without looking at what follows it. So "truex" reads as true,
			// and the leftover x then fails the caller's next check or the final length test.
			foreach (var word in new[] { "true", "false", "null" }) {
				if (string.CompareOrdinal(json, index, word, 0, word.Length) == 0) {
					index += word.Length;
					return word == "null" ? null : (object)(word == "true");
				}
			}

			throw new FormatException("Unexpected " + c + " at " + index);
		}

		static JsonHash parseObject(string json, ref int index)
		{
			var hash = new JsonHash();
			expect(json, ref index, '{');
			if (next(json, ref index) == '}') {
				++index;
				return hash;
			}

			while (true) {
				// Keys must be quoted strings. For example, {a:1} throws here.
				if (next(json, ref index) != '"') {
					throw new FormatException("Expected a key at " + index);
				}
				string key = parseString(json, ref index);
				expect(json, ref index, ':');
				hash[key] = parseValue(json, ref index);

				char c = next(json, ref index);
				// The separator is consumed before it is checked, so the error position points
				// just past it.
				++index;
				if (c == '}') {
					return hash;
				}
				if (c != ',') {
					throw new FormatException("Expected , or } at " + index);
				}
			}
		}

		static List<object> parseArray(string json, ref int index)
		{
			var list = new List<object>();
			expect(json, ref index, '[');
			if (next(json, ref index) == ']') {
				++index;
				return list;
			}

			while (true) {
				list.Add(parseValue(json, ref index));

				char c = next(json, ref index);
				++index;
				if (c == ']') {
					return list;
				}
				if (c != ',') {
					throw new FormatException("Expected , or ] at " + index);
				}
			}
		}

		/// <summary>
		/// This is entered with index on the opening quote and returns with index after the closing
		/// quote. A backslash as the last character leaves the loop and ends as an unterminated
		/// string.
		/// </summary>
		static string parseString(string json, ref int index)
		{
			var builder = new StringBuilder();
			++index;
			while (index < json.Length) {
				char c = json[index++];
				if (c == '"') {
					return builder.ToString();
				}
				if (c != '\\') {
					builder.Append(c);
					continue;
				}

				if (index >= json.Length) {
					break;
				}
				char e = json[index++];
				switch (e) {
				case 'b': builder.Append('\b'); break;
				case 'f': builder.Append('\f'); break;
				case 'n': builder.Append('\n'); break;
				case 'r': builder.Append('\r'); break;
				case 't': builder.Append('\t'); break;
				// Exactly four hex digits are read as one UTF-16 code unit. Escapes not listed,
				// such as \" \\ and \/, append the escaped character itself.
				case 'u':
					if (index + 4 > json.Length) {
						throw new FormatException("Bad \\u escape");
					}
					builder.Append((char)int.Parse(json.Substring(index, 4), NumberStyles.HexNumber));
					index += 4;
					break;
				default: builder.Append(e); break;
				}
			}
			throw new FormatException("Unterminated string");
		}

		static object parseNumber(string json, ref int index)
		{
			int start = index;
			// This takes any run of sign, digit, dot and exponent characters. So "1-2" is read
			// whole, fails both parses and throws.
			while (index < json.Length && "+-0123456789.eE".IndexOf(json[index]) >= 0) {
				++index;
			}
			string number = json.Substring(start, index - start);

			long integer;
			// "12" becomes the long 12. "1.5e3" skips this branch and becomes the double 1500.
			// "99999999999999999999" overflows long, so TryParse fails and it falls through to a
			// double.
			if (number.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && long.TryParse(number, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out integer)) {
				return integer;
			}

			double real;
			if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out real)) {
				return real;
			}
			throw new FormatException("Bad number " + number);
		}

		static void encodeValue(object value, StringBuilder builder)
		{
			if (value == null) {
				builder.Append("null");
			} else if (value is string || value is char) {
				encodeString(value.ToString(), builder);
			} else if (value is bool) {
				builder.Append((bool)value ? "true" : "false");
			} else if (value is IDictionary) {
				var dictionary = (IDictionary)value;
				builder.Append('{');
				bool first = true;
				foreach (DictionaryEntry entry in dictionary) {
					if (!first) {
						builder.Append(',');
					}
					first = false;
					// Keys of any type are written as strings, so key 5 becomes "5".
					encodeString(Convert.ToString(entry.Key, CultureInfo.InvariantCulture), builder);
					builder.Append(':');
					encodeValue(entry.Value, builder);
				}
				builder.Append('}');
			} else if (value is IEnumerable) {
				builder.Append('[');
				bool first = true;
				foreach (var item in (IEnumerable)value) {
					if (!first) {
						builder.Append(',');
					}
					first = false;
					encodeValue(item, builder);
				}
				builder.Append(']');
			} else if (value is float || value is double || value is decimal) {
				// A float is widened to double, and the "R" format writes enough digits to read
				// the same double back.
				builder.Append(Convert.ToDouble(value).ToString("R", CultureInfo.InvariantCulture));
			} else if (value is Enum) {
				// Enums are written as their underlying number, not their name.
				builder.Append(Convert.ToInt64(value));
			} else if (value is IConvertible) {
				// Integers and other convertible values are written in the invariant culture and
				// unquoted.
				builder.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			} else {
				encodeString(value.ToString(), builder);
			}
		}

		static void encodeString(string str, StringBuilder builder)
		{
			builder.Append('"');
			foreach (char c in str) {
				switch (c) {
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				default:
					if (c < ' ') {
						builder.AppendFormat("\\u{0:x4}", (int)c);
					} else {
						builder.Append(c);
					}
					break;
				}
			}
			builder.Append('"');
		}
	}
}
