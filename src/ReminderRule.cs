/*
 * Pairs a record with a repeat interval and a last-run time, and IsDue works out from these
 * whether the reminder fires at a given moment. IsDue never changes lastRun, so a due rule stays
 * due until SetLastRun is called.
 */
using System;
using System.Windows.Forms;

public sealed class ReminderRule
{
    private TimestampedRecord record;
    private object tag;
    private DateTime lastRun = DateTime.MinValue;
    /// <summary>
    /// Interval codes: 0 never, 1 hourly, 2 daily, 3 once when the window starting at GetDayStart
    /// opens.
    /// </summary>
    private int interval = 2;

    public ReminderRule(TimestampedRecord record)
    {
        this.record = record;
    }

    public TimestampedRecord GetRecord()
    {
        return record;
    }

    public void SetRecord(TimestampedRecord record)
    {
        this.record = record;
    }

    public DateTime GetLastRun()
    {
        return lastRun;
    }

    public void SetLastRun(DateTime value)
    {
        lastRun = value;
    }

    public int GetInterval()
    {
        return interval;
    }

    public void SetInterval(int value)
    {
        interval = value;
    }

    public object GetTag()
    {
        return tag;
    }

    public void SetTag(object value)
    {
        tag = value;
    }

    public bool IsDue(DateTime now)
    {
        // Not due if the clock is earlier than the last run or the time is past GetDayEnd.
        if (interval == 0 || now.Ticks < lastRun.Ticks || now > record.GetDayEnd())
            return false;

        TimeSpan elapsed = new TimeSpan(now.Ticks - lastRun.Ticks);
        // Hourly and daily compare elapsed time only: with lastRun at 09:00, 09:59 is 0.98 hours
        // and not due, and 10:00 is due. The default lastRun of MinValue makes the first check due
        // unless the record's day end has passed.
        if (interval == 1)
        {
            if (elapsed.TotalHours >= 1d)
                return true;
        }
        else if (interval == 2)
        {
            if (elapsed.TotalDays >= 1d)
                return true;
        }
        else if (interval == 3 && lastRun < record.GetDayStart() && now >= record.GetDayStart() && now < record.GetDayEnd())
        {
            return true;
        }
        return false;
    }
}
