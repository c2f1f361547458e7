// Stand-in for Excel's automation interface, which cannot run here: only the members that
// DataToExcel calls. The sheet keeps each cell's value; SaveCopyAs writes it as text, a line a
// row from row 1 to the last one used, the cells of a row parted by a tab.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Excel
{
	public enum XlWBATemplate
	{
		xlWBATWorksheet = -4167
	}

	public class Application
	{
		public Workbooks Workbooks = new Workbooks();
		public bool Visible;

		public void Quit()
		{
		}
	}

	public class ApplicationClass : Application
	{
	}

	public class Workbooks
	{
		public Workbook Add(object Template)
		{
			return new Workbook();
		}
	}

	public class Workbook
	{
		// Sheets by number, from 1.
		public Dictionary<int, Worksheet> Worksheets = new Dictionary<int, Worksheet>();
		public bool Saved;

		public Workbook()
		{
			Worksheets[1] = new Worksheet();
		}

		public void SaveCopyAs(object Filename)
		{
			Dictionary<int, Dictionary<int, object>> rows = Worksheets[1].Values;
			int lastRow = 0;
			foreach (int row in rows.Keys)
				lastRow = Math.Max(lastRow, row);
			StringBuilder text = new StringBuilder();
			for (int row = 1; row <= lastRow; row++)
			{
				List<string> cells = new List<string>();
				if (rows.ContainsKey(row))
					foreach (KeyValuePair<int, object> cell in rows[row])
					{
						while (cells.Count < cell.Key)
							cells.Add("");
						cells[cell.Key - 1] = Convert.ToString(cell.Value);
					}
				text.Append(string.Join("\t", cells.ToArray())).Append("\r\n");
			}
			File.WriteAllText(Filename.ToString(), text.ToString(), Encoding.UTF8);
		}
	}

	public class Worksheet
	{
		// Cell values by row, then by column.
		internal Dictionary<int, Dictionary<int, object>> Values = new Dictionary<int, Dictionary<int, object>>();
		public Range Cells;

		public Worksheet()
		{
			Cells = new Range(this);
		}

		public Range get_Range(object Cell1, object Cell2)
		{
			return new Range(this);
		}
	}

	public class Range
	{
		private Worksheet sheet;
		public object MergeCells;
		public object HorizontalAlignment;
		public object VerticalAlignment;
		public object ColumnWidth;
		public Font Font = new Font();
		public Borders Borders = new Borders();

		internal Range(Worksheet sheet)
		{
			this.sheet = sheet;
		}

		// Reading gives the cell, writing sets its value.
		public object this[int RowIndex, int ColumnIndex]
		{
			get { return new Range(sheet); }
			set
			{
				if (!sheet.Values.ContainsKey(RowIndex))
					sheet.Values[RowIndex] = new Dictionary<int, object>();
				sheet.Values[RowIndex][ColumnIndex] = value;
			}
		}
	}

	public class Font
	{
		public object Bold;
		public object Size;
	}

	public class Borders
	{
		public object LineStyle;
	}
}
