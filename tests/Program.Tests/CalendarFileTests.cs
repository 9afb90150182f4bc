using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CalendarFileTests
{
    static CalendarEvent Event(string summary, DateTime start, string location, string description)
    {
        CalendarEvent e = new CalendarEvent();
        e.Summary = summary;
        e.Start = start;
        e.Location = location;
        e.Description = description;
        return e;
    }

    [Fact]
    public void WriteFileThenReadFileGivesTheEventsBack()
    {
        string file = Path.GetTempFileName();
        List<CalendarEvent> events = new List<CalendarEvent>();
        // The CRLF inside the description must survive escaping on write and unescaping on read.
        events.Add(Event("Ann", new DateTime(1990, 2, 15), "Family", "Cake\r\nand tea"));
        events.Add(Event("Bob", new DateTime(1985, 12, 1), "", ""));

        Assert.True(CalendarFile.WriteFile(file, events));
        List<CalendarEvent> read = CalendarFile.ReadFile(file);

        Assert.Equal(2, read.Count);
        Assert.Equal("Ann", read[0].Summary);
        Assert.Equal(new DateTime(1990, 2, 15), read[0].Start);
        Assert.Equal("Family", read[0].Location);
        Assert.Equal("Cake\r\nand tea", read[0].Description);
        Assert.Equal("Bob", read[1].Summary);
        Assert.Equal(new DateTime(1985, 12, 1), read[1].Start);
        File.Delete(file);
    }

    [Fact]
    public void BuildTextOfAnEventMadeFromFieldsWritesAMinimalBlock()
    {
        string text = Event("Ann", new DateTime(1990, 2, 15), "", "a\r\nb").BuildText();

        // An event built from its properties gets a fixed VCALENDAR line and no trailing CRLF. The
        // newline becomes \n, and an empty Location writes no LOCATION line.
        Assert.Equal("BEGIN:VEVENT\r\nVCALENDAR:???\r\nSUMMARY:Ann\r\nDTSTART:19900215\r\nDESCRIPTION:a\\nb\r\nEND:VEVENT", text);
    }

    [Fact]
    public void BuildTextOfAReadEventWritesItsLinesBack()
    {
        List<CalendarEvent> read = CalendarFile.ParseLines(new string[] { "BEGIN:VEVENT", "X-ANY:1:2", "SUMMARY:Ann", "END:VEVENT" });

        // A read event is rebuilt from its stored lines. Unknown properties, including values with
        // extra colons, are kept, and each line ends with CRLF.
        Assert.Equal("BEGIN:VEVENT\r\nX-ANY:1:2\r\nSUMMARY:Ann\r\nEND:VEVENT\r\n", read[0].BuildText());
    }

    [Fact]
    public void AWrappedCalendarGivesEachEventOnce()
    {
        List<CalendarEvent> read = CalendarFile.ParseLines(new string[] {
            "BEGIN:VCALENDAR", "VERSION:2.0",
            "BEGIN:VEVENT", "SUMMARY:Ann", "END:VEVENT",
            "BEGIN:VEVENT", "SUMMARY:Bob", "END:VEVENT",
            "END:VCALENDAR" });

        Assert.Equal(2, read.Count);
        Assert.Equal("Ann", read[0].Summary);
        Assert.Equal("Bob", read[1].Summary);
        // An event's lines stop at its own END:VEVENT; the surrounding calendar lines are not
        // added to it.
        Assert.Equal("END:VEVENT", read[1].Lines[read[1].Lines.Count - 1].ToString());
    }

    static DateTime Start(string value)
    {
        // Parameters such as VALUE=DATE come between the property name and the colon.
        return CalendarFile.ParseLines(new string[] { "BEGIN:VEVENT", "DTSTART;VALUE=DATE:" + value, "END:VEVENT" })[0].Start;
    }

    [Fact]
    public void DatesAreReadInEachWrittenForm()
    {
        Assert.Equal(new DateTime(1990, 2, 15), Start("19900215"));
        Assert.Equal(new DateTime(1990, 2, 15), Start("19900215T120000Z"));
        Assert.Equal(new DateTime(1990, 2, 15), Start("1990/2/15"));
        Assert.Equal(new DateTime(1990, 2, 1), Start("1990-2-1"));
        // A form with no year takes the current year.
        Assert.Equal(new DateTime(DateTime.Now.Year, 3, 15), Start("--0315"));
        // An impossible month, a day past the month's end, or empty text gives DateTime.MinValue
        // instead of an exception.
        Assert.Equal(DateTime.MinValue, Start("1990-13-15"));
        Assert.Equal(DateTime.MinValue, Start("19901131"));
        Assert.Equal(DateTime.MinValue, Start(""));
    }

    [Fact]
    public void TwoDigitYearsBelowTheCurrentTwoDigitYearAreInThe2000s()
    {
        Assert.Equal(new DateTime(1990, 2, 15), Start("90-2-15"));
        // A two-digit year below the current yy is put in the 2000s; one equal to or above it is
        // put in the 1900s.
        int below = DateTime.Now.Year % 100 - 1;
        Assert.Equal(new DateTime(2000 + below, 2, 15), Start(below.ToString("00") + "-2-15"));
        Assert.Equal(1900 + DateTime.Now.Year % 100, Start((DateTime.Now.Year % 100).ToString("00") + "-2-15").Year);
    }

    [Fact]
    public void AFileThatDoesNotStartWithBeginOrIsMissingGivesNoEvents()
    {
        string file = Path.GetTempFileName();
        // The text must begin with BEGIN; a leading property line gives no events even though a
        // full block follows.
        File.WriteAllText(file, "SUMMARY:Ann\r\nBEGIN:VEVENT\r\nEND:VEVENT\r\n");

        Assert.Empty(CalendarFile.ReadFile(file));
        Assert.Empty(CalendarFile.ReadFile(file + ".missing"));
        // An empty event list writes nothing and returns false.
        Assert.False(CalendarFile.WriteFile(file, new List<CalendarEvent>()));
        File.Delete(file);
    }
}
