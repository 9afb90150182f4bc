using System;

// Calendar file line.
public sealed class PropertyLine
{
	// Extra data.
	public object Tag;
	// Line key.
	public string Key = String.Empty;
	// Line value.
	public string Value = String.Empty;

	// Constructor.
	public PropertyLine()
	{}

	// Settings.
	public override string ToString()
	{
		// This gives the text of the line as it appears in the file, for example "SUMMARY:Party".
		return Key + CalendarFile.Separator + Value;
	}
}

// Typed value.
public sealed class TypedValue
{
	// Value type.
	public FieldKind Kind;
	// Value.
	public Object Value;

	// Constructor.
	public TypedValue()
	{}
	// Constructor.
	public TypedValue(FieldKind kind, Object value)
	{
		Kind = kind;
		Value = value;
	}
	// Constructor.
	public TypedValue(TypedValue source)
		:this(source.Kind, source.Value)
	{}

	// Settings.
	public override string ToString()
	{
		if (Value == null)
			return "(none)";

		// A null value shows as "(none)"; otherwise the kind is added after the value, as in "5
		// (Integer)".
		return Value.ToString() + " (" + Kind.ToString() + ")";
	}
	// Copy it.
	public void CopyTo(TypedValue cloned)
	{
		// Copy.
		cloned.Kind = Kind;
		// This copy is shallow: a reference-type Value is shared between the source and the clone.
		cloned.Value = Value;
	}
}

// Calendar event.
public sealed class CalendarEvent
{
	// Event lines.
	public ContentLineList Lines = new ContentLineList();
	// Summary.
	public string Summary = String.Empty;
	// Start date.
	public DateTime Start = DateTime.MinValue;
	// Location.
	public string Location = String.Empty;
	// Description.
	public string Description = String.Empty;

	// Constructor.
	public CalendarEvent()
	{}

	// Settings.
	public override string ToString()
	{
		return this.Summary + " (" + this.Start.ToString("yyyyMMdd") + ")";
	}
	// Text file string.
	public string BuildText()
	{
		// Start.
		string sReturn = String.Empty;

		// Has lines.
		if (this.Lines.Count > 0)
		{
			// Enumerate.
			foreach (PropertyLine plLine in this.Lines)
				// Add it.
				sReturn = sReturn + plLine.Key + CalendarFile.Separator + plLine.Value + CalendarFile.LineEnding;
		}
		else
		{
			// Add standard lines.
			sReturn = sReturn + CalendarFile.BeginTag + CalendarFile.Separator + CalendarFile.EventComponent + CalendarFile.LineEnding;
			// Events without stored lines get a minimal block built from the fields; events with
			// read lines are written back exactly as they were read.
			sReturn = sReturn + CalendarFile.CalendarComponent + CalendarFile.Separator + "???" + CalendarFile.LineEnding;

			// Add summary.
			if (!String.IsNullOrEmpty(this.Summary))
				sReturn = sReturn + CalendarFile.SummaryTag + CalendarFile.Separator + this.Summary + CalendarFile.LineEnding;

			// Add start date.
			sReturn = sReturn + CalendarFile.DateStartTag + CalendarFile.Separator + this.Start.ToString("yyyyMMdd") + CalendarFile.LineEnding;

			// Add special lines.
			if (!String.IsNullOrEmpty(this.Location))
				sReturn = sReturn + CalendarFile.LocationTag + CalendarFile.Separator + this.Location + CalendarFile.LineEnding;
			if (!String.IsNullOrEmpty(this.Description))
				sReturn = sReturn + CalendarFile.DescriptionTag + CalendarFile.Separator + this.Description.Replace(CalendarFile.LineEnding, "\\n").Replace("\r", String.Empty) + CalendarFile.LineEnding;

			// Finish it.
			sReturn = sReturn + CalendarFile.EndTag + CalendarFile.Separator + CalendarFile.EventComponent;
		}

		// Return it.
		return sReturn;
	}
}
