using System.Collections.Generic;
using System.Xml;

// this class is in fact a simple wrapper around a List<> collection
// of TimestampedRecord objects
public sealed class RecordList : List<TimestampedRecord>
{
    public RecordList() : base() { }

    /// <summary>
    /// Adds one record for each child node with the matching name that Load accepts. A rejected node
    /// leaves the same instance to be reused for the next match. Always returns true, even when
    /// there are no children.
    /// </summary>
    public bool LoadRecords(XmlNode node)
    {
        TimestampedRecord record = new TimestampedRecord();
        foreach (XmlNode child in node)
        {
            if (string.Compare(child.Name, StringTable.vr(565129164), true) == 0 && record.Load(child))
            {
                Add(record);
                record = new TimestampedRecord();
            }
        }
        return true;
    }

    /// <summary>
    /// Wraps each record's text in the same opening and closing fragments. An empty list gives an
    /// empty string.
    /// </summary>
    public string SerializeAll()
    {
        string result = string.Empty;
        foreach (TimestampedRecord record in this)
        {
            result += StringTable.vr(565129210);
            result += record.ToConfigString();
            result += StringTable.vr(565129194);
        }
        return result;
    }
}
