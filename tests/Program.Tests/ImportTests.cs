/*
 * Drives the calendar import from end to end. Text is written to a temporary file in a chosen code
 * page, and ProfileSettings.LoadGrid parses its events into a grid and returns the row count.
 * FieldListPanel.LoadContent then lists the property names as fields, and
 * ImportWizardForm.MakeRecords maps those fields onto records. Between these steps the tests
 * change field kinds and inclusion to show how fields are assigned to record members. They also
 * show that missing, eventless or malformed input gives zero rows.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

public class ImportTests
{
    /// <summary>
    /// Writes the text in the given code page's encoding, or in 1252 when the code page is -1, and
    /// points a new profile at the temp file; each caller deletes the file.
    /// </summary>
    static ProfileSettings Profile(string text, int codePage)
    {
        ProfileSettings profile = new ProfileSettings();
        profile.FileName = Path.GetTempFileName();
        profile.CodePage = codePage;
        File.WriteAllText(profile.FileName, text, Encoding.GetEncoding(codePage == -1 ? 1252 : codePage));
        return profile;
    }

    [Fact]
    public void ACalendarInACodePageBecomesRecordsFromTheChosenFields()
    {
        // The first event's summary holds non-ASCII letters, so it only reads back correctly if
        // the file is decoded with code page 1250; the second event uses a dashed date.
        ProfileSettings profile = Profile("BEGIN:VCALENDAR\r\nBEGIN:VEVENT\r\nSUMMARY:Jiří\r\nDTSTART:19800704\r\nLOCATION:Friends\r\nDESCRIPTION:Neighbour\r\nEND:VEVENT\r\n"
            + "BEGIN:VEVENT\r\nSUMMARY:Eve\r\nDTSTART:1975-11-11\r\nEND:VEVENT\r\nEND:VCALENDAR\r\n", 1250);

        Assert.Equal(2, profile.LoadGrid());
        FieldListPanel panel = new FieldListPanel(profile);
        panel.LoadContent();
        // Fields appear in the order they are first seen across the events, with each property
        // name listed once.
        Assert.Equal(new string[] { "SUMMARY", "DTSTART", "LOCATION", "DESCRIPTION" }, panel.Fields.ConvertAll(f => f.Name).ToArray());
        // DTSTART becomes a date and LOCATION is dropped, so the text fields left in order are
        // SUMMARY and DESCRIPTION. SUMMARY fills FirstName, DESCRIPTION fills Group, and Memo
        // stays empty.
        panel.Fields[1].Kind = FieldKind.Date;
        panel.Fields[2].IsIncluded = false;

        RecordList records = ImportWizardForm.MakeRecords(profile.Grid, panel.Fields);

        Assert.Equal(2, records.Count);
        Assert.Equal("Jiří", records[0].FirstName);
        Assert.Equal(new DateTime(1980, 7, 4), records[0].Time);
        Assert.Equal("Neighbour", records[0].Group);
        Assert.Equal("", records[0].Memo);
        Assert.Equal("Eve", records[1].FirstName);
        Assert.Equal(new DateTime(1975, 11, 11), records[1].Time);
        File.Delete(profile.FileName);
    }

    [Fact]
    public void TextFieldsFillNameGroupAndMemoInOrderAndOnlyTheFirstDateCounts()
    {
        ProfileSettings profile = Profile("BEGIN:VEVENT\r\nSUMMARY:Ann\r\nDTSTART:19900215\r\nLOCATION:Home\r\nDESCRIPTION:Cake\r\nEND:VEVENT\r\n", -1);
        profile.LoadGrid();
        FieldListPanel panel = new FieldListPanel(profile);
        panel.LoadContent();

        // With every field left as text, the text fields fill FirstName, Group and Memo in order.
        // DTSTART's raw text goes to Group, LOCATION to Memo, and DESCRIPTION is left out. With no
        // date field, Time stays at 1900-01-01.
        TimestampedRecord asText = ImportWizardForm.MakeRecords(profile.Grid, panel.Fields)[0];
        Assert.Equal("Ann", asText.FirstName);
        Assert.Equal(new DateTime(1900, 1, 1), asText.Time);
        Assert.Equal("Home", asText.Memo);

        // SUMMARY and DTSTART are both marked as dates, but only the first date field is read.
        // "Ann" does not parse, so Time keeps 1900-01-01, and LOCATION and DESCRIPTION move up
        // into FirstName and Group.
        panel.Fields[0].Kind = FieldKind.Date;
        panel.Fields[1].Kind = FieldKind.Date;
        TimestampedRecord firstDate = ImportWizardForm.MakeRecords(profile.Grid, panel.Fields)[0];
        Assert.Equal(new DateTime(1900, 1, 1), firstDate.Time);
        Assert.Equal("Home", firstDate.FirstName);
        Assert.Equal("Cake", firstDate.Group);
        File.Delete(profile.FileName);
    }

    [Fact]
    public void TextsWithoutEventsOrThatDoNotParseGiveNoRows()
    {
        // A calendar with no event gives zero rows. So does a property outside any event followed
        // by an event with no properties.
        Assert.Equal(0, Profile("BEGIN:VCALENDAR\r\nVERSION:2.0\r\nEND:VCALENDAR\r\n", -1).LoadGrid());
        Assert.Equal(0, Profile("SUMMARY:Ann\r\nBEGIN:VEVENT\r\nEND:VEVENT\r\n", -1).LoadGrid());

        // A file name that does not exist and a profile with no file name both read as empty text.
        // LoadGrid gives zero rows, and the panel for a bare profile lists no fields.
        ProfileSettings missing = new ProfileSettings();
        missing.FileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Assert.Equal(string.Empty, missing.GetText());
        Assert.Equal(0, missing.LoadGrid());
        Assert.Equal(string.Empty, new ProfileSettings().GetText());

        FieldListPanel panel = new FieldListPanel(new ProfileSettings());
        panel.LoadContent();
        Assert.Empty(panel.Fields);
    }

    [Fact]
    public void AStartThatCannotBeReadLeavesTheRecordsDate()
    {
        ProfileSettings profile = Profile("BEGIN:VEVENT\r\nSUMMARY:Ann\r\nDTSTART:someday\r\nEND:VEVENT\r\n", -1);
        Assert.Equal(1, profile.LoadGrid());
        FieldListPanel panel = new FieldListPanel(profile);
        panel.LoadContent();
        panel.Fields[1].Kind = FieldKind.Date;

        // An unparsable DTSTART marked as a date leaves Time at 1900-01-01 instead of failing the
        // import.
        Assert.Equal(new DateTime(1900, 1, 1), ImportWizardForm.MakeRecords(profile.Grid, panel.Fields)[0].Time);
        File.Delete(profile.FileName);
    }
}
