using Xunit;

public class AppSettingsTests
{
    [Fact]
    public void LoadReadsWhatToConfigStringWrote()
    {
        AppSettings written = new AppSettings();
        written.SetFirstDayOfWeek(0);
        written.SetMonthsToShow(2);
        // The & checks that ToConfigString escapes the value and that Load unescapes it.
        written.SetLastFile("C:\\a&b\\records.xml");

        AppSettings read = new AppSettings();
        Assert.True(read.Load(Xml.Parse("<settings>" + written.ToConfigString() + "</settings>")));

        Assert.Equal(0, read.GetFirstDayOfWeek());
        Assert.Equal(2, read.GetMonthsToShow());
        Assert.Equal("C:\\a&b\\records.xml", read.GetLastFile());
    }

    [Fact]
    public void MissingOrUnreadableValuesFallBackToTheDefaults()
    {
        AppSettings settings = new AppSettings();
        // Values other than the defaults are set first, so the asserts show that Load resets
        // missing settings instead of keeping the old ones.
        settings.SetFirstDayOfWeek(5);
        settings.SetLastFile("x");

        // The only element holds text that is not a number.
        settings.Load(Xml.Parse("<settings><" + StringTable.vr(565129009) + ">many</" + StringTable.vr(565129009) + "></settings>"));

        Assert.Equal(3, settings.GetFirstDayOfWeek());
        Assert.Equal(1, settings.GetMonthsToShow());
        Assert.Equal(string.Empty, settings.GetLastFile());
    }
}
