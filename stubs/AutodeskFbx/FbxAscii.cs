// Stand-in for the Autodesk FBX SDK (Autodesk.Fbx): the node tree of FBX's ASCII file form, read and written.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Autodesk.Fbx
{
	/// <summary>One element of an ASCII FBX file: "Name: value, value, ... { children }".</summary>
	internal sealed class FbxAsciiNode
	{
		public string Name;
		public List<object> Values = new List<object>();
		public List<FbxAsciiNode> Children;

		public FbxAsciiNode(string name, params object[] values)
		{
			Name = name;
			Values.AddRange(values);
		}

		public FbxAsciiNode Add(FbxAsciiNode child)
		{
			(Children ??= new List<FbxAsciiNode>()).Add(child);
			return child;
		}

		public FbxAsciiNode Add(string name, params object[] values) => Add(new FbxAsciiNode(name, values));

		public FbxAsciiNode Child(string name) => Children?.FirstOrDefault(c => c.Name == name);

		public IEnumerable<FbxAsciiNode> All(string name) => Children?.Where(c => c.Name == name) ?? Enumerable.Empty<FbxAsciiNode>();

		public string String(int i) => i < Values.Count ? Values[i] as string : null;

		public double Number(int i) => i < Values.Count ? ToDouble(Values[i]) : 0;

		public long Long(int i) => i < Values.Count && Values[i] is long l ? l : (long)Number(i);

		/// <summary>The numbers of an array element ("*N { a: ... }") or of the element itself.</summary>
		public double[] Numbers() => (Child("a") ?? this).Values.Where(v => v is double || v is long).Select(ToDouble).ToArray();

		private static double ToDouble(object value) => value is long l ? l : value is double d ? d : 0;

		/// <summary>Properties70 entries by name.</summary>
		public Dictionary<string, FbxAsciiNode> Properties()
		{
			var result = new Dictionary<string, FbxAsciiNode>();
			foreach (var p in Child("Properties70")?.All("P") ?? Enumerable.Empty<FbxAsciiNode>())
				if (p.String(0) != null) result[p.String(0)] = p;
			return result;
		}

		public static FbxAsciiNode Array(string name, IEnumerable<double> values)
		{
			var list = values.ToList();
			var node = new FbxAsciiNode(name, new FbxAsciiToken("*" + list.Count));
			node.Add(new FbxAsciiNode("a", list.Cast<object>().ToArray()));
			return node;
		}
	}

	/// <summary>A bare word in a value list, written without quotes (such as "*3", "T" or "Y").</summary>
	internal sealed class FbxAsciiToken
	{
		public readonly string Text;
		public FbxAsciiToken(string text) => Text = text;
		public override string ToString() => Text;
	}

	internal static class FbxAscii
	{
		/// <summary>Parses the top-level elements of an ASCII FBX text.</summary>
		public static List<FbxAsciiNode> Parse(string text)
		{
			var top = new FbxAsciiNode("");
			var stack = new Stack<FbxAsciiNode>();
			var parent = top;
			FbxAsciiNode current = null;
			var i = 0;
			while (i < text.Length)
			{
				var c = text[i];
				if (char.IsWhiteSpace(c) || c == ',') { i++; continue; }
				if (c == ';') { while (i < text.Length && text[i] != '\n') i++; continue; }
				if (c == '{')
				{
					stack.Push(parent);
					parent = current ?? parent.Add("");
					parent.Children ??= new List<FbxAsciiNode>();
					current = null;
					i++;
					continue;
				}
				if (c == '}')
				{
					parent = stack.Count > 0 ? stack.Pop() : top;
					current = null;
					i++;
					continue;
				}
				if (c == '"')
				{
					var end = text.IndexOf('"', i + 1);
					if (end < 0) end = text.Length;
					current?.Values.Add(text.Substring(i + 1, end - i - 1).Replace("&quot;", "\""));
					i = end + 1;
					continue;
				}
				var start = i;
				while (i < text.Length && !char.IsWhiteSpace(text[i]) && text[i] != ',' && text[i] != '{' && text[i] != '}' && text[i] != '"' && text[i] != ':') i++;
				var word = text.Substring(start, i - start);
				if (i < text.Length && text[i] == ':')
				{
					i++;
					current = parent.Add(word);
					continue;
				}
				if (word.Length == 0) { i++; continue; }
				if (long.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out var integer)) current?.Values.Add(integer);
				else if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out var number)) current?.Values.Add(number);
				else current?.Values.Add(new FbxAsciiToken(word));
			}
			return top.Children ?? new List<FbxAsciiNode>();
		}

		public static string Write(IEnumerable<FbxAsciiNode> nodes, string header)
		{
			var builder = new StringBuilder();
			builder.Append(header).Append('\n');
			foreach (var node in nodes) Write(builder, node, 0);
			return builder.ToString();
		}

		private static void Write(StringBuilder builder, FbxAsciiNode node, int depth)
		{
			builder.Append('\t', depth).Append(node.Name).Append(": ");
			builder.Append(string.Join(",", node.Values.Select(Format)));
			if (node.Children != null)
			{
				builder.Append(" {\n");
				foreach (var child in node.Children) Write(builder, child, depth + 1);
				builder.Append('\t', depth).Append('}');
			}
			builder.Append('\n');
		}

		private static string Format(object value)
		{
			switch (value)
			{
				case string s: return "\"" + s.Replace("\"", "&quot;") + "\"";
				case double d: return d == System.Math.Floor(d) && System.Math.Abs(d) < 1e17 ? ((long)d).ToString(CultureInfo.InvariantCulture) : d.ToString("R", CultureInfo.InvariantCulture);
				case float f: return Format((double)f);
				case int n: return n.ToString(CultureInfo.InvariantCulture);
				case long l: return l.ToString(CultureInfo.InvariantCulture);
				default: return value?.ToString() ?? "";
			}
		}
	}
}
