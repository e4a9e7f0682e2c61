using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;

// A data table. TableManager hands it each line of the table's CSV file after the header line.
public class BaseTableList
{
	static Dictionary<Type, FieldInfo[]> mColumns = new Dictionary<Type, FieldInfo[]>();

	public virtual void SetRow(string line)
	{
	}

	// The columns of a row class: its public fields in the order they are declared, a base class's
	// fields after the class's own.
	protected static FieldInfo[] Columns(Type type)
	{
		FieldInfo[] columns;
		if (mColumns.TryGetValue(type, out columns))
		{
			return columns;
		}

		List<FieldInfo> list = new List<FieldInfo>();
		for (Type t = type; t != typeof(object); t = t.BaseType)
		{
			FieldInfo[] own = t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			Array.Sort(own, (a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
			list.AddRange(own);
		}
		columns = list.ToArray();
		mColumns.Add(type, columns);
		return columns;
	}

	// A row made from one CSV line: the n-th value goes to the n-th column; a missing or empty value
	// leaves 0 or an empty string.
	protected static T ParseRow<T>(string line) where T : new()
	{
		T row = new T();
		FieldInfo[] columns = Columns(typeof(T));
		List<string> values = Split(line);
		for (int i = 0; i < columns.Length; i++)
		{
			string value = i < values.Count ? values[i] : string.Empty;
			Type type = columns[i].FieldType;
			if (type == typeof(string))
			{
				columns[i].SetValue(row, value);
			}
			else if (value.Length > 0)
			{
				columns[i].SetValue(row, Convert.ChangeType(value, type, CultureInfo.InvariantCulture));
			}
		}
		return row;
	}

	// The values of a CSV line, split at commas. A value in double quotes may hold commas, and "" in
	// it stands for one quote.
	static List<string> Split(string line)
	{
		List<string> values = new List<string>();
		StringBuilder value = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (c == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"')
			{
				value.Append(c);
				i++;
			}
			else if (c == '"')
			{
				quoted = !quoted;
			}
			else if (c == ',' && !quoted)
			{
				values.Add(value.ToString());
				value.Length = 0;
			}
			else
			{
				value.Append(c);
			}
		}
		values.Add(value.ToString());
		return values;
	}
}
