/*
 * Tests the record XML round trip. ToConfigString writes a record's fields as XML text,
 * TimestampedRecord.Load reads them back from a node, and RecordList.LoadRecords and SerializeAll
 * do the same for a whole list. A record without a name is refused both on its own and within a
 * list.
 */
using System;
using Xunit;

public class RecordTests
{
    /// <summary>
    /// Builds a record from its four fields; MainFormTests uses it too.
    /// </summary>
    internal static TimestampedRecord Record(string name, DateTime time, string group, string memo)
    {
        TimestampedRecord record = new TimestampedRecord();
        record.FirstName = name;
        record.Time = time;
        record.Group = group;
        record.Memo = memo;
        return record;
    }

    [Fact]
    public void WrittenRecordIsReadBack()
    {
        // The name and group hold XML-special characters and the time has hours and minutes, so
        // reading back checks the escaping and that the time keeps more than the date.
        TimestampedRecord written = Record("Ann & Bob", new DateTime(1990, 2, 15, 8, 30, 0), "<Family>", "Cake");

        TimestampedRecord read = new TimestampedRecord();
        Assert.True(read.Load(Xml.Parse("<r>" + written.ToConfigString() + "</r>")));

        Assert.Equal("Ann & Bob", read.FirstName);
        Assert.Equal(new DateTime(1990, 2, 15, 8, 30, 0), read.Time);
        Assert.Equal("<Family>", read.Group);
        Assert.Equal("Cake", read.Memo);
    }

    [Fact]
    public void ANodeWithoutANameIsRejectedAndLeavesTheRecord()
    {
        TimestampedRecord record = Record("Ann", new DateTime(1990, 2, 15), "Family", "Cake");
        string nameless = Record("", new DateTime(2000, 1, 1), "Work", "x").ToConfigString();

        // Load returns false for a record with an empty name and changes none of the target's
        // fields, so a refused load leaves the record exactly as it was.
        Assert.False(record.Load(Xml.Parse("<r>" + nameless + "</r>")));

        Assert.Equal("Ann", record.FirstName);
        Assert.Equal(new DateTime(1990, 2, 15), record.Time);
        Assert.Equal("Family", record.Group);
        Assert.Equal("Cake", record.Memo);
    }

    [Fact]
    public void LoadRecordsTakesTheNamedElementsWithANameOnly()
    {
        // Of the four children, one has another element name and one has an empty name. Only Ann
        // and Bob load, each as its own record object.
        string element = StringTable.vr(565129164);
        string xml = "<records>"
            + "<" + element + ">" + Record("Ann", new DateTime(1990, 2, 15), "Family", "").ToConfigString() + "</" + element + ">"
            + "<other>" + Record("Eve", new DateTime(1990, 2, 15), "", "").ToConfigString() + "</other>"
            + "<" + element + ">" + Record("", new DateTime(1990, 2, 15), "", "").ToConfigString() + "</" + element + ">"
            + "<" + element + ">" + Record("Bob", new DateTime(1985, 3, 2), "Work", "").ToConfigString() + "</" + element + ">"
            + "</records>";

        RecordList records = new RecordList();
        Assert.True(records.LoadRecords(Xml.Parse(xml)));

        Assert.Equal(2, records.Count);
        Assert.Equal("Ann", records[0].FirstName);
        Assert.Equal("Bob", records[1].FirstName);
        Assert.Equal("Work", records[1].Group);
        Assert.NotSame(records[0], records[1]);
    }

    [Fact]
    public void SerializeAllWrapsEachRecord()
    {
        RecordList records = new RecordList();
        // An empty list serializes to an empty string, with no surrounding text; a record in the
        // list is wrapped between two StringTable.vr strings.
        Assert.Equal(string.Empty, records.SerializeAll());

        TimestampedRecord ann = Record("Ann", new DateTime(1990, 2, 15), "", "");
        records.Add(ann);
        Assert.Equal(StringTable.vr(565129210) + ann.ToConfigString() + StringTable.vr(565129194), records.SerializeAll());
    }
}
