using System;
using System.Collections.Generic;

// Header text item.
public sealed class TextItem
{
	// Header text.
	public string Text = String.Empty;

	// Constructor.
	public TextItem()
	{ }
	// Constructor.
	public TextItem(string text)
	{
		Text = text;
	}

	// Settings.
	public override string ToString()
	{
		return Text;
	}
}

// Header text items.
public sealed class TextItemList : List<TextItem>
{
	// Constructor.
	public TextItemList()
	{ }

	/// <summary>
	/// Add to the end.
	/// </summary>
	public void AddText(string text)
	{
		Add(new TextItem(text));
	}
}

// Grid of typed cells.
public sealed class GridModel
{
	// Column headers.
	private TextItemList mHeaders = new TextItemList();
	// Cell values, row by row.
	private TypedValueList mCells = new TypedValueList();

	// Constructor.
	public GridModel()
	{ }

	// Column headers.
	public TextItemList GetHeaders()
	{
		// The live list is returned, so callers can change the headers and with them the column
		// count that all cell indexing depends on.
		return mHeaders;
	}
	// Cell values.
	public TypedValueList GetCells()
	{
		return mCells;
	}

	// Prepare new content.
	public void Reset()
	{
		GetHeaders().Clear();
		GetCells().Clear();
	}
	// Copy data.
	public void CopyTo(GridModel destination)
	{
		// Clean.
		destination.Reset();

		// Copy headers.
		destination.GetHeaders().AddRange(GetHeaders());

		// Copy cells.
		destination.GetCells().AddRange(GetCells());
	}

	// Index of item in value list.
	public int CellIndex(int row, int column)
	{
		// Start of row.
		return row * mHeaders.Count + column;
	}
	// Cell at row and column.
	public TypedValue GetCellAt(int row, int column)
	{
		return mCells[CellIndex(row, column)];
	}
	// Cell at index.
	public TypedValue GetCell(int index)
	{
		return mCells[index];
	}

	// Remove column.
	public void RemoveColumn(int column, bool removeValues)
	{
		// Valid?
		int rr = GetRowCount();
		int cc = GetColumnCount();
		// GetRowCount never returns less than 0, so the rr and cc checks only guard the column
		// index.
		if (rr < 0 || cc < 0 || column < 0 || column >= cc)
			return;

		// Remove column values, last row first.
		if (removeValues)
		{
			// Removal runs from the last row to the first, so the indexes still to be removed do
			// not shift; with 3 rows and 4 columns, column 1 is removed at 9, 5 and then 1.
			int ii = (rr - 1) * cc + column;
			while (ii >= 0)
			{
				// Remove.
				if (ii < mCells.Count)
					mCells.RemoveAt(ii);

				// Previous row.
				ii = ii - cc;
			}
		}

		// Remove header.
		mHeaders.RemoveAt(column);
	}
	// Insert new column.
	public void InsertColumn(int location, string name, bool addValues, FieldKind kind, object value)
	{
		// Valid?
		int rr = GetRowCount();
		int cc = GetColumnCount();
		// Only location is checked against cc, so location == cc appends a new last column.
		if (rr < 0 || location < 0 || location > cc)
			return;

		// Has values.
		if (addValues)
		{
			// Add items.
			int ii = CellIndex(0, location);
			int ff = 0;
			while (ff < rr)
			{
				// Add.
				mCells.Insert(ii, new TypedValue(kind, value));

				// Next.
				ff++; ii = ii + cc + 1;
			}
		}

		// Add header.
		mHeaders.Insert(location, new TextItem(name));
	}
	// Remove rows.
	public void RemoveRows(int location, int count)
	{
		// Valid?
		int rr = GetRowCount();
		int cc = GetColumnCount();
		if (rr < 1 || cc < 1 || location < 0 || location >= rr || count < 1)
			return;

		// Remove row values.
		int ii = CellIndex(location, 0);
		int kk = Math.Min(count, rr - location);
		// The count is limited to the rows that remain; removing 5 rows starting at row 8 of 10
		// removes only 2.
		mCells.RemoveRange(ii, cc * kk);
	}
	// Insert new rows.
	public void InsertRows(int location, int count)
	{
		// Valid?
		int rr = GetRowCount();
		int cc = GetColumnCount();
		if (rr < 1 || cc < 1 || location < 0 || location > rr || count < 1)
			return;

		// Value types.
		FieldKind[] aKind = new FieldKind[cc];

		// Previous row.
		int ii = CellIndex(Math.Max(location - 1, 0), 0);

		// Enumerate.
		for (int ff = 0; ff < aKind.Length; ff++)
			// Copy.
			aKind[ff] = mCells[ii + ff].Kind;

		// Location.
		int iL = CellIndex(location, 0);

		// Enumerate.
		for (int jj = 0; jj < count; jj++)
		{
			// New row.
			TypedValue[] aRow = new TypedValue[cc];
			for (int ff = 0; ff < aKind.Length; ff++)
				// Empty.
				aRow[ff] = new TypedValue(aKind[ff], null);

			// Insert.
			mCells.InsertRange(iL, aRow);
		}
	}

	// Number of columns.
	public int GetColumnCount()
	{
		// Expected count.
		return mHeaders.Count;
	}
	// Number of rows.
	public int GetRowCount()
	{
		// Test.
		if (mHeaders.Count < 1)
			return 0;

		// Good try.
		return mCells.Count / mHeaders.Count;
	}
}
