using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Combobox with key and value types
/// </summary>
public class TypedComboBox<T> : ComboBox
{
    private sealed class ItemEntry
    {
        public T Value; //Actual key value
        public string Text = string.Empty;

        public ItemEntry(string str, T val)
        {
            Text = str;
            Value = val;
        }

        public override string ToString()
        {
            return Text;
        }
    }

    private sealed class TextComparer : IComparer<ItemEntry>
    {
        private bool descending;

        public TextComparer(bool descending)
        {
            this.descending = descending;
        }

        public int Compare(ItemEntry a, ItemEntry b)
        {
            // Uses culture-sensitive comparison; multiplying by -1 reverses the order for
            // descending sorts.
            return string.Compare(a.Text, b.Text) * (descending ? -1 : 1);
        }
    }

    public TypedComboBox()
    {
    }

    /// <summary>
    /// Items must be added through these methods; the accessors below cast every item to ItemEntry
    /// and throw on anything else.
    /// </summary>
    public void InsertItem(int index, string text, T val)
    {
        this.Items.Insert(index, new ItemEntry(text, val));
    }

    public void AddItem(string text, T val)
    {
        this.Items.Add(new ItemEntry(text, val));
    }

    /// <summary>
    /// Return the value from the specified index
    /// </summary>
    public T GetItemValue(int index)
    {
        return ((ItemEntry)this.Items[index]).Value;
    }

    public void SetItemValue(int index, T value)
    {
        ((ItemEntry)this.Items[index]).Value = value;
    }

    public string GetItemText(int index)
    {
        return ((ItemEntry)this.Items[index]).Text;
    }

    public void SetItemText(int index, string text)
    {
        ((ItemEntry)this.Items[index]).Text = text;
    }

    /// <returns>Index of found object, or -1 if not found</returns>
    public int FindIndexByText(string str, bool caseSensitive)
    {
        for (int i = 0; i < this.Items.Count; i++)
        {
            // The third argument of string.Compare is ignoreCase.
            if (string.Compare(this.GetItemText(i), str, !caseSensitive) == 0)
                return i;
        }
        return -1;
    }

    public int FindIndexByValue(T value)
    {
        for (int i = 0; i < this.Items.Count; i++)
        {
            // A null value stored for a reference type matches only null.
            if (EqualityComparer<T>.Default.Equals(this.GetItemValue(i), value))
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Find the first item with a Text matching str
    /// </summary>
    /// <param name="str">String to compare with</param>
    /// <returns>Index or -1 if not found</returns>
    public int FindIndexByDisplayText(string str, bool caseSensitive)
    {
        for (int i = 0; i < this.Items.Count; i++)
        {
            if (string.Compare(this.Items[i].ToString(), str, !caseSensitive) == 0)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Sets the selected index based on Text
    /// </summary>
    public void SelectByText(string str, bool caseSensitive)
    {
        int index = this.FindIndexByText(str, caseSensitive);
        // The range check is redundant with the -1 result but leaves the selection unchanged when
        // nothing matches.
        if (index >= 0 && index < this.Items.Count)
            this.SelectedIndex = index;
    }

    /// <summary>
    /// Sets the selected index based on Value
    /// </summary>
    public void SelectByValue(T val)
    {
        int index = this.FindIndexByValue(val);
        if (index >= 0 && index < this.Items.Count)
            this.SelectedIndex = index;
    }

    /// <summary>
    /// Sorts the Combobox items based on it's Text
    /// </summary>
    public void SortItems(bool descending)
    {
        // Re-adding the items clears the current selection, so callers must reselect after
        // sorting.
        if (this.Items.Count < 1)
            return;

        ItemEntry[] items = new ItemEntry[this.Items.Count];
        this.Items.CopyTo(items, 0);
        List<ItemEntry> list = new List<ItemEntry>();
        list.AddRange(items);
        list.Sort(new TextComparer(descending));

        this.Items.Clear();
        this.Items.AddRange(list.ToArray());
    }
}
