using System;
using System.Collections.Generic;
using System.Windows.Forms;

/// <summary>
/// Import wizard: the calendar file and its codepage, then the fields to use; Finish makes one
/// record for each calendar event.
/// </summary>
public sealed class ImportWizardForm : Form
{
	Label labelTitle;
	Label labelDescription;
	Panel panelPage;
	Button buttonBack;
	Button buttonNext;
	Button buttonCancel;
	ProfileSettings profile = new ProfileSettings();
	FieldListPanel fieldPanel;
	PanelBase[] pages;
	int pageIndex;
	RecordList records = new RecordList();

	public ImportWizardForm()
	{
		InitializeComponent();

		fieldPanel = new FieldListPanel(profile);
		pages = new PanelBase[] { new EncodingPanel(profile), fieldPanel };
		buttonBack.Click += buttonBack_Click;
		buttonNext.Click += buttonNext_Click;
		buttonCancel.Click += buttonCancel_Click;
		buttonCancel.Text = Localization.Translator.Translate("cancel", "Cancel");
		buttonBack.Text = Localization.Translator.Translate("back", "< Back");
		ShowPage(0);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing) {
			// Pages not on screen are not in the form's Controls, so the form would not dispose
			// them; each page is disposed here.
			foreach (PanelBase page in pages)
				page.Dispose();
		}
		base.Dispose(disposing);
	}

	void InitializeComponent()
	{
		this.labelTitle = new Label();
		this.labelDescription = new Label();
		this.panelPage = new Panel();
		this.buttonBack = new Button();
		this.buttonNext = new Button();
		this.buttonCancel = new Button();
		this.SuspendLayout();
		// 
		// labelTitle
		// 
		this.labelTitle.AutoSize = true;
		this.labelTitle.Font = new System.Drawing.Font(this.Font, System.Drawing.FontStyle.Bold);
		this.labelTitle.Location = new System.Drawing.Point(12, 9);
		this.labelTitle.Name = "labelTitle";
		this.labelTitle.TabIndex = 0;
		// 
		// labelDescription
		// 
		this.labelDescription.AutoSize = true;
		this.labelDescription.Location = new System.Drawing.Point(12, 28);
		this.labelDescription.Name = "labelDescription";
		this.labelDescription.TabIndex = 1;
		// 
		// panelPage
		// 
		this.panelPage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.panelPage.Location = new System.Drawing.Point(12, 50);
		this.panelPage.Name = "panelPage";
		this.panelPage.Size = new System.Drawing.Size(396, 226);
		this.panelPage.TabIndex = 2;
		// 
		// buttonBack
		// 
		this.buttonBack.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.buttonBack.Location = new System.Drawing.Point(171, 285);
		this.buttonBack.Name = "buttonBack";
		this.buttonBack.Size = new System.Drawing.Size(75, 23);
		this.buttonBack.TabIndex = 3;
		this.buttonBack.Text = "< Back";
		this.buttonBack.UseVisualStyleBackColor = true;
		// 
		// buttonNext
		// 
		this.buttonNext.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.buttonNext.Location = new System.Drawing.Point(252, 285);
		this.buttonNext.Name = "buttonNext";
		this.buttonNext.Size = new System.Drawing.Size(75, 23);
		this.buttonNext.TabIndex = 4;
		this.buttonNext.Text = "Next >";
		this.buttonNext.UseVisualStyleBackColor = true;
		// 
		// buttonCancel
		// 
		this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
		this.buttonCancel.Location = new System.Drawing.Point(333, 285);
		this.buttonCancel.Name = "buttonCancel";
		this.buttonCancel.Size = new System.Drawing.Size(75, 23);
		this.buttonCancel.TabIndex = 5;
		this.buttonCancel.Text = "Cancel";
		this.buttonCancel.UseVisualStyleBackColor = true;
		// 
		// ImportWizardForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(420, 320);
		this.Controls.Add(this.buttonCancel);
		this.Controls.Add(this.buttonNext);
		this.Controls.Add(this.buttonBack);
		this.Controls.Add(this.panelPage);
		this.Controls.Add(this.labelDescription);
		this.Controls.Add(this.labelTitle);
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(436, 358);
		this.Name = "ImportWizardForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = FormStartPosition.CenterParent;
		this.Text = "Import";
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	public RecordList GetRecords()
	{
		return records;
	}

	void ShowPage(int index)
	{
		pageIndex = index;
		PanelBase page = pages[index];
		// Clear only removes the page and does not dispose it, so Back can show the same page
		// instance again.
		panelPage.Controls.Clear();
		page.Dock = DockStyle.Fill;
		panelPage.Controls.Add(page);
		labelTitle.Text = page.Title;
		labelDescription.Text = page.Description;
		// LoadContent runs each time a page is shown, including when returning with Back.
		page.LoadContent();
		buttonBack.Enabled = index > 0;
		buttonNext.Text = index == pages.Length - 1 ? Localization.Translator.Translate("finish", "Finish") : Localization.Translator.Translate("next", "Next >");
	}

	/// <summary>
	/// One record for each grid row from the included fields: the first Date field gives Time,
	/// the String fields in order give FirstName, Group and Memo.
	/// </summary>
	public static RecordList MakeRecords(GridModel grid, List<FieldListPanel.FieldItem> fields)
	{
		RecordList result = new RecordList();
		for (int row = 0; row < grid.GetRowCount(); row++)
		{
			TimestampedRecord record = new TimestampedRecord();
			List<string> texts = new List<string>();
			bool dateFound = false;
			for (int column = 0; column < fields.Count; column++)
			{
				// Column i of the grid must match fields[i]. The cell is read even for excluded
				// fields.
				object value = grid.GetCellAt(row, column).Value;
				if (!fields[column].IsIncluded)
					continue;
				// Only the first included Date field counts, even if its value is not a DateTime;
				// Time then keeps the new record's default. Later Date fields are neither used as
				// the date nor added to the texts.
				if (fields[column].Kind == FieldKind.Date && !dateFound) {
					dateFound = true;
					if (value is DateTime)
						record.Time = (DateTime)value;
				}
				else if (fields[column].Kind == FieldKind.String)
					texts.Add(Convert.ToString(value));
			}
			// With fewer than three texts the remaining properties keep their defaults; texts past
			// the third are dropped.
			if (texts.Count > 0)
				record.FirstName = texts[0];
			if (texts.Count > 1)
				record.Group = texts[1];
			if (texts.Count > 2)
				record.Memo = texts[2];
			result.Add(record);
		}
		return result;
	}

	void buttonBack_Click(object sender, EventArgs e)
	{
		ShowPage(pageIndex - 1);
	}

	void buttonNext_Click(object sender, EventArgs e)
	{
		if (!pages[pageIndex].Validate())
			return;
		// The grid is loaded when leaving the first page, so the field page reads the file and
		// codepage just chosen. A file with no events keeps the wizard on the first page.
		if (pageIndex == 0 && profile.LoadGrid() < 1) {
			MessageBox.Show(this, Localization.Translator.Translate("noevents", "The file holds no calendar events."), Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			return;
		}
		if (pageIndex < pages.Length - 1) {
			ShowPage(pageIndex + 1);
			return;
		}
		// Records are built only on Finish; after Cancel, GetRecords returns the empty list from
		// the field initializer.
		records = MakeRecords(profile.Grid, fieldPanel.Fields);
		DialogResult = DialogResult.OK;
		Close();
	}

	void buttonCancel_Click(object sender, EventArgs e)
	{
		DialogResult = DialogResult.Cancel;
		Close();
	}
}
