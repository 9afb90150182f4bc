using Xunit;

public class AppSettingsTests
{
    [Fact]
    public void LoadReadsWhatToConfigStringWrote()
    {
        AppSettings written = new AppSettings();
        written.SetDepth(0);
        written.SetLevel(2);
        written.SetTitle("C:\\a&b\\records.xml");

        AppSettings read = new AppSettings();
        Assert.True(read.Load(Xml.Parse("<settings>" + written.ToConfigString() + "</settings>")));

        Assert.Equal(0, read.GetDepth());
        Assert.Equal(2, read.GetLevel());
        Assert.Equal("C:\\a&b\\records.xml", read.GetTitle());
    }

    [Fact]
    public void MissingOrUnreadableValuesFallBackToTheDefaults()
    {
        AppSettings settings = new AppSettings();
        settings.SetDepth(5);
        settings.SetTitle("x");

        settings.Load(Xml.Parse("<settings><" + StringTable.vr(565129009) + ">many</" + StringTable.vr(565129009) + "></settings>"));

        Assert.Equal(3, settings.GetDepth());
        Assert.Equal(1, settings.GetLevel());
        Assert.Equal(string.Empty, settings.GetTitle());
    }
}
