/*
 * Holds three settings (first day of week, months to show, last file) in memory, with get/set
 * pairs that store any value without checks. Load reads them from an XML node, and ToConfigString
 * writes each one as an element followed by the same separator text, in the same order Load reads
 * them.
 */
using System;
using System.Xml;

// class to hold general settings
public sealed class AppSettings
{
    int firstDayOfWeek = 3;
    int monthsToShow = 1;
    string lastFile = String.Empty;

    public AppSettings()
    {
    }

    public int GetFirstDayOfWeek()
    {
        return firstDayOfWeek;
    }

    public void SetFirstDayOfWeek(int value)
    {
        firstDayOfWeek = value;
    }

    public int GetMonthsToShow()
    {
        return monthsToShow;
    }

    public void SetMonthsToShow(int value)
    {
        monthsToShow = value;
    }

    public string GetLastFile()
    {
        return lastFile;
    }

    public void SetLastFile(string value)
    {
        lastFile = value;
    }

    public bool Load(XmlNode node)
    {
        // The fallbacks 3, 1 and the empty string match the field initializers, so a value missing
        // from the node resets that setting to its default rather than keeping the current one;
        // Load returns true in every case.
        firstDayOfWeek = XmlConfig.GetAttributeValue(node, StringTable.vr(565128988), 3);
        monthsToShow = XmlConfig.GetAttributeValue(node, StringTable.vr(565129009), 1);
        lastFile = XmlConfig.GetXmlValue(node, StringTable.vr(565129575), string.Empty);
        return true;
    }

    public string ToConfigString()
    {
        string result = string.Empty;
        result = result + XmlConfig.BuildElement(StringTable.vr(565128988), firstDayOfWeek) + StringTable.vr(565128993);
        result = result + XmlConfig.BuildElement(StringTable.vr(565129009), monthsToShow) + StringTable.vr(565128993);
        result = result + XmlConfig.BuildElement(StringTable.vr(565129575), lastFile) + StringTable.vr(565128993);
        return result;
    }
}
