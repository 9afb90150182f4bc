using System;
using System.Xml;

public sealed class TimestampedRecord
{
    public string FirstName = String.Empty;
    /// <summary>
    /// This default is what gets written when no date was set. Ticks use invariant formatting,
    /// so the text does not depend on the culture.
    /// </summary>
    public DateTime Time = new DateTime(1900, 1, 1);
    public string Group = String.Empty;
    public string Memo = String.Empty;

    public TimestampedRecord()
    {
    }

    public override string ToString()
    {
        return FirstName + StringTable.vr(565132666) + Time.Ticks.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + StringTable.vr(565132645);
    }

    /// <summary>
    /// Reads the values that ToConfigString wrote. A node without a name is rejected and the record
    /// stays as it was.
    /// </summary>
    public bool Load(XmlNode node)
    {
        string name = XmlConfig.GetXmlValue(node, "FirstName", string.Empty);
        if (name.Length < 1)
            return false;
        Time = new DateTime(XmlConfig.GetAttributeValue(node, "Time", Time.Ticks));
        Group = XmlConfig.GetXmlValue(node, "Group", Group);
        Memo = XmlConfig.GetXmlValue(node, "Memo", Memo);
        FirstName = name;
        return true;
    }

    public string ToConfigString()
    {
        string result = XmlConfig.BuildElement("FirstName", FirstName);
        result += XmlConfig.BuildElement("Time", Time.Ticks);
        result += XmlConfig.BuildElement("Group", Group);
        result += XmlConfig.BuildElement("Memo", Memo);
        return result;
    }

    /// <summary>
    /// The start of the record's day in the current year; 29 February falls on the 28th in other
    /// years.
    /// </summary>
    public DateTime GetDayStart()
    {
        return Time.Date.AddYears(DateTime.Now.Year - Time.Year);
    }

    /// <summary>
    /// The end of the day that GetDayStart starts.
    /// </summary>
    public DateTime GetDayEnd()
    {
        return GetDayStart().AddDays(1).AddTicks(-1);
    }
}
