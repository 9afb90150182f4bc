using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

// Calendar file reading and writing.
public sealed class CalendarFile
{
	// Key and value separator.
	public static string Separator = ":";
	// Line ending.
	public static string LineEnding = "\r\n";
	// Line keys.
	public static string BeginTag = "BEGIN";
	public static string DateStartTag = "DTSTART";
	public static string LocationTag = "LOCATION";
	public static string EndTag = "END";
	public static string SummaryTag = "SUMMARY";
	public static string DescriptionTag = "DESCRIPTION";
	// Components.
	public static string EventComponent = "VEVENT";
	public static string CalendarComponent = "VCALENDAR";

	// Constructor.
	public CalendarFile()
	{}

	/// <summary>
	/// Read from file.
	/// </summary>
	public static List<CalendarEvent> ReadFile(string fileName)
	{
		// Start.
		List<CalendarEvent> lReturn = new List<CalendarEvent>();

		// Read the file.
		try
		{
			// Read file lines.
			string[] asLines = File.ReadAllLines(fileName, Encoding.Default);
			if (asLines != null)
			{
				// Add data.
				lReturn.AddRange(ParseLines(asLines));
			}
		}
		catch
		{
			// Failed.
		}

		// Return.
		return lReturn;
	}

	/// <summary>
	/// Save to file.
	/// </summary>
	public static bool WriteFile(string fileName, IEnumerable<CalendarEvent> events)
	{
		// Reset.
		try
		{
			// Start.
			string sText = String.Empty;

			// Enumerate.
			foreach (CalendarEvent eEvent in events)
			{
				// Add.
				sText = sText + eEvent.BuildText();
				// An extra line ending follows each event, because BuildText leaves out the break
				// after its closing END line.
				sText = sText + LineEnding;
			}

			// Set it.
			if (!String.IsNullOrEmpty(sText))
			{
				// Save.
				File.WriteAllText(fileName, sText, Encoding.UTF8);
				return true;
			}
		}
		catch
		{ }

		// Non.
		return false;
	}

	/// <summary>
	/// Parse a file.
	/// </summary>
	public static List<CalendarEvent> ParseLines(IEnumerable<string> lines)
	{
		// Start.
		List<CalendarEvent> lReturn = new List<CalendarEvent>();
		// A line with a key that comes before the first BEGIN finds ceEvent still null and throws,
		// and ReadFile then returns an empty list.
		CalendarEvent ceEvent = null;

		// Enumerate.
		foreach (string sLine in lines)
		{
			// Read the line.
			PropertyLine plKeyValue = ReadLine(sLine);
			if (plKeyValue != null)
			{
				// Get key.
				string sKey = plKeyValue.Key.ToUpper();

				// Start.
				if (sKey == BeginTag)
				{
					// Create a new one.
					ceEvent = new CalendarEvent();
				}

				// Add key/value.
				ceEvent.Lines.Add(plKeyValue);

				// Finished an event - end.
				if (sKey == EndTag && plKeyValue.Value.Trim().ToUpper() == EventComponent)
				{
					// Finish it; lines up to the next BEGIN, such as the calendar's END, go to no event.
					lReturn.Add(ceEvent);
					ceEvent = new CalendarEvent();
				}
				// Save summary.
				else if (sKey == SummaryTag)
				{
					ceEvent.Summary = plKeyValue.Value;
				}
				// Save start.
				else if (sKey.StartsWith(DateStartTag))
				{
					// Convert date.
					ceEvent.Start = ReadDate(plKeyValue.Value, DateTime.MinValue);
				}
				// Save description.
				else if (sKey == DescriptionTag)
				{
					ceEvent.Description = plKeyValue.Value.Replace("\\n", LineEnding);
				}
				// Save location.
				else if (sKey == LocationTag)
				{
					ceEvent.Location = plKeyValue.Value;
				}
			}
		}

		// Return it.
		return lReturn;
	}
	/// <summary>
	/// Read a key-value string.
	/// </summary>
	private static PropertyLine ReadLine(string line)
	{
		// Find keyValue separator.
		int ii = line.IndexOf(Separator);
		// A line with no separator is skipped; this includes folded continuation lines.
		if (ii < 0)
			return null;

		// Add it.
		PropertyLine plReturn = new PropertyLine();
		plReturn.Key = line.Substring(0, ii);
		// The split happens at the first separator only, so a value can contain colons, as in
		// times or URIs.
		plReturn.Value = line.Substring(ii + Separator.Length);

		// Return.
		return plReturn;
	}

	/// <summary>
	/// Read a date.
	/// </summary>
	private static DateTime ReadDate(string date, DateTime defaultValue)
	{
		// Test.
		if (String.IsNullOrEmpty(date))
			return defaultValue;

		// Test.
		string sDate = date.Trim();
		// The "T" time part is cut off, so "20240101T120000" is read as 20240101; the search runs
		// on the untrimmed string.
		int ii = date.IndexOf("T");
		if (ii >= 0)
			sDate = date.Substring(0, ii).Trim();

		// Convert it.
		long lTicks = GetDate(sDate);
		// Zero means the date could not be read, so that result is mapped to the default value.
		if (lTicks == 0)
			return defaultValue;

		// Good number.
		return new DateTime(lTicks);
	}
	/// <summary>
	/// Get ticks from date.
	/// </summary>
	private static long GetDate(string date)
	{
		// Start.
		string sDate = String.Empty;
		string sMonth = String.Empty;
		string sDay = String.Empty;
		char[] acSplit = new char[] { '-', '/', ':' };

		// yyyyMMdd.
		if (date.Length == 8 && date.IndexOfAny(acSplit) < 0)
		{
			// Split.
			sDate = date.Substring(0, 4);
			sMonth = date.Substring(4, 2);
			// An 8-character date without separators is split as yyyyMMdd: "19900215" becomes
			// 1990, 02 and 15.
			sDay = date.Substring(6, 2);
		}
		// Without year.
		else if (date.StartsWith("--") && date.Length == 6)
		{
			// Split.
			sDate = "--";
			sMonth = date.Substring(2, 2);
			// In "--MMdd" there is no year; "--" makes the year part start with '-', so the
			// current year is used.
			sDay = date.Substring(4, 2);
		}
		else
		{
			// Split.
			string[] asDate = date.Split(acSplit);
			if (asDate != null && asDate.Length >= 3)
			{
				// Parts.
				sDate = asDate[0];
				sMonth = asDate[1];
				// Dates written with separators keep their parts in year-month-day order:
				// "1990-2-15" or "1990/02/15".
				sDay = asDate[2];
			}
		}

		// Build it.
		return GetDate(sDate, sMonth, sDay);
	}
	/// <summary>
	/// Get date value.
	/// </summary>
	private static long GetDate(string year, string month, string day)
	{
		// Numbers.
		int iYear = 0;
		// A part that starts with '-' stands for the current year, month or day.
		if (year.StartsWith("-"))
		{
			// Now.
			DateTime dNow = DateTime.Now;
			iYear = dNow.Year;
		}
		// Extended.
		else if (year.Length == 4)
		{
			// Convert it.
			if (!Int32.TryParse(year, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out iYear))
				iYear = 0;
		}
		// Late.
		else
		{
			// Convert it.
			if (!Int32.TryParse(year, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out iYear))
				// Failed.
				iYear = 0;
			// Below the current two-digit year.
			else if (iYear < DateTime.Now.Year % 100)
				// 21st century.
				iYear = iYear + 2000;
			// Y2K code.
			else
				// 20th century.
				iYear = iYear + 1900;
		}

		// Numbers.
		int iMonth = 0;
		// Next.
		if (month.StartsWith("-"))
		{
			// Now.
			DateTime dNow = DateTime.Now;
			iMonth = dNow.Month;
		}
		// Convert it.
		else if (!Int32.TryParse(month, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out iMonth))
			// Failed.
			iMonth = 0;

		// Numbers.
		int iDay = 0;
		// Next.
		if (day.StartsWith("-"))
		{
			// Now.
			DateTime dNow = DateTime.Now;
			iDay = dNow.Day;
		}
		// Convert it.
		else if (!Int32.TryParse(day, System.Globalization.NumberStyles.Number, System.Globalization.NumberFormatInfo.InvariantInfo, out iDay))
			// Failed.
			iDay = 0;

		// Good date.
		if (iYear > 0 && iYear < 3000 && iMonth > 0 && iMonth < 13 && iDay > 0 && iDay <= DateTime.DaysInMonth(iYear, iMonth))
			// Good date.
			return new DateTime(iYear, iMonth, iDay).Ticks;

		// Default value.
		return 0;
	}
}
