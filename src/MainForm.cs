using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;

/// <summary>
/// Main window: the records with a calendar, a filtered list, reminders, import and export.
/// </summary>
public sealed class MainForm : Form
{
	IContainer components;
	ToolStrip toolStrip;
	ToolStripButton buttonNew;
	ToolStripButton buttonEdit;
	ToolStripButton buttonImport;
	ToolStripButton buttonExport;
	ToolStripButton buttonStartup;
	HighlightedToolStripTextBox textBoxFilter;
	MonthCalendar monthCalendar;
	SelectableListView listViewRecords;
	ColumnHeader columnFirstName;
	ColumnHeader columnTime;
	ColumnHeader columnGroup;
	ColumnHeader columnMemo;
	Timer timerReminder;
	AppSettings settings = new AppSettings();
	RecordList records = new RecordList();
	List<ReminderRule> rules = new List<ReminderRule>();
	string settingsFile;
	string recordsFile;

	/// <summary>
	/// Loads the settings file, then the records file: args[0], else the last file, else
	/// records.xml beside the settings file.
	/// </summary>
	public MainForm(string settingsFile, string[] args)
	{
		InitializeComponent();
		ApplyLocalizedText();

		this.settingsFile = settingsFile;
		XmlDocument document = LoadDocument(settingsFile);
		if (document != null)
			settings.Load(document.DocumentElement);

		// A command-line path is made absolute before it is stored as the last file, so a later
		// start from another working directory opens the same file.
		recordsFile = args.Length > 0 ? Path.GetFullPath(args[0]) : settings.GetLastFile();
		if (string.IsNullOrEmpty(recordsFile))
			recordsFile = Path.Combine(Path.GetDirectoryName(settingsFile), "records.xml");
		// The path is stored even when the file does not exist yet; SaveFiles creates it on close.
		settings.SetLastFile(recordsFile);
		document = LoadDocument(recordsFile);
		if (document != null)
			records.LoadRecords(document.DocumentElement);
		// Records and rules are kept one to one; AddRecord adds to both, and new records must go
		// through it to get reminders.
		foreach (TimestampedRecord record in records)
			rules.Add(new ReminderRule(record));

		// The stored number is cast straight to Day, so it must lie within that enum's range.
		monthCalendar.FirstDayOfWeek = (Day)settings.GetFirstDayOfWeek();
		// The calendar shows that many months side by side in one row.
		monthCalendar.CalendarDimensions = new System.Drawing.Size(settings.GetMonthsToShow(), 1);
		buttonStartup.Checked = RegistryHelper.GetRegistryStatus(Application.ProductName) == 1;

		buttonNew.Click += buttonNew_Click;
		buttonEdit.Click += buttonEdit_Click;
		buttonImport.Click += buttonImport_Click;
		buttonExport.Click += buttonExport_Click;
		buttonStartup.Click += buttonStartup_Click;
		textBoxFilter.TextChanged += textBoxFilter_TextChanged;
		// Double-click reuses the edit handler, which works from the selected row, not from the
		// sender.
		listViewRecords.DoubleClick += buttonEdit_Click;
		listViewRecords.AddCellEdited(listViewRecords_CellEdited);
		timerReminder.Tick += timerReminder_Tick;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null) {
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	void InitializeComponent()
	{
		this.components = new Container();
		this.toolStrip = new ToolStrip();
		this.buttonNew = new ToolStripButton();
		this.buttonEdit = new ToolStripButton();
		this.buttonImport = new ToolStripButton();
		this.buttonExport = new ToolStripButton();
		this.buttonStartup = new ToolStripButton();
		this.textBoxFilter = new HighlightedToolStripTextBox();
		this.monthCalendar = new MonthCalendar();
		this.listViewRecords = new SelectableListView();
		this.columnFirstName = new ColumnHeader();
		this.columnTime = new ColumnHeader();
		this.columnGroup = new ColumnHeader();
		this.columnMemo = new ColumnHeader();
		this.timerReminder = new Timer(this.components);
		this.toolStrip.SuspendLayout();
		this.SuspendLayout();
		// 
		// toolStrip
		// 
		this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
		this.toolStrip.Items.AddRange(new ToolStripItem[] {
		this.buttonNew,
		this.buttonEdit,
		this.buttonImport,
		this.buttonExport,
		this.buttonStartup,
		this.textBoxFilter});
		this.toolStrip.Location = new System.Drawing.Point(0, 0);
		this.toolStrip.Name = "toolStrip";
		this.toolStrip.Size = new System.Drawing.Size(624, 25);
		this.toolStrip.TabIndex = 0;
		// 
		// buttonNew
		// 
		this.buttonNew.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.buttonNew.Name = "buttonNew";
		this.buttonNew.Text = "New";
		// 
		// buttonEdit
		// 
		this.buttonEdit.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.buttonEdit.Name = "buttonEdit";
		this.buttonEdit.Text = "Edit";
		// 
		// buttonImport
		// 
		this.buttonImport.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.buttonImport.Name = "buttonImport";
		this.buttonImport.Text = "Import...";
		// 
		// buttonExport
		// 
		this.buttonExport.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.buttonExport.Name = "buttonExport";
		this.buttonExport.Text = "Export...";
		// 
		// buttonStartup
		// 
		this.buttonStartup.CheckOnClick = true;
		this.buttonStartup.DisplayStyle = ToolStripItemDisplayStyle.Text;
		this.buttonStartup.Name = "buttonStartup";
		this.buttonStartup.Text = "Start with Windows";
		// 
		// textBoxFilter
		// 
		this.textBoxFilter.Name = "textBoxFilter";
		this.textBoxFilter.Size = new System.Drawing.Size(150, 25);
		this.textBoxFilter.TextBox.MinimumSize = new System.Drawing.Size(150, 0);
		// 
		// monthCalendar
		// 
		this.monthCalendar.Dock = DockStyle.Left;
		this.monthCalendar.Name = "monthCalendar";
		this.monthCalendar.TabIndex = 1;
		// 
		// listViewRecords
		// 
		this.listViewRecords.Columns.AddRange(new ColumnHeader[] {
		this.columnFirstName,
		this.columnTime,
		this.columnGroup,
		this.columnMemo});
		this.listViewRecords.Dock = DockStyle.Fill;
		this.listViewRecords.Name = "listViewRecords";
		this.listViewRecords.TabIndex = 2;
		// 
		// columnFirstName
		// 
		this.columnFirstName.Text = "First name";
		this.columnFirstName.Width = 150;
		// 
		// columnTime
		// 
		this.columnTime.Text = "Date";
		this.columnTime.Width = 100;
		// 
		// columnGroup
		// 
		this.columnGroup.Text = "Group";
		this.columnGroup.Width = 120;
		// 
		// columnMemo
		// 
		this.columnMemo.Text = "Memo";
		this.columnMemo.Width = 220;
		// 
		// timerReminder
		// 
		this.timerReminder.Interval = 60000;
		// 
		// MainForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(624, 441);
		this.Controls.Add(this.listViewRecords);
		this.Controls.Add(this.monthCalendar);
		this.Controls.Add(this.toolStrip);
		this.Name = "MainForm";
		this.StartPosition = FormStartPosition.CenterScreen;
		this.Text = "Birthdays and memorial days";
		this.toolStrip.ResumeLayout(false);
		this.toolStrip.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	public void ApplyLocalizedText()
	{
		this.Text = Localization.Translator.Translate("maintitle", "Birthdays and memorial days");
		buttonNew.Text = Localization.Translator.Translate("new", "New");
		buttonEdit.Text = Localization.Translator.Translate("edit", "Edit");
		buttonImport.Text = Localization.Translator.Translate("import", "Import...");
		buttonExport.Text = Localization.Translator.Translate("export", "Export...");
		buttonStartup.Text = Localization.Translator.Translate("startup", "Start with Windows");
		columnFirstName.Text = Localization.Translator.Translate("firstname", "First name");
		columnTime.Text = Localization.Translator.Translate("date", "Date");
		columnGroup.Text = Localization.Translator.Translate("group", "Group");
		columnMemo.Text = Localization.Translator.Translate("memo", "Memo");
	}

	public RecordList GetRecords()
	{
		return records;
	}

	/// <summary>
	/// Null when the file does not exist.
	/// </summary>
	static XmlDocument LoadDocument(string fileName)
	{
		if (!File.Exists(fileName))
			return null;
		XmlDocument document = new XmlDocument();
		document.Load(fileName);
		return document;
	}

	/// <summary>
	/// Writes the settings and the records, each inside a root element.
	/// </summary>
	public void SaveFiles()
	{
		Directory.CreateDirectory(Path.GetDirectoryName(settingsFile));
		// Both fragments are wrapped verbatim in a root element, so ToConfigString and
		// SerializeAll must return escaped element text; LoadDocument reads the files back with
		// XmlDocument.Load.
		File.WriteAllText(settingsFile, "<settings>" + settings.ToConfigString() + "</settings>");
		File.WriteAllText(recordsFile, "<records>" + records.SerializeAll() + "</records>");
	}

	void AddRecord(TimestampedRecord record)
	{
		records.Add(record);
		rules.Add(new ReminderRule(record));
	}

	/// <summary>
	/// Lists the records whose name holds the filter text, bolds their days and offers the groups
	/// in use in the group column.
	/// </summary>
	void RefreshRecords()
	{
		List<DateTime> days = new List<DateTime>();
		listViewRecords.BeginUpdate();
		listViewRecords.Items.Clear();
		foreach (TimestampedRecord record in records)
		{
			// Days are collected before the filter runs, so the calendar bolds every record's day,
			// not only the ones listed.
			days.Add(record.Time);
			// The filter is matched against FirstName only; an empty filter lists every record.
			if (textBoxFilter.Text.Length > 0 && TextUtil.CountOccurrences(record.FirstName, textBoxFilter.Text) < 1)
				continue;
			ListViewItem item = new ListViewItem(new string[] { record.FirstName, record.Time.ToShortDateString(), record.Group, record.Memo });
			// The Tag holds the stored record itself, so edits made from the list change the same
			// object that gets saved.
			item.Tag = record;
			listViewRecords.Items.Add(item);
		}
		listViewRecords.EndUpdate();
		// AnnuallyBoldedDates ignores the year, so a birth year in the past still bolds that day
		// every year.
		monthCalendar.AnnuallyBoldedDates = days.ToArray();
		// The editors are rebuilt so that the group column offers groups added since the last
		// refresh.
		listViewRecords.ClearEditors();
		listViewRecords.AddEditor(columnGroup.Index, GetGroups());
	}

	List<string> GetGroups()
	{
		List<string> groups = new List<string>();
		foreach (TimestampedRecord record in records)
		{
			// Groups are returned in first-seen order with no duplicates, using case-sensitive
			// comparison; empty groups are skipped. Group must not be null here.
			if (record.Group.Length > 0 && !groups.Contains(record.Group))
				groups.Add(record.Group);
		}
		return groups;
	}

	/// <summary>
	/// Only these four properties are copied between the stored record and the dialog's entry.
	/// </summary>
	static void CopyRecord(TimestampedRecord source, TimestampedRecord target)
	{
		target.FirstName = source.FirstName;
		target.Time = source.Time;
		target.Group = source.Group;
		target.Memo = source.Memo;
	}

	/// <summary>
	/// The records whose reminders are due; each one's last run is set to now.
	/// </summary>
	public List<TimestampedRecord> CheckReminders(DateTime now)
	{
		List<TimestampedRecord> due = new List<TimestampedRecord>();
		foreach (ReminderRule rule in rules)
		{
			// SetLastRun is called for each due rule as it is found, before the next rule is
			// checked.
			if (rule.IsDue(now)) {
				due.Add(rule.GetRecord());
				rule.SetLastRun(now);
			}
		}
		return due;
	}

	/// <summary>
	/// One calendar event for each record.
	/// </summary>
	public bool ExportRecords(string fileName)
	{
		List<CalendarEvent> events = new List<CalendarEvent>();
		foreach (TimestampedRecord record in records)
		{
			CalendarEvent calendarEvent = new CalendarEvent();
			calendarEvent.Summary = record.FirstName;
			calendarEvent.Start = record.Time;
			calendarEvent.Location = record.Group;
			calendarEvent.Description = record.Memo;
			events.Add(calendarEvent);
		}
		// The result of WriteFile is returned unchanged; the export button ignores it.
		return CalendarFile.WriteFile(fileName, events);
	}

	protected override void OnLoad(EventArgs e)
	{
		base.OnLoad(e);
		RefreshRecords();
	}

	protected override void OnShown(EventArgs e)
	{
		base.OnShown(e);
		timerReminder.Start();
		// Calling the handler once shows the reminders that are due right away, instead of after
		// the first 60000 ms interval.
		timerReminder_Tick(this, e);
	}

	protected override void OnFormClosing(FormClosingEventArgs e)
	{
		base.OnFormClosing(e);
		// The files are saved on every close attempt, even one that a handler cancels.
		SaveFiles();
	}

	void timerReminder_Tick(object sender, EventArgs e)
	{
		string names = string.Empty;
		foreach (TimestampedRecord record in CheckReminders(DateTime.Now))
			names += record.FirstName + " (" + record.Time.ToShortDateString() + ")" + Environment.NewLine;
		if (names.Length > 0)
			MessageBox.Show(this, names, Localization.Translator.Translate("reminder", "Reminder"), MessageBoxButtons.OK, MessageBoxIcon.Information);
	}

	void textBoxFilter_TextChanged(object sender, EventArgs e)
	{
		RefreshRecords();
	}

	void listViewRecords_CellEdited(int row, int column, int selectedIndex, string value)
	{
		((TimestampedRecord)listViewRecords.Items[row].Tag).Group = value;
	}

	void buttonNew_Click(object sender, EventArgs e)
	{
		using (EntryEditForm form = new EntryEditForm()) {
			form.SetOptions(GetGroups());
			// Returning inside the using still disposes the dialog.
			if (form.ShowDialog(this) != DialogResult.OK)
				return;
			AddRecord(form.GetEntry());
		}
		RefreshRecords();
	}

	void buttonEdit_Click(object sender, EventArgs e)
	{
		int row = listViewRecords.GetSelectedRow();
		if (row < 0)
			return;
		TimestampedRecord record = (TimestampedRecord)listViewRecords.Items[row].Tag;
		using (EntryEditForm form = new EntryEditForm()) {
			form.SetOptions(GetGroups());
			// The dialog edits its own entry; the stored record is changed only when OK is
			// pressed.
			CopyRecord(record, form.GetEntry());
			if (form.ShowDialog(this) != DialogResult.OK)
				return;
			CopyRecord(form.GetEntry(), record);
		}
		RefreshRecords();
	}

	void buttonImport_Click(object sender, EventArgs e)
	{
		using (ImportWizardForm form = new ImportWizardForm()) {
			if (form.ShowDialog(this) != DialogResult.OK)
				return;
			foreach (TimestampedRecord record in form.GetRecords())
				AddRecord(record);
		}
		RefreshRecords();
	}

	void buttonExport_Click(object sender, EventArgs e)
	{
		using (SaveFileDialog dialog = new SaveFileDialog()) {
			dialog.Filter = Localization.Translator.Translate("calendarfilter", "Calendar files (*.ics)|*.ics|All files (*.*)|*.*");
			if (dialog.ShowDialog(this) == DialogResult.OK)
				ExportRecords(dialog.FileName);
		}
	}

	void buttonStartup_Click(object sender, EventArgs e)
	{
		// CheckOnClick has already toggled Checked by the time Click runs, so the new state is
		// written.
		RegistryHelper.ApplyRegistryValue(Application.ProductName, Application.ExecutablePath, buttonStartup.Checked);
	}
}
