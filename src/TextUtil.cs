using System;
using System.Collections.Generic;

// Strings utilities.
public sealed class TextUtil
{
	// Constructor.
	public TextUtil()
	{}

	// Trimming strings from strings.
	public static List<string> NormalizeLines(IEnumerable<string> source, bool trim, bool removeEmptyEntries)
	{
		// New list.
		List<string> lReturn = new List<string>();

		// Valid?
		if (source != null)
		{
			// Enumerate.
			foreach (string sLine in source)
			{
				// Save.
				if (sLine == null)
				{
					// Empty.
					if (!removeEmptyEntries)
						lReturn.Add(String.Empty);
				}
				else
				{
					// Line.
					string sAdd = trim ? sLine.Trim() : sLine;
					// When trim is on, a line made only of spaces counts as empty and is dropped
					// along with truly empty lines.
					if (sAdd.Length > 0 || !removeEmptyEntries)
						// Save.
						lReturn.Add(sAdd);
				}
			}
		}

		// Return it.
		return lReturn;
	}

	/// <summary>
	/// Count substring.
	/// </summary>
	public static int CountOccurrences(string text, string value)
	{
		// The count ignores case and does not count overlapping matches, so "aaaa" contains "aa"
		// twice.
		return IndexesOf(text, value, StringComparison.OrdinalIgnoreCase).Count;
	}

	/// <summary>
	/// Collect character indexes.
	/// </summary>
	public static List<int> IndexesOf(string text, char find)
	{
		// Start.
		List<int> lReturn = new List<int>();

		// Find.
		int ii = text.IndexOf(find);
		while (ii >= 0)
		{
			// Save it.
			lReturn.Add(ii);

			// Next.
			ii = text.IndexOf(find, ii + 1);
		}

		// Return it.
		return lReturn;
	}
	/// <summary>
	/// Collect substring indexes.
	/// </summary>
	public static List<int> IndexesOf(string text, string value, StringComparison compare)
	{
		// Start.
		List<int> lReturn = new List<int>();

		// Find.
		if (!String.IsNullOrEmpty(value))
		{
			// An empty or null search value gives an empty list instead of matching at every
			// position.
			int ii = text.IndexOf(value, compare);
			while (ii >= 0)
			{
				// Save it.
				lReturn.Add(ii);

				// Next.
				ii = text.IndexOf(value, ii + value.Length, compare);
			}
		}

		// Return it.
		return lReturn;
	}
}
