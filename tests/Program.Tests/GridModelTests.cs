/*
 * Checks that GridModel keeps headers and cells in step as columns and rows are inserted and
 * removed, starting each case from a two-by-two grid and reading rows back as text. The asserted
 * rows show that cells added one after another fill each row in turn, with the header count
 * deciding where a new row begins.
 */
using Xunit;

public class GridModelTests
{
    // Two columns A and B, two rows: 1 2 / 3 4.
    static GridModel Grid()
    {
        GridModel grid = new GridModel();
        grid.GetHeaders().AddText("A");
        grid.GetHeaders().AddText("B");
        grid.GetCells().AddValue(FieldKind.Integer, 1);
        grid.GetCells().AddValue(FieldKind.String, "2");
        grid.GetCells().AddValue(FieldKind.Integer, 3);
        grid.GetCells().AddValue(FieldKind.String, "4");
        return grid;
    }

    /// <summary>
    /// Joins the values of one row, each followed by a semicolon, so row 0 of the base grid reads
    /// "1;2;".
    /// </summary>
    static string Row(GridModel grid, int row)
    {
        string text = string.Empty;
        for (int column = 0; column < grid.GetColumnCount(); column++)
            text += grid.GetCellAt(row, column).Value + ";";
        return text;
    }

    [Fact]
    public void InsertAndRemoveColumnKeepEachRowInPlace()
    {
        GridModel grid = Grid();

        // Inserting at 1 puts X between A and B and gives each row the default value false at that
        // position.
        grid.InsertColumn(1, "X", true, FieldKind.Boolean, false);
        Assert.Equal("A,X,B", string.Join(",", grid.GetHeaders()));
        Assert.Equal("1;False;2;", Row(grid, 0));
        Assert.Equal("3;False;4;", Row(grid, 1));

        // Removing column 0 drops A and the first cell of each row, and the remaining cells keep
        // their rows.
        grid.RemoveColumn(0, true);
        Assert.Equal("X,B", string.Join(",", grid.GetHeaders()));
        Assert.Equal("False;2;", Row(grid, 0));
        Assert.Equal("False;4;", Row(grid, 1));

        // Index 2 is past the last of two columns, and 3 is past the end for an insert; the count
        // stays 2, so these positions change nothing.
        grid.RemoveColumn(2, true);
        grid.InsertColumn(3, "Y", true, FieldKind.String, "y");
        Assert.Equal(2, grid.GetColumnCount());
    }

    [Fact]
    public void InsertRowsCopyKindsAndRemoveRowsStopsAtTheEnd()
    {
        GridModel grid = Grid();

        // Two empty rows go in before row 1, and their values are null. Each cell takes its
        // column's kind from the existing rows: Integer in column 0 and String in column 1.
        grid.InsertRows(1, 2);
        Assert.Equal(4, grid.GetRowCount());
        Assert.Equal("1;2;", Row(grid, 0));
        Assert.Null(grid.GetCellAt(1, 0).Value);
        Assert.Equal(FieldKind.Integer, grid.GetCellAt(1, 0).Kind);
        Assert.Equal(FieldKind.String, grid.GetCellAt(2, 1).Kind);
        Assert.Equal("3;4;", Row(grid, 3));

        // Removing five rows from index 2 of four stops at the end, which leaves rows 0 and 1;
        // removing at index 2 of two rows then removes nothing.
        grid.RemoveRows(2, 5);
        Assert.Equal(2, grid.GetRowCount());
        Assert.Equal("1;2;", Row(grid, 0));

        grid.RemoveRows(2, 1);
        Assert.Equal(2, grid.GetRowCount());

        // After the cells are cleared, inserting one row and then removing one row ends with an
        // empty cell list.
        grid.GetCells().Clear();
        Assert.Equal(0, grid.GetRowCount());
        grid.InsertRows(0, 1);
        grid.RemoveRows(0, 1);
        Assert.Empty(grid.GetCells());
    }
}
