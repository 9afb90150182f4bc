/*
 * Lets the user choose a calendar file and the codepage used to read it, and shows a read-only
 * preview of the text the settings yield. Every edit goes straight into the shared ProfileSettings
 * object, which must be supplied through the constructor or SetSettings before LoadContent runs,
 * because each handler reads it. LoadContent fills the codepage list once, selects the stored
 * codepage with change events suppressed, then previews. The file button and the codepage list
 * each write their value into the settings and refresh the preview, and Validate only requires a
 * non-empty file name.
 */
using System;
using System.Text;

// File and codepage settings page.
public sealed class EncodingPanel : PanelBase, IEntryDialog
{
	// Component designer.
	private System.ComponentModel.IContainer components;

	// Controls.
	private System.Windows.Forms.Label LabelFile;
	private System.Windows.Forms.TextBox TextFile;
	private System.Windows.Forms.Button ButtonFile;
	private System.Windows.Forms.Label LabelEncoding;
	/// <summary>
	/// Each item pairs an encoding's display name with its codepage number; a Default entry with
	/// value -1 sits at index 0.
	/// </summary>
	private IntComboBox ListEncoding;
	private System.Windows.Forms.Label LabelPreview;
	private ExtendedTextBox TextPreview;

	// Settings.
	private ProfileSettings mSettings;
	// File dialog.
	private System.Windows.Forms.OpenFileDialog dlgFile = null;
	// While true, ignore control changed events.
	private bool mIgnoreControlChanged = false;

	// Constructor.
	public EncodingPanel()
	{
		// Begin initialization.
		InitializeComponent();

		// Texts.
		ApplyLabels();

		// Attach events.
		ButtonFile.Click += EncodingPanel_ButtonFile_Click;
		// The handler ignores changes while mIgnoreControlChanged is set, so selections made by
		// LoadContent never overwrite the stored codepage.
		ListEncoding.SelectedIndexChanged += EncodingPanel_ListEncoding_SelectedIndexChanged;
	}
	// Constructor.
	public EncodingPanel(ProfileSettings value)
		: this()
	{
		// The page keeps the caller's object itself, and file and codepage choices are written
		// into it directly.
		mSettings = value;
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
		this.LabelFile = new System.Windows.Forms.Label();
		this.TextFile = new System.Windows.Forms.TextBox();
		this.ButtonFile = new System.Windows.Forms.Button();
		this.LabelEncoding = new System.Windows.Forms.Label();
		this.ListEncoding = new IntComboBox();
		this.LabelPreview = new System.Windows.Forms.Label();
		this.TextPreview = new ExtendedTextBox();
		this.SuspendLayout();
		// 
		// LabelFile
		// 
		this.LabelFile.AutoSize = true;
		this.LabelFile.Location = new System.Drawing.Point(7, 10);
		this.LabelFile.Name = "LabelFile";
		this.LabelFile.Size = new System.Drawing.Size(145, 13);
		this.LabelFile.TabIndex = 0;
		this.LabelFile.Text = "Text file with calendar definition or URI:";
		// 
		// TextFile
		// 
		this.TextFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.TextFile.Location = new System.Drawing.Point(10, 26);
		this.TextFile.Name = "TextFile";
		this.TextFile.ReadOnly = true;
		this.TextFile.Size = new System.Drawing.Size(340, 20);
		this.TextFile.TabIndex = 1;
		// 
		// ButtonFile
		// 
		this.ButtonFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.ButtonFile.Location = new System.Drawing.Point(356, 26);
		this.ButtonFile.Name = "ButtonFile";
		this.ButtonFile.Size = new System.Drawing.Size(30, 20);
		this.ButtonFile.TabIndex = 2;
		this.ButtonFile.Text = "...";
		this.ButtonFile.UseVisualStyleBackColor = true;
		// 
		// LabelEncoding
		// 
		this.LabelEncoding.AutoSize = true;
		this.LabelEncoding.Location = new System.Drawing.Point(7, 59);
		this.LabelEncoding.Name = "LabelEncoding";
		this.LabelEncoding.Size = new System.Drawing.Size(109, 13);
		this.LabelEncoding.TabIndex = 3;
		this.LabelEncoding.Text = "File codepage:";
		// 
		// ListEncoding
		// 
		this.ListEncoding.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.ListEncoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.ListEncoding.FormattingEnabled = true;
		this.ListEncoding.Location = new System.Drawing.Point(10, 75);
		this.ListEncoding.Name = "ListEncoding";
		this.ListEncoding.Size = new System.Drawing.Size(376, 21);
		this.ListEncoding.TabIndex = 4;
		// 
		// LabelPreview
		// 
		this.LabelPreview.AutoSize = true;
		this.LabelPreview.Location = new System.Drawing.Point(7, 109);
		this.LabelPreview.Name = "LabelPreview";
		this.LabelPreview.Size = new System.Drawing.Size(91, 13);
		this.LabelPreview.TabIndex = 5;
		this.LabelPreview.Text = "Preview:";
		// 
		// TextPreview
		// 
		this.TextPreview.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.TextPreview.Location = new System.Drawing.Point(10, 125);
		this.TextPreview.Multiline = true;
		this.TextPreview.Name = "TextPreview";
		this.TextPreview.ReadOnly = true;
		this.TextPreview.Size = new System.Drawing.Size(376, 91);
		this.TextPreview.TabIndex = 6;
		this.TextPreview.WordWrap = false;
		// 
		// EncodingPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.TextPreview);
		this.Controls.Add(this.LabelPreview);
		this.Controls.Add(this.ListEncoding);
		this.Controls.Add(this.LabelEncoding);
		this.Controls.Add(this.ButtonFile);
		this.Controls.Add(this.TextFile);
		this.Controls.Add(this.LabelFile);
		this.Name = "EncodingPanel";
		this.Size = new System.Drawing.Size(396, 226);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	// Settings.
	public ProfileSettings GetSettings()
	{
		return mSettings;
	}
	// Settings.
	public void SetSettings(ProfileSettings settings)
	{
		// Swapping settings does not refresh the controls; LoadContent must run again to show the
		// new values.
		mSettings = settings;
	}

	// Initialize control data.
	public override void LoadContent()
	{
		// Disable control events
		mIgnoreControlChanged = true;

		// File name.
		TextFile.Text = mSettings.FileName;

		// Encoding names.
		if (ListEncoding.Items.Count < 1)
			EncodingPanel_FillCodePages();

		// Select it.
		EncodingPanel_SelectCodePage();

		// Focus.
		ButtonFile.Select();

		// Enable control events
		mIgnoreControlChanged = false;

		// Preview.
		EncodingPanel_PreviewText();
	}
	// Validate control data.
	public override bool Validate()
	{
		// Test.
		if (String.IsNullOrEmpty(mSettings.FileName))
		{
			// Say.
			string sMessage = Localization.Translator.Translate("CalendarMissingPath", "You must specify an existing file to work with.");
			// Only emptiness is checked, so any name set by the file dialog passes.
			string sTitle = Localization.Translator.Translate("CalendarMissingCaption", "Missing File");

			// Notify.
			System.Windows.Forms.MessageBox.Show(sMessage,
				sTitle,
				System.Windows.Forms.MessageBoxButtons.OK,
				System.Windows.Forms.MessageBoxIcon.Asterisk);

			// Invalid.
			return false;
		}

		// Valid.
		return true;
	}
	
	// User selecting new file.
	private void EncodingPanel_ButtonFile_Click(object sender, EventArgs e)
	{
		// Create dialog window.
		if (dlgFile == null)
		{
			// Created on the first click and reused afterwards, so the title and filter are
			// translated once.
			dlgFile = new System.Windows.Forms.OpenFileDialog();
			dlgFile.Title = Localization.Translator.Translate("CalendarDialogTitle", "Select File or URL");
			dlgFile.Filter = Localization.Translator.Translate("CalendarDialogFilter", "Text Files (.txt)|*.txt|All Files (*.*)|*.*");
		}
		// Prompt user.
		if (dlgFile.ShowDialog() != System.Windows.Forms.DialogResult.OK)
			return;

		// Set file name.
		TextFile.Text = mSettings.FileName = dlgFile.FileName;

		// Preview.
		EncodingPanel_PreviewText();
	}

	// User changing codepage.
	private void EncodingPanel_ListEncoding_SelectedIndexChanged(object sender, EventArgs e)
	{
		// Test events.
		if (mIgnoreControlChanged)
			return;

		// Selected index.
		if (ListEncoding.SelectedIndex >= 0)
			mSettings.CodePage = ListEncoding.GetItemValue(ListEncoding.SelectedIndex);

		// Preview.
		EncodingPanel_PreviewText();
	}

	// Fill code page list.
	private void EncodingPanel_FillCodePages()
	{
		// Freeze.
		ListEncoding.BeginUpdate();
		// Clear.
		ListEncoding.Items.Clear();

		// Read list.
		EncodingInfo[] aCodes = Encoding.GetEncodings();
		// Enumerate.
		for (int ff = 0; ff < aCodes.Length; ff++)
			// Add.
			ListEncoding.AddItem(aCodes[ff].DisplayName, aCodes[ff].CodePage);

		// Sort.
		ListEncoding.SortItems(false);

		// Default.
		ListEncoding.InsertItem(0, Localization.Translator.Translate("DefaultCodePage", "Default"), -1);

		// Set selected codepage.
		ListEncoding.SelectByValue(mSettings.CodePage);
		// Default selection.
		if (ListEncoding.SelectedIndex < 0)
			ListEncoding.SelectedIndex = 0;

		// Thaw.
		ListEncoding.EndUpdate();
	}
	// Select codepage.
	private void EncodingPanel_SelectCodePage()
	{
		// Find.
		for (int ff = 0; ff < ListEncoding.Items.Count; ff++)
		{
			// Found.
			if (ListEncoding.GetItemValue(ff) == mSettings.CodePage)
			{
				// Select.
				ListEncoding.SelectedIndex = ff;
				// If no item carries the stored codepage, the current selection stays, which after
				// a first fill is the Default entry.
				return;
			}
		}
	}

	// Preview the text.
	private void EncodingPanel_PreviewText()
	{
		// Source text.
		string sText = mSettings.GetText();
		// Selection.
		int iStart = TextPreview.SelectionStart;
		// The selection is captured before Text is replaced and put back only where it still fits:
		// with start 10, length 5 and a 12-character text, the start is restored but the length is
		// not, as 15 exceeds 12.
		int iLength = TextPreview.SelectionLength;

		// Set it.
		TextPreview.Text = sText;

		// Ensure.
		if (iStart < sText.Length)
			TextPreview.SelectionStart = iStart;

		// Ensure.
		if ((iStart + iLength) <= sText.Length)
			TextPreview.SelectionLength = iLength;

		// Label and preview.
		LabelPreview.Visible = TextPreview.Visible = !String.IsNullOrEmpty(TextFile.Text);
	}

	// Set translated texts.
	public void ApplyLabels()
	{
		// Page texts.
		Title = Localization.Translator.Translate("EncodingPanelTitle", "Select File or URL");
		// Runs from the constructor; calling it again re-translates the page and replaces the
		// designer's label texts.
		Description = Localization.Translator.Translate("EncodingPanelDescription", "Select the calendar file and its codepage.");

		// Labels.
		LabelFile.Text = Localization.Translator.Translate("EncodingPanelLabelFile", "Text file with calendar definition or URI:");
		LabelEncoding.Text = Localization.Translator.Translate("EncodingPanelLabelEncoding", "File codepage:");
		LabelPreview.Text = Localization.Translator.Translate("EncodingPanelLabelPreview", "Preview:");
	}
}
