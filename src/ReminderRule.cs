using System;
using System.Windows.Forms;

public sealed class ReminderRule
{
    private TimestampedRecord obirthday;
    private object tag;
    /// <summary>
    /// MinValue makes the first check due for interval 1 or 2.
    /// </summary>
    private DateTime lastRun = DateTime.MinValue;
    /// <summary>
    /// Interval codes: 0 never, 1 hourly, 2 daily, 3 once when the window starting at wx opens.
    /// </summary>
    private int interval = 2;

    public ReminderRule(TimestampedRecord bde)
    {
        obirthday = bde;
    }

    public TimestampedRecord GetRecord()
    {
        return obirthday;
    }

    public void SetRecord(TimestampedRecord record)
    {
        obirthday = record;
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
        // Not due if the clock is earlier than the last run or the time is past wy.
        if (interval == 0 || now.Ticks < lastRun.Ticks || now > obirthday.wy())
            return false;

        TimeSpan elapsed = new TimeSpan(now.Ticks - lastRun.Ticks);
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
        else if (interval == 3 && lastRun < obirthday.wx() && now >= obirthday.wx() && now < obirthday.wy())
        {
            return true;
        }
        return false;
    }
}
