using System;
using System.Collections.Generic;
using Xunit;

public class DateParserTests
{
    // The parser's field formats, by the numbers the code names them with.
    static readonly string Day = StringTable.vr(565123599);
    static readonly string Month = StringTable.vr(565123588);
    static readonly string Year2 = StringTable.vr(565123613);
    static readonly string Year4 = StringTable.vr(565132867);
    static readonly string Hour = StringTable.vr(565123638);
    static readonly string Minute = StringTable.vr(565123617);

    [Fact]
    public void TryParseWithFormatReadsOnlyMatchingText()
    {
        DateTime parsed;
        // Whitespace around the text is allowed, but a field out of range fails.
        Assert.True(DateParser.TryParseWithFormat(" 2013-12-06 10:27 ", "yyyy-MM-dd HH:mm", out parsed));
        Assert.Equal(new DateTime(2013, 12, 6, 10, 27, 0), parsed);

        Assert.False(DateParser.TryParseWithFormat("2013-13-06", "yyyy-MM-dd", out parsed));
        // On failure, the out value is DateTime.MinValue.
        Assert.Equal(DateTime.MinValue, parsed);
        Assert.False(DateParser.TryParseWithFormat("2013-12-06", "", out parsed));
    }

    [Fact]
    public void MostFrequentTokensCountEachReadingAndKeepTies()
    {
        // With true, only the readings tied for the highest count are returned; with false, every
        // reading is returned. The order of the expected arrays is part of the rule.
        string[] values = new string[] { "7", "7", "13" };

        List<string> top = DateParser.GetMostFrequentTokens(values, true);
        Assert.Equal(new string[] { Day, Year2 }, top.ToArray());

        List<string> all = DateParser.GetMostFrequentTokens(values, false);
        Assert.Equal(new string[] { Day, Month, Year2 }, all.ToArray());

        Assert.Empty(DateParser.GetMostFrequentTokens(new string[0], true));
    }

    [Fact]
    public void ASingleTSplitsDateFieldsFromTimeFields()
    {
        List<string> formats = DateParser.GetFormatCandidates("2013-12-06T10:27");

        // Literal separators in a candidate are escaped with a backslash. Two candidates result
        // because, after a leading four-digit year, the middle and last numbers can each be either
        // the month or the day.
        Assert.Equal(new string[] {
            Year4 + "\\-" + Month + "\\-" + Day + "\\T" + Hour + "\\:" + Minute,
            Year4 + "\\-" + Day + "\\-" + Month + "\\T" + Hour + "\\:" + Minute,
        }, formats.ToArray());
    }

    [Fact]
    public void AZoneOffsetIsKeptAfterTheFormat()
    {
        List<string> formats = DateParser.GetFormatCandidates("2013-12-06T10:27+01:00");

        Assert.Equal(2, formats.Count);
        // A zone offset is appended after the minutes as written, unescaped.
        Assert.All(formats, f => Assert.EndsWith(Minute + "+01:00", f));

        Assert.Equal(new string[] { Year4 + "\\-" + Month + "\\-" + Day, Year4 + "\\-" + Day + "\\-" + Month },
            DateParser.GetFormatCandidates("2013-12-06").ToArray());
    }
}
