/*
 * Shows one checkable row per column of the settings' grid, where the user can include or exclude
 * a column and edit its name and value kind. LoadContent rebuilds the public Fields list and the
 * list view items so that Fields[i], item i and grid header i describe the same column. Selecting
 * a row copies that field into the name box and type list under mIgnoreControlChanged, and edits
 * in those editors write back to Fields and redraw the row. The edit handlers are attached only by
 * the constructor taking settings, so a page built with the plain constructor records no edits.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

// Field list settings page.
public sealed class FieldListPanel : PanelBase
{
	// Settings.
	private ProfileSettings mSettings;
	// While true, ignore control changed events.
	private bool mIgnoreControlChanged = false;

	// Component designer.
	private System.ComponentModel.IContainer components;

	// Controls.
	private System.Windows.Forms.Label LabelFields;
	private System.Windows.Forms.Label LabelName;
	private System.Windows.Forms.TextBox TextName;
	private System.Windows.Forms.Label LabelType;
	private IntComboBox ListType;
	private System.Windows.Forms.ListView ListFields;
	private System.Windows.Forms.ColumnHeader ColumnName;
	private System.Windows.Forms.ColumnHeader ColumnType;

	// Field definitions.
	public List<FieldItem> Fields = new List<FieldItem>();

	// Constructor.
	public FieldListPanel()
	{
		// Begin initialization.
		InitializeComponent();

		// Texts.
		Title = "Fields";
		Description = "Select the columns to use and their value types.";
	}
	// Constructor.
	public FieldListPanel(ProfileSettings value)
		: this()
	{
		mSettings = value;

		// Attach events.
		ListFields.SelectedIndexChanged += FieldListPanel_ListFields_SelectedIndexChanged;
		ListFields.ItemCheck += FieldListPanel_ListFields_ItemCheck;
		TextName.TextChanged += FieldListPanel_TextName_TextChanged;
		ListType.SelectedIndexChanged += FieldListPanel_ListType_SelectedIndexChanged;
	}

	// Settings.
	public ProfileSettings GetSettings()
	{
		return mSettings;
	}
	// Settings.
	public void SetSettings(ProfileSettings settings)
	{
		mSettings = settings;
	}

	// Initialize control data.
	public override void LoadContent()
	{
		// Build field list.
		Fields.Clear();
		// Names default to "Column n", counting from 1, so an unnamed third header becomes "Column
		// 3"; every field starts included and typed as text.
		for (int ff = 0; ff < mSettings.Grid.GetHeaders().Count; ff++)
		{
			// Name.
			string sName = mSettings.Grid.GetHeaders()[ff].Text;
			if (String.IsNullOrEmpty(sName))
				sName = "Column " + (1 + ff).ToString();

			// Add.
			FieldItem fItem = new FieldItem();
			fItem.Name = sName;
			fItem.Kind = FieldKind.String;
			fItem.IsIncluded = true;
			Fields.Add(fItem);
		}

		// Value types.
		ListType.BeginUpdate();
		ListType.Items.Clear();
		// Each item stores the FieldKind cast to int, which the type handler casts back.
		ListType.AddItem("Text", (int)FieldKind.String);
		ListType.AddItem("Integer", (int)FieldKind.Integer);
		ListType.AddItem("Number", (int)FieldKind.Number);
		ListType.AddItem("Date", (int)FieldKind.Date);
		ListType.AddItem("Boolean", (int)FieldKind.Boolean);
		ListType.EndUpdate();

		// Field view.
		ListFields.BeginUpdate();
		ListFields.Items.Clear();
		// This loop also writes the default name into empty grid headers themselves, so
		// LoadContent changes the grid.
		for (int ff = 0; ff < mSettings.Grid.GetHeaders().Count; ff++)
		{
			// Default header name.
			if (String.IsNullOrEmpty(mSettings.Grid.GetHeaders()[ff].Text))
				mSettings.Grid.GetHeaders()[ff].Text = "Column " + (1 + ff).ToString();

			// Add.
			ListFields.Items.Add(new ListViewItem());
			// UpdateItem runs after Add because it finds the field through item.Index, which is
			// only valid once the item is in the list.
			FieldListPanel_UpdateItem(ListFields.Items[ff]);
		}
		// Selecting index 0 raises the selection handler, which fills the name and type editors;
		// with an empty grid there is no item 0 to select, and the editors stay empty.
		if (ListFields.Items.Count > 0)
			ListFields.SelectedIndices.Add(0);
		ListFields.EndUpdate();
	}
	// Validate control data.
	public override bool Validate()
	{
		return true;
	}

	// Selected field changed.
	private void FieldListPanel_ListFields_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Disable control events
		mIgnoreControlChanged = true;

		// Current field.
		int ii = FieldListPanel_GetSelectedIndex();
		if (ii < 0)
		{
			// Nothing selected.
			TextName.Text = String.Empty;
			ListType.SelectByValue(0);
			TextName.Enabled = ListType.Enabled = false;
		}
		else
		{
			// Show field.
			TextName.Text = Fields[ii].Name;
			// SelectByValue raises the type list's change event; the ignore flag keeps it from
			// writing back the kind just read.
			ListType.SelectByValue((int)Fields[ii].Kind);
			TextName.Enabled = ListType.Enabled = true;
		}

		// Enable control events
		mIgnoreControlChanged = false;
	}
	// Field checked or unchecked.
	private void FieldListPanel_ListFields_ItemCheck(object sender, ItemCheckEventArgs e)
	{
		// Test.
		int ii = e.Index;
		// Toggles write the new check state into the field at the same index, and are dropped
		// while the flag is set.
		if (ii < 0 || mIgnoreControlChanged)
			return;

		// Save.
		Fields[ii].IsIncluded = e.NewValue == CheckState.Checked;
	}
	// Field name changed.
	private void FieldListPanel_TextName_TextChanged(object sender, EventArgs e)
	{
		// Test.
		int ii = FieldListPanel_GetSelectedIndex();
		if (ii < 0 || mIgnoreControlChanged)
			return;

		// Save.
		Fields[ii].Name = TextName.Text;
		// Renames on each keystroke; only the field and the row change, and the grid header keeps
		// its text.
		FieldListPanel_UpdateItem(ListFields.Items[ii]);
	}
	// Field type changed.
	private void FieldListPanel_ListType_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Test.
		int ii = FieldListPanel_GetSelectedIndex();
		// A cleared or unselected type list gives index -1 and is ignored.
		if (ii < 0 || ListType.SelectedIndex < 0 || mIgnoreControlChanged)
			return;

		// Save.
		Fields[ii].Kind = (FieldKind)ListType.GetItemValue(ListType.SelectedIndex);
		FieldListPanel_UpdateItem(ListFields.Items[ii]);
	}

	// Selected field index.
	private int FieldListPanel_GetSelectedIndex()
	{
		if (ListFields.SelectedIndices.Count < 1)
			return -1;

		// MultiSelect is off, so at most one index exists and the first is the selected row.
		return ListFields.SelectedIndices[0];
	}
	// Show field in list item.
	private void FieldListPanel_UpdateItem(ListViewItem item)
	{
		// Field.
		FieldItem fItem = Fields[item.Index];
		item.Checked = fItem.IsIncluded;
		item.Text = fItem.Name;

		// Type column.
		if (item.SubItems.Count < 2)
		{
			// A new item has only its main subitem, so the type column is appended on the first
			// call and overwritten afterwards.
			item.SubItems.Add(fItem.Kind.ToString());
			return;
		}
		item.SubItems[1].Text = fItem.Kind.ToString();
	}

	// Clean up resources.
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
			components.Dispose();

		base.Dispose(disposing);
	}

	// Component initialization.
	private void InitializeComponent()
	{
		this.LabelFields = new System.Windows.Forms.Label();
		this.LabelName = new System.Windows.Forms.Label();
		this.TextName = new System.Windows.Forms.TextBox();
		this.LabelType = new System.Windows.Forms.Label();
		this.ListType = new IntComboBox();
		this.ListFields = new System.Windows.Forms.ListView();
		this.ColumnName = new System.Windows.Forms.ColumnHeader();
		this.ColumnType = new System.Windows.Forms.ColumnHeader();
		this.SuspendLayout();
		// 
		// LabelFields
		// 
		this.LabelFields.AutoSize = true;
		this.LabelFields.Location = new System.Drawing.Point(7, 10);
		this.LabelFields.Name = "LabelFields";
		this.LabelFields.Size = new System.Drawing.Size(47, 13);
		this.LabelFields.TabIndex = 0;
		this.LabelFields.Text = "Fields:";
		// 
		// LabelName
		// 
		this.LabelName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
		this.LabelName.AutoSize = true;
		this.LabelName.Location = new System.Drawing.Point(7, 179);
		this.LabelName.Name = "LabelName";
		this.LabelName.Size = new System.Drawing.Size(35, 13);
		this.LabelName.TabIndex = 2;
		this.LabelName.Text = "Name:";
		// 
		// TextName
		// 
		this.TextName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.TextName.Location = new System.Drawing.Point(10, 195);
		this.TextName.Name = "TextName";
		this.TextName.Size = new System.Drawing.Size(249, 20);
		this.TextName.TabIndex = 3;
		// 
		// LabelType
		// 
		this.LabelType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.LabelType.AutoSize = true;
		this.LabelType.Location = new System.Drawing.Point(262, 179);
		this.LabelType.Name = "LabelType";
		this.LabelType.Size = new System.Drawing.Size(31, 13);
		this.LabelType.TabIndex = 4;
		this.LabelType.Text = "Type";
		// 
		// ListType
		// 
		this.ListType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		this.ListType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ListType.FormattingEnabled = true;
		this.ListType.Location = new System.Drawing.Point(265, 195);
		this.ListType.Name = "ListType";
		this.ListType.Size = new System.Drawing.Size(121, 21);
		this.ListType.TabIndex = 5;
		// 
		// ListFields
		// 
		this.ListFields.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.ListFields.CheckBoxes = true;
		this.ListFields.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
		this.ColumnName,
		this.ColumnType});
		this.ListFields.FullRowSelect = true;
		this.ListFields.GridLines = true;
		this.ListFields.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.ListFields.HideSelection = false;
		this.ListFields.Location = new System.Drawing.Point(10, 26);
		this.ListFields.MultiSelect = false;
		this.ListFields.Name = "ListFields";
		this.ListFields.Size = new System.Drawing.Size(376, 144);
		this.ListFields.TabIndex = 1;
		this.ListFields.UseCompatibleStateImageBehavior = false;
		this.ListFields.View = System.Windows.Forms.View.Details;
		// 
		// ColumnName
		// 
		this.ColumnName.Text = "Name";
		this.ColumnName.Width = 250;
		// 
		// ColumnType
		// 
		this.ColumnType.Text = "Type";
		this.ColumnType.Width = 100;
		// 
		// FieldListPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.ListFields);
		this.Controls.Add(this.ListType);
		this.Controls.Add(this.LabelType);
		this.Controls.Add(this.TextName);
		this.Controls.Add(this.LabelName);
		this.Controls.Add(this.LabelFields);
		this.Name = "FieldListPanel";
		this.Size = new System.Drawing.Size(396, 226);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	// Field definition.
	public sealed class FieldItem
	{
		// Is it used?
		public bool IsIncluded;
		// Field name.
		public string Name;
		// Value type.
		public FieldKind Kind;

		// Constructor.
		public FieldItem()
		{}
	}
}
