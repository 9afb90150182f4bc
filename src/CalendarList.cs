using System.Collections.Generic;

// Calendar event lines.
public sealed class ContentLineList : List<PropertyLine>
{
	// Constructor.
	public ContentLineList()
	{}
}

// Typed values.
public sealed class TypedValueList : List<TypedValue>
{
	// Constructor.
	public TypedValueList()
	{}

	// Add value.
	public void AddValue(FieldKind kind, object value)
	{
		// A new wrapper is made for each added value; the value itself is not copied.
		Add(new TypedValue(kind, value));
	}
	// Fill with copies of a value.
	public void FillValues(int count, TypedValue value)
	{
		// Clear items.
		Clear();

		// Valid?
		if (count < 1)
			return;

		// Items.
		TypedValue[] aValues = new TypedValue[count];
		// With a null value, the list gets count null entries instead of wrapper objects.
		if (value != null)
		{
			// Enumerate.
			for (int ff = 0; ff < count; ff++)
				// Copy.
				aValues[ff] = new TypedValue(value);
		}

		// Add them.
		AddRange(aValues);
	}
}
