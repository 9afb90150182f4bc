using System;

public sealed class TimestampedRecord
{
    string fileType = String.Empty;
    /// <summary>
    /// This default is what gets written when no version was set. Ticks use invariant formatting,
    /// so the text does not depend on the culture.
    /// </summary>
    DateTime fileVersion = new DateTime(1900, 1, 1);
    string starting = String.Empty;
    string ending = String.Empty;

    public TimestampedRecord()
    {
    }

    public override string ToString()
    {
        return fileType + StringTable.vr(565132666) + fileVersion.Ticks.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) + StringTable.vr(565132645);
    }
}
