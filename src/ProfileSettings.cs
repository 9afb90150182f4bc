using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

// Import settings: the calendar file, its codepage and the grid read from it.
public sealed class ProfileSettings
{
	// Calendar file.
	public string FileName = String.Empty;
	// Codepage; -1 is the system default.
	public int CodePage = -1;
	// Calendar events as a grid.
	public GridModel Grid = new GridModel();

	// Constructor.
	public ProfileSettings()
	{}

	// File text in the codepage.
	public string GetText()
	{
		try
		{
			// Read it; no file or an unreadable one gives an empty text.
			Encoding eEncoding = CodePage == -1 ? Encoding.Default : Encoding.GetEncoding(CodePage);
			return File.ReadAllText(FileName, eEncoding);
		}
		catch
		{
			// Failed.
			return String.Empty;
		}
	}

	// Fill the grid with the calendar events of the text, one row each; returns the event count.
	public int LoadGrid()
	{
		// Headers.
		Grid.Reset();
		Grid.GetHeaders().AddText(CalendarFile.SummaryTag);
		Grid.GetHeaders().AddText(CalendarFile.DateStartTag);
		Grid.GetHeaders().AddText(CalendarFile.LocationTag);
		Grid.GetHeaders().AddText(CalendarFile.DescriptionTag);

		// Read events; a text that does not parse gives none.
		List<CalendarEvent> lEvents = new List<CalendarEvent>();
		try
		{
			lEvents = CalendarFile.ParseLines(GetText().Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.None));
		}
		catch
		{ }

		// Rows; a start that could not be read is no value.
		foreach (CalendarEvent ceEvent in lEvents)
		{
			Grid.GetCells().AddValue(FieldKind.String, ceEvent.Summary);
			Grid.GetCells().AddValue(FieldKind.Date, ceEvent.Start == DateTime.MinValue ? null : (object)ceEvent.Start);
			Grid.GetCells().AddValue(FieldKind.String, ceEvent.Location);
			Grid.GetCells().AddValue(FieldKind.String, ceEvent.Description);
		}

		// Return.
		return lEvents.Count;
	}
}
