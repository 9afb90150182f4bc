/*
 * Turns a details-view list into a grid whose chosen columns are edited through drop-down combo
 * boxes laid over the selected row. AddEditor registers one hidden combo per column. Selection and
 * column-width changes call CheckEditEnable, which pads the row with empty subitems, places each
 * combo over its cell using GetItemBound and shows it, or else every combo is hidden. When the
 * user picks a value, ctrl_SelectedIndexChanged copies the combo text into the cell and notifies
 * handlers added through AddCellEdited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;

public class EditableListView : ListView
{
    /// <summary>
    /// Row is the selected row, Column the editor's column, SelectedIndex the combo's selected
    /// index and Value its text.
    /// </summary>
    public delegate void CellEditedHandler(int Row, int Column, int SelectedIndex, string Value);
    private CellEditedHandler ItemModified;

    protected bool SuppressEdit;
    protected int EditorPadding = 2;

    /// <summary>
    /// Row cached by OnSelectedIndexChanged, or -1 when nothing is selected; CheckEditEnable and
    /// the combo handler read this instead of querying the control.
    /// </summary>
    private int selectedIndex = -1;
    private List<CellEditor> _lstControl = new List<CellEditor>();
    /// <summary>
    /// One-pixel-wide images whose only role is to raise the row height so a combo fits inside a
    /// row.
    /// </summary>
    private ImageList _ImageEmpty = new ImageList();

    #region [ Sub Interface ]

    [StructLayout(LayoutKind.Sequential)]
    private struct NativeRect
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    private sealed class NativeMethods
    {
        [DllImport("user32.dll", EntryPoint = "SendMessage", SetLastError = true)]
        public static extern int SendMessage(IntPtr hWnd, int msg, int wParam, ref NativeRect lParam);
    }

    private sealed class CellEditor
    {
        public ComboBox Combo;
        public int ColumnIndex = -1;
        public List<string> Choices = new List<string>();
        public int DropWidth = 100;

        public CellEditor(int column, IEnumerable<string> list, ComboBox ctrl)
        {
            this.ColumnIndex = column;
            this.Choices.AddRange(list);

            // A supplied combo is reused, and its existing items are replaced by the choices; null
            // gets a new combo. DropDownList style limits the user to the listed choices.
            if (ctrl == null)
                ctrl = new ComboBox();
            this.Combo = ctrl;

            this.Combo.BeginUpdate();
            this.Combo.Items.Clear();
            foreach (string val in list)
                this.Combo.Items.Add(val);
            this.Combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this.Combo.EndUpdate();
        }
    }

    #endregion

    public EditableListView()
        : this(2)
    {
    }

    public EditableListView(int imgHeightSpace)
    {
        base.UseCompatibleStateImageBehavior = false;
        this.FullRowSelect = true;
        this.GridLines = true;
        this.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        this.HideSelection = false;
        this.MultiSelect = false;
        this.View = View.Details;

        this.EditorPadding = imgHeightSpace;

        // Create ComboBox
        ComboBox oCombo = new ComboBox();
        oCombo.DropDownStyle = ComboBoxStyle.DropDownList;
        oCombo.Items.Add("Temp");
        _ImageEmpty.ColorDepth = ColorDepth.Depth32Bit;
        // Row height follows this image height: with a 21-pixel combo and the default padding of
        // 2, rows become 21 + 4 = 25 pixels tall. The temporary combo is created only to read a
        // default combo height.
        _ImageEmpty.ImageSize = new System.Drawing.Size(1, oCombo.Height + 2 * imgHeightSpace);

        // Set Empty Image to ListView
        this.SmallImageList = _ImageEmpty;
        this.StateImageList = _ImageEmpty;
        this.LargeImageList = _ImageEmpty;
    }

    #region [ Properties ]

    // NOTE: when adding or removing subscribers (delegate handlers), use
    // a lock on the object to guard against potential multi-threading issues
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddCellEdited(CellEditedHandler eventHandler)
    {
        ItemModified += eventHandler;
    }

    // NOTE: when adding or removing subscribers (delegate handlers), use
    // a lock on the object to guard against potential multi-threading issues
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveCellEdited(CellEditedHandler eventHandler)
    {
        ItemModified -= eventHandler;
    }

    #endregion

    #region [ Method ]

    public void AddEditor(int column, IEnumerable<string> list)
    {
        AddEditor(column, list, null);
    }

    public void AddEditor(int column, IEnumerable<string> list, ComboBox ctrl)
    {
        // Add ComboBox to ControlData List
        CellEditor ctlData = new CellEditor(column, list, ctrl);
        _lstControl.Add(ctlData);

        // Add ComboBox to ListView
        ctlData.Combo.Hide();
        ctlData.Combo.SelectedIndexChanged += new EventHandler(ctrl_SelectedIndexChanged);
        // The drop-down list is widened to fit the longest choice, while the closed combo keeps
        // its own width until CheckEditEnable sizes it to the cell.
        ctlData.DropWidth = CalcMaxSize(ctlData.Choices, ctlData.Combo.Width);
        ctlData.Combo.DropDownWidth = ctlData.DropWidth;
        this.Controls.Add(ctlData.Combo);
    }

    public void ClearEditors()
    {
        // Remove ComboBox from Controls
        foreach (CellEditor data in _lstControl)
        {
            data.Combo.SelectedIndexChanged -= ctrl_SelectedIndexChanged;
            this.Controls.Remove(data.Combo);
        }

        _lstControl.Clear();
        StateImageList = null;
    }

    public int GetSelectedRow()
    {
        if (this.SelectedIndices.Count > 0)
            return this.SelectedIndices[0];
        else
            return -1;
    }
    #endregion

    #region [ Override ]

    protected override void OnSelectedIndexChanged(EventArgs e)
    {
        base.OnSelectedIndexChanged(e);
        selectedIndex = GetSelectedRow();

        // Check Edit Enable State
        if (CheckEditEnable() == false)
            HideComboBox();
    }

    protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
    {
        // Combos are hidden while a column is being dragged and shown again by
        // OnColumnWidthChanged once the new width is known.
        base.OnColumnWidthChanging(e);

        // Hide ComboBox
        HideComboBox();
    }

    protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
    {
        base.OnColumnWidthChanged(e);

        // Check Edit Enable State
        if (CheckEditEnable() == false)
            HideComboBox();
    }

    #endregion

    #region [ Event ]

    private void ctrl_SelectedIndexChanged(object sender, EventArgs e)
    {
        try
        {
            // SuppressEdit is true while CheckEditEnable loads a cell's value into a combo, so
            // that change is neither written back nor reported; with no selected row there is no
            // cell to write.
            if (SuppressEdit || selectedIndex < 0)
                return;

            foreach (CellEditor data in _lstControl)
            {
                if (data.Combo == sender)
                {
                    // Only the editor whose combo raised the event updates its cell; any exception
                    // inside this handler is caught and discarded.
                    this.Items[selectedIndex].SubItems[data.ColumnIndex].Text = data.Combo.Text;
                    if (ItemModified != null)
                    {
                        ItemModified(selectedIndex, data.ColumnIndex, data.Combo.SelectedIndex, data.Combo.Text);
                    }
                    break;
                }
            }
        }
        catch
        {
        }
    }

    #endregion
    #region [ sub functions ]

    private Rectangle GetItemBound(int Row, int Column)
    {
        ListViewItem item = Items[Row];
        NativeRect rect;

        try
        {
            rect = new NativeRect();
            // For LVM_GETSUBITEMRECT the rect goes both ways: Top carries the subitem index in,
            // Left = 0 asks for the full bounds (LVIR_BOUNDS), and on success the same struct
            // holds the rectangle.
            rect.Top = Column;
            rect.Left = 0;

            // If no error, Send Message 'LVM_GETSUBITEMRECT' 
            int tmp = NativeMethods.SendMessage(this.Handle, (0x1000 + 56), item.Index, ref rect);

            // A nonzero result means success; the width comes from the column header and the
            // height from the whole item, not from the returned rect.
            if (tmp != 0)
            {
                // LVM_GETSUBITEM Message Pass
                return new Rectangle(rect.Left, rect.Top, Columns[Column].Width, item.Bounds.Height);
            }
        }
        catch
        {
        }

        // Error occured : Use Lv.Item.Bound(Expensive Code)
        return item.SubItems[Column].Bounds;
    }

    #region [ ComboBox ShowHide ]

    private bool CheckEditEnable()
    {
        // Check Condition : FullSelect, Detail Style(No Comboedit) and selected item
        if (FullRowSelect == false || View != View.Details || selectedIndex < 0 || selectedIndex >= Items.Count)
            return false;

        // Extend Current Item's SubItems
        ExtendSubItems();

        // Set Edit Bounds
        foreach (CellEditor data in _lstControl)
        {
            Rectangle orgBound = GetItemBound(selectedIndex, data.ColumnIndex);

            // The combo is centered vertically and inset by EditorPadding on each side: a cell
            // from y=40 to y=65 with a 21-pixel combo gives top (40 + 65 - 21) / 2 = 42, and a
            // 100-pixel column gives width 96.
            try
            {
                // Set ComboBox Bound
                Rectangle newbound = new Rectangle(orgBound.Left + EditorPadding,
                                                (orgBound.Top + orgBound.Bottom - data.Combo.Height) / 2,
                                                orgBound.Width - 2 * EditorPadding,
                                                data.Combo.Height);
                // A column narrower than twice the padding would give zero or negative width, so
                // the combo is kept at least 8 pixels wide.
                newbound.Width = Math.Max(8, newbound.Width);

                // Set ComboBox Position and Value
                data.Combo.Bounds = newbound;
                SuppressEdit = true;
                string Value = Items[selectedIndex].SubItems[data.ColumnIndex].Text;
                // Text that is not one of the choices shows as a combo with no selection.
                if (data.Choices.Contains(Value))
                {
                    data.Combo.Text = Value;
                }
                else
                {
                    data.Combo.SelectedIndex = -1;
                }
                SuppressEdit = false;
            }
            catch
            {
            }

            // Show ComboBox
            data.Combo.Show();
        }
        return true;
    }

    private void HideComboBox()
    {
        try
        {
            foreach (CellEditor data in _lstControl)
            {
                // Hide ComboBox
                data.Combo.Hide();
            }
        }
        catch
        {
        }
    }

    private void ExtendSubItems()
    {
        try
        {
            // Rows with fewer subitems than columns are padded with empty text so that
            // SubItems[ColumnIndex] exists for every editor column.
            while (Items[selectedIndex].SubItems.Count < Columns.Count)
            {
                Items[selectedIndex].SubItems.Add(string.Empty);
            }
        }
        catch
        {
        }
    }

    private int CalcMaxSize(IEnumerable<string> list, int original)
    {
        string maxStr = string.Empty;
        foreach (string str in list)
        {
            // Picks the longest choice by character count, not by drawn width, and measures it in
            // the list's font with 16 pixels added; with no non-empty choice the combo's current
            // width is kept.
            if (str != null && maxStr.Length < str.Length)
                maxStr = str;
        }

        if (string.IsNullOrEmpty(maxStr))
            return original;

        using (Graphics graphics = CreateGraphics())
            return (int)(graphics.MeasureString(maxStr, this.Font).Width + 16);
    }

    #endregion
    #endregion
}
