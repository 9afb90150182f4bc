/*
 * Tests IntComboBox and StringComboBox, whose items pair a display text with a typed value. The
 * tests cover sorting, lookup by text and by value, and selection.
 */
using Xunit;

public class TypedComboBoxTests
{
    static IntComboBox Box()
    {
        IntComboBox box = new IntComboBox();
        // Items are added out of order: beta 2, Gamma 3, alpha 1.
        box.AddItem("beta", 2);
        box.AddItem("Gamma", 3);
        box.AddItem("alpha", 1);
        return box;
    }

    [Fact]
    public void SortItemsOrdersByText()
    {
        IntComboBox box = Box();

        // Sorting with false ignores case and gives alpha, beta, Gamma. With true, upper-case
        // letters order before lower-case ones, so Gamma comes first.
        box.SortItems(false);
        Assert.Equal(new int[] { 1, 2, 3 }, new int[] { box.GetItemValue(0), box.GetItemValue(1), box.GetItemValue(2) });

        box.SortItems(true);
        Assert.Equal("Gamma", box.GetItemText(0));
        Assert.Equal("alpha", box.GetItemText(2));
    }

    [Fact]
    public void FindByTextMatchesCaseOnlyWhenCaseSensitive()
    {
        IntComboBox box = Box();

        // With true the text must match case exactly; both lookups return -1 when no item matches.
        Assert.Equal(-1, box.FindIndexByText("gamma", true));
        Assert.Equal(1, box.FindIndexByText("Gamma", true));
        Assert.Equal(1, box.FindIndexByText("gamma", false));
        Assert.Equal(-1, box.FindIndexByDisplayText("ALPHA", true));
        Assert.Equal(2, box.FindIndexByDisplayText("ALPHA", false));
        Assert.Equal(-1, box.FindIndexByText("delta", false));
    }

    [Fact]
    public void SelectLeavesTheSelectionWhenNothingMatches()
    {
        IntComboBox box = Box();

        // Selecting a value or text that matches no item keeps the current selection, at 1 and
        // then at 2.
        box.SelectByValue(3);
        Assert.Equal(1, box.SelectedIndex);
        box.SelectByValue(9);
        Assert.Equal(1, box.SelectedIndex);
        box.SelectByText("ALPHA", false);
        Assert.Equal(2, box.SelectedIndex);
        box.SelectByText("BETA", true);
        Assert.Equal(2, box.SelectedIndex);

        StringComboBox names = new StringComboBox();
        // A null value is a valid item value and is found at index 0.
        names.AddItem("none", null);
        names.AddItem("one", "1");
        names.SelectByValue("1");
        Assert.Equal(1, names.SelectedIndex);
        Assert.Equal(0, names.FindIndexByValue(null));
    }
}
