/*
 * Exercises MainForm through its controls, found by name, against a records file written into a
 * fresh temporary folder that is deleted on dispose. The constructor takes a settings path and a
 * list of files. The tests cover filtering the list by name, editing a group cell through its
 * combo box editor, reminder checks and calendar export. They also cover the save-and-reopen
 * cycle, in which the next start opens the last records file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;

public class MainFormTests : IDisposable
{
    /// <summary>
    /// The folder name is unique per instance, and xUnit builds one instance per test, so tests
    /// never share files.
    /// </summary>
    readonly string folder = Path.Combine(Path.GetTempPath(), "ProgramTests." + Guid.NewGuid().ToString("N"));
    readonly string settingsFile;
    readonly string recordsFile;

    public MainFormTests()
    {
        Directory.CreateDirectory(folder);
        settingsFile = Path.Combine(folder, "settings", "settings.xml");
        recordsFile = Path.Combine(folder, "mine.xml");
        // The three records are Ann and Joanna in Family and Bob in Work, in this order, which the
        // index-based assertions below rely on.
        WriteRecords(recordsFile, RecordTests.Record("Ann", new DateTime(1990, 1, 1), "Family", ""), RecordTests.Record("Bob", new DateTime(1985, 12, 31), "Work", ""), RecordTests.Record("Joanna", new DateTime(2001, 6, 1), "Family", ""));
    }

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    // A records file as RecordList.LoadRecords reads it.
    static void WriteRecords(string file, params TimestampedRecord[] records)
    {
        // Each record's config string is wrapped in the element named by StringTable.vr, inside a
        // records root.
        string element = StringTable.vr(565129164);
        string xml = "<records>";
        foreach (TimestampedRecord record in records)
            xml += "<" + element + ">" + record.ToConfigString() + "</" + element + ">";
        File.WriteAllText(file, xml + "</records>");
    }

    static T Find<T>(Control form, string name) where T : Control
    {
        // Searches all nested controls and takes the first match; a name that is not found makes
        // the index into the empty array throw.
        return (T)form.Controls.Find(name, true)[0];
    }

    static void Filter(Form form, string text)
    {
        // Only the text of the tool strip's filter box is set, so the list must refresh on the
        // text change alone.
        Find<ToolStrip>(form, "toolStrip").Items["textBoxFilter"].Text = text;
    }

    static List<string> Names(Form form)
    {
        List<string> names = new List<string>();
        foreach (ListViewItem item in Find<ListView>(form, "listViewRecords").Items)
            names.Add(item.Text);
        return names;
    }

    [Fact]
    public void TheFilterListsTheNamesThatHoldItInAnyCase()
    {
        using (MainForm form = new MainForm(settingsFile, new string[] { recordsFile }))
        {
            // "ANN" matches Ann and Joanna regardless of case. Clearing the filter restores all
            // three in file order, and the calendar bolds each record's date as a yearly date.
            Filter(form, "ANN");
            Assert.Equal(new string[] { "Ann", "Joanna" }, Names(form).ToArray());
            Filter(form, "");
            Assert.Equal(new string[] { "Ann", "Bob", "Joanna" }, Names(form).ToArray());
            Assert.Equal(new DateTime[] { new DateTime(1990, 1, 1), new DateTime(1985, 12, 31), new DateTime(2001, 6, 1) },
                Find<MonthCalendar>(form, "monthCalendar").AnnuallyBoldedDates);
        }
    }

    [Fact]
    public void AGroupCellEditSetsTheRecordsGroup()
    {
        using (MainForm form = new MainForm(settingsFile, new string[] { recordsFile }))
        {
            // The filter "o" keeps Bob and Joanna, so list row 1 is Joanna, who is record 2 in the
            // form. Selecting the row shows a combo editor, taken here as the list's last child
            // control.
            Filter(form, "o");
            ListView list = Find<ListView>(form, "listViewRecords");
            list.Items[1].Selected = true;
            ComboBox editor = (ComboBox)list.Controls[list.Controls.Count - 1];

            // Changing the editor's selection writes the group to the record and to subitem 2 of
            // the row, and leaves the other records untouched.
            editor.SelectedIndex = editor.Items.IndexOf("Work");

            Assert.Equal("Work", form.GetRecords()[2].Group);
            Assert.Equal("Work", list.Items[1].SubItems[2].Text);
            Assert.Equal("Family", form.GetRecords()[0].Group);

            int chosen = -1;
            ((EditableListView)list).AddCellEdited((row, column, selectedIndex, value) => chosen = selectedIndex);
            editor.SelectedIndex = editor.Items.IndexOf("Family");
            Assert.Equal(0, chosen);
        }
    }

    [Fact]
    public void RemindersAreDueOnceUntilTheDayHasPassed()
    {
        using (MainForm form = new MainForm(settingsFile, new string[] { recordsFile }))
        {
            // On 2 January, Ann's day of 1 January in this year has passed, while Bob's and
            // Joanna's days lie ahead, so only they are due. An hour later nothing is due, so a
            // check marks what it returns as run.
            DateTime now = new DateTime(DateTime.Now.Year, 1, 2);

            List<TimestampedRecord> due = form.CheckReminders(now);
            Assert.Equal(new string[] { "Bob", "Joanna" }, due.ConvertAll(r => r.FirstName).ToArray());
            Assert.Empty(form.CheckReminders(now.AddHours(1)));
        }
    }

    [Fact]
    public void ExportWritesACalendarFileWithAnEventPerRecord()
    {
        string file = Path.Combine(folder, "export.ics");
        using (MainForm form = new MainForm(settingsFile, new string[] { recordsFile }))
        {
            // The exported file is read back with CalendarFile.ReadFile, giving one event per
            // record in list order. Each event has the name as summary, the date as start and the
            // group as location.
            Assert.True(form.ExportRecords(file));
        }

        List<CalendarEvent> events = CalendarFile.ReadFile(file);
        Assert.Equal(3, events.Count);
        Assert.Equal("Bob", events[1].Summary);
        Assert.Equal(new DateTime(1985, 12, 31), events[1].Start);
        Assert.Equal("Work", events[1].Location);
    }

    [Fact]
    public void ClosingWritesTheSettingsAndRecordsAndTheNextStartOpensTheLastFile()
    {
        using (MainForm form = new MainForm(settingsFile, new string[] { recordsFile }))
        {
            // SaveFiles writes each record's config string into the opened records file.
            form.SaveFiles();
            string written = File.ReadAllText(recordsFile);
            foreach (TimestampedRecord record in form.GetRecords())
                Assert.Contains(record.ToConfigString(), written);
        }

        // The records file is replaced on disk. The next form is given no files, so it must find
        // this file again through the settings, and it shows Zed.
        WriteRecords(recordsFile, RecordTests.Record("Zed", new DateTime(1970, 5, 5), "", ""));
        using (MainForm form = new MainForm(settingsFile, new string[0]))
        {
            Assert.Equal("Zed", form.GetRecords()[0].FirstName);
        }
    }

    [Fact]
    public void WithoutFilesTheRecordsGoBesideTheSettings()
    {
        // Neither this settings file nor its folder exists yet. With no files given, the form
        // starts empty, and saving creates the settings file and a records.xml beside it.
        string otherSettings = Path.Combine(folder, "other", "settings.xml");
        using (MainForm form = new MainForm(otherSettings, new string[0]))
        {
            Assert.Empty(form.GetRecords());
            form.SaveFiles();
        }

        Assert.True(File.Exists(otherSettings));
        Assert.True(File.Exists(Path.Combine(folder, "other", "records.xml")));
    }
}
