/*
 * Pins down ReminderRule timing against a record's day, which GetDayStart and GetDayEnd place in
 * the current year. Without SetInterval, a rule is due once per calendar day from before the day
 * until the day ends. Interval 1 repeats hourly, interval 3 fires once inside the day, and
 * interval 0 never fires.
 */
using System;
using Xunit;

public class ReminderRuleTests
{
    static TimestampedRecord Record(DateTime time)
    {
        TimestampedRecord record = new TimestampedRecord();
        record.Time = time;
        return record;
    }

    [Fact]
    public void TheWindowIsTheRecordsDayInTheCurrentYear()
    {
        int year = DateTime.Now.Year;
        TimestampedRecord record = Record(new DateTime(1990, 7, 4, 15, 30, 0));
        // A record of 1990-07-04 15:30 gives a window from 4 July 00:00 to one tick before 5 July
        // of the current year. A record on 29 February falls on the 28th in a non-leap year.
        Assert.Equal(new DateTime(year, 7, 4), record.GetDayStart());
        Assert.Equal(new DateTime(year, 7, 5).AddTicks(-1), record.GetDayEnd());

        TimestampedRecord leap = Record(new DateTime(2000, 2, 29));
        Assert.Equal(new DateTime(year, 2, DateTime.IsLeapYear(year) ? 29 : 28), leap.GetDayStart());
    }

    [Fact]
    public void DailyIsDueOncePerDayUntilTheDayHasPassed()
    {
        TimestampedRecord record = Record(new DateTime(1990, 7, 4));
        ReminderRule rule = new ReminderRule(record);
        DateTime day = record.GetDayStart();

        // Three days before the day, the rule is due. After it runs then, it is not due 23 hours
        // later on the same calendar day. It is due again the next day and on the day itself, but
        // not once the day has ended. Four days before, a time earlier than the last run, is not
        // due.
        Assert.True(rule.IsDue(day.AddDays(-3)));
        rule.SetLastRun(day.AddDays(-3));
        Assert.False(rule.IsDue(day.AddDays(-3).AddHours(23)));
        Assert.True(rule.IsDue(day.AddDays(-2)));
        Assert.True(rule.IsDue(day.AddHours(12)));
        Assert.False(rule.IsDue(day.AddDays(1)));
        Assert.False(rule.IsDue(day.AddDays(-4)));
    }

    [Fact]
    public void HourlyIsDueAfterAnHour()
    {
        TimestampedRecord record = Record(new DateTime(1990, 7, 4));
        ReminderRule rule = new ReminderRule(record);
        rule.SetInterval(1);
        // After a run at 01:00, 01:30 is too soon, and 02:00, one hour later, is due.
        rule.SetLastRun(record.GetDayStart().AddHours(1));

        Assert.False(rule.IsDue(record.GetDayStart().AddHours(1.5)));
        Assert.True(rule.IsDue(record.GetDayStart().AddHours(2)));
    }

    [Fact]
    public void OnceIsDueOnlyInsideTheWindowAndOnlyOnce()
    {
        TimestampedRecord record = Record(new DateTime(1990, 7, 4));
        ReminderRule rule = new ReminderRule(record);
        rule.SetInterval(3);

        // One minute before the day starts is not due, while 09:00 inside the day is. After
        // running at 09:00, the rule is no longer due that day.
        Assert.False(rule.IsDue(record.GetDayStart().AddMinutes(-1)));
        Assert.True(rule.IsDue(record.GetDayStart().AddHours(9)));
        rule.SetLastRun(record.GetDayStart().AddHours(9));
        Assert.False(rule.IsDue(record.GetDayStart().AddHours(10)));
    }

    [Fact]
    public void NeverIsNeverDue()
    {
        TimestampedRecord record = Record(new DateTime(1990, 7, 4));
        ReminderRule rule = new ReminderRule(record);
        rule.SetInterval(0);

        Assert.False(rule.IsDue(record.GetDayStart().AddHours(9)));
    }
}
