using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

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

	// A row made from one CSV line (its values split at commas): the n-th value goes to the n-th column; an empty
	// value leaves a number column at its default.
	protected static T ParseRow<T>(string line) where T : new()
	{
		T row = new T();
		FieldInfo[] columns = Columns(typeof(T));
		string[] values = line.Split(',');
		for (int i = 0; i < columns.Length; i++)
		{
			Type type = columns[i].FieldType;
			if (type == typeof(string))
			{
				columns[i].SetValue(row, values[i]);
			}
			else if (values[i].Length > 0)
			{
				columns[i].SetValue(row, Convert.ChangeType(values[i], type, CultureInfo.InvariantCulture));
			}
		}
		return row;
	}
}
