using System;
using System.Collections.Generic;
using System.Globalization;


/// <summary>
///	Date conversion from string
///	Analyze date strings and find the date format patterns that can read them
///	For many inputs the patterns that were found most often are returned
///		Usage:
///			Call static methods
/// </summary>
public sealed partial class DateParser
{

	//Static singleton object
	static DateParser SharedParser;


	//Date separators
	//	these characters always split the input
	public char[] Separators = new char[] { ' ', '-', '+', '/', '\\', ':', '\t', ',', '.' };

	//Split date-times
	//	these characters split the input only when they appear exactly once
	public char[] TimeMarkers = new char[] { 'T' };



	//Settings
	public bool AllowYear = true;
	public bool AllowMonth = true;
	public bool AllowDay = true;

	public bool AllowHour = true;
	public bool AllowMinute = true;
	public bool AllowSecond = true;
	public bool AllowMilliseconds = true;

	public bool AllowAmPm = true;
	public bool AllowZone = true;


	//Use only valid analyzed strings
	public bool ValidateCandidates = true;


	//Constructor
	public DateParser()
	{
	}



	// ***************************************************************************
	/// <summary>
	///	Analyze many strings , get back most precise one.
	///		Static method, no need to create a new instance
	///	</summary>
	public static List<string> GetMostFrequentTokens(IEnumerable<string> Strings, bool OnlyTop)
	{
		//Check singleton
		if (DateParser.SharedParser == null)
			DateParser.SharedParser = new DateParser();

		// The shared instance is created on first use and keeps the default settings, so all
		// checks are allowed and validation is on.
		return DateParser.SharedParser.MostFrequentTokens(Strings, OnlyTop);
	}



	/// <summary>
	///	Analyze string. Return all possible formats.
	///		Static method, no need to create a new instance
	///	</summary>
	public static List<string> GetFormatCandidates(string Value)
	{
		//Check singleton
		if (DateParser.SharedParser == null)
			DateParser.SharedParser = new DateParser();

		return DateParser.SharedParser.BuildFormatCandidates(Value);
	}



	/// <summary>
	///	CHecks one string against a format.
	///		static method, no need to create a new instance
	///	</summary>
	public static bool TryParseWithFormat(string Value, string DateFormat, out DateTime DateParsed)
	{
		//Check singleton
		if (DateParser.SharedParser == null)
			DateParser.SharedParser = new DateParser();

		return DateParser.SharedParser.TryParseExactFormat(Value, DateFormat, out DateParsed);
	}



	// ***************************************************************************
	/// <summary>
	///	Analyze many strings , get back most precise one.
	///	</summary>
	public List<string> MostFrequentTokens(IEnumerable<string> Strings, bool OnlyTop)
	{
		//Create a list with all differnt found strings and how ofter they appeared
		Dictionary<string, int> hashAllPossibleFormats = new Dictionary<string, int>();

		//Loop throug all strings
		foreach (string x in Strings)
		{
			//Get a list of all posible formats (multiples of same format are possible)
			foreach (string y in BuildFormatCandidates(x))
			{
				//Sanity check
				if (!string.IsNullOrEmpty(y))
				{
					//Check if this format was already used
					if (hashAllPossibleFormats.ContainsKey(y))
					{
						//Increase counter
						hashAllPossibleFormats[y] = hashAllPossibleFormats[y] + 1;
					}
					else
					{
						//Remember
						hashAllPossibleFormats.Add(y, 1);
					}
				}
			}
		}

		//Return
		List<string> ret = new List<string>();
		//Table is empty
		if (hashAllPossibleFormats.Count < 1)
			return ret;


		//Find max usage
		int iTopValue = 0;
		// Ties are kept: every format that reaches the highest count is returned. A format
		// produced twice for one input counts twice.
		foreach (string x in hashAllPossibleFormats.Keys)
			iTopValue = Math.Max(iTopValue, hashAllPossibleFormats[x]);

		//Return all formats that have the max value
		foreach (string x in hashAllPossibleFormats.Keys)
			if (OnlyTop)
			{
				//Only if on the top
				if (hashAllPossibleFormats[x] == iTopValue)
					ret.Add(x);
			}
			else
				ret.Add(x);

		//Return
		return ret;
	}




	/// <summary>
	///	Analyze string and return all possible formats.
	///		Date format as in class DateTime
	/// </summary>
	public List<string> BuildFormatCandidates(string Value)
	{
		//Local result
		CandidateList ret = new CandidateList();

		//Fix some data formats
		string sFixedString = FixTsvZoneSplitter(Value);

		//Get date and zone
		string sDate;
		string sZone;
		// FixTsvZoneSplitter must run first, so that the offset endings it normalizes reach this
		// check in the six-character form. When no offset is found, the whole normalized value is
		// analyzed as date and time.
		if (!FixZone(sFixedString, out sDate, out sZone))
		{
			//No more data
			sDate = sFixedString;
		}

		//Split DateTime in date and time ?
		string sDateX;
		string sTimeX;
		// With exactly one 'T', the two halves are analyzed by separate parsers that only know
		// date fields or only know time fields. This keeps a number after the 'T' from being read
		// as a day or month. Both parsers skip validation because the joined result is validated
		// once, below.
		if (FixDateTimeSplitter(sDate, out sDateX, out sTimeX))
		{
			//Date part only knows date fields
			DateParser dateParser = new DateParser();
			dateParser.AllowYear = true;
			dateParser.AllowMonth = true;
			dateParser.AllowDay = true;
			dateParser.AllowHour = false;
			dateParser.AllowMinute = false;
			dateParser.AllowSecond = false;
			dateParser.AllowMilliseconds = false;
			dateParser.AllowAmPm = false;
			dateParser.AllowZone = false;
			dateParser.ValidateCandidates = false;
			CandidateList lstDate = dateParser.AnalyzeSegments(SplitPart(sDateX, Separators, TimeMarkers));

			//Time part only knows time fields
			DateParser timeParser = new DateParser();
			timeParser.AllowYear = false;
			timeParser.AllowMonth = false;
			timeParser.AllowDay = false;
			timeParser.AllowHour = true;
			timeParser.AllowMinute = true;
			timeParser.AllowSecond = true;
			timeParser.AllowMilliseconds = true;
			timeParser.AllowAmPm = true;
			timeParser.AllowZone = true;
			timeParser.ValidateCandidates = false;
			CandidateList lstTime = timeParser.AnalyzeSegments(SplitPart(sTimeX, Separators, TimeMarkers));

			ret = JoinCandidates(lstDate, lstTime);
		}
		else
		{
			//Analyze date
			ret = AnalyzeSegments(SplitPart(sDate, Separators, TimeMarkers));
		}

		//Build the format strings
		List<string> retList = new List<string>();

		// sZone is appended unchanged to every format that passes validation.
		foreach (Candidate y in ret)
		{
			//Check if only usefull strings are wanted
			if (ValidateCandidates && !ValidAnalysis(y))
				continue;


			//Valid splitted content
			retList.Add(y.ToDateTimeFormat() + sZone);
		}


		//End
		return retList;
	}




	/// <summary>
	///	Find all possible formats for a list of segments
	///	</summary>
	private CandidateList AnalyzeSegments(SegmentList Segments)
	{
		//Result
		CandidateList ret = new CandidateList();

		// Each data segment is joined with every candidate built so far. If no reading of it can
		// be joined, it falls through and is kept as literal splitter text, so the candidates
		// always cover the whole input.
		foreach (Segment x in Segments)
		{
			//Data segment
			if (x.Kind == 2)
			{
				CandidateList lstToken = AnalyzeToken(x.Text);
				CandidateList lstJoined = JoinCandidates(ret, lstToken);
				if (lstJoined.Count > 0)
				{
					ret.Clear();
					ret.AddRange(lstJoined);
					continue;
				}
			}

			//Keep as splitter
			FormatElement splitter = new FormatElement(x.Text, DateField.Splitter);
			// The same splitter element is appended to every existing candidate. When the list is
			// still empty, it starts the first candidate.
			if (ret.Count < 1)
				ret.Add(new Candidate(splitter));
			else
				foreach (Candidate c in ret)
					c.Add(splitter);
		}

		//End
		return ret;
	}




	/// <summary>
	///	Find all possible meanings of one data segment
	///	</summary>
	private CandidateList AnalyzeToken(string Value)
	{
		//Result
		CandidateList ret = new CandidateList();
		string sDescriptor = string.Empty;
		int iValue = 0;

		//Month or weekday names
		if (AllowMonth && LocalTryMonthDescriptor(Value, out iValue, out sDescriptor))
		{
			ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Month)));
		}
		else if (AllowDay && LocalTryDayWeekDescriptor(Value, out iValue, out sDescriptor))
		{
			ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Day)));
		}
		else
		{
			// In the numeric branch one token can yield several readings. For example, "7" can be
			// a day, month, year, hour, minute, second or millisecond, and validation later
			// removes the combinations that do not fit.
			if (AllowDay && LocalTryDay(Value, out iValue, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Day)));

			if (AllowMonth && LocalTryMonth(Value, out iValue, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Month)));

			if (AllowYear && LocalTryYear(Value, out iValue, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Year)));

			if (AllowHour && LocalTryHour(Value, out iValue, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Hour)));

			if (AllowMinute && LocalTryMinute(Value, out iValue, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Minute)));

			if (AllowSecond && LocalTrySecond(Value, out iValue, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Second)));

			if (AllowMilliseconds && LocalTryMilliseconds(Value, out iValue, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.Milliseconds)));

			bool bAM = false;
			if (AllowAmPm && LocalTryAMPM(Value, out bAM, out sDescriptor))
				ret.Add(new Candidate(new FormatElement(Value, sDescriptor, DateField.AMPM)));

			//Compact formats without separators
			CandidateList lstCompact = SplitsInPossibleContent(Value);
			// Compact readings are only used when their fields are allowed by this parser's
			// settings.
			if (lstCompact != null && lstCompact.Count > 0)
			{
				foreach (Candidate c in lstCompact)
				{
					if (ValidSetting(c))
						ret.Add(c);
				}
			}
		}

		//End
		return ret;
	}




	/// <summary>
	///	Check one string against a format.
	///	</summary>
	public bool TryParseExactFormat(string Value, string DateFormat, out DateTime DateParsed)
	{
		//Default
		DateParsed = DateTime.MinValue;

		//Not an empty date
		try
		{
			// An empty format returns false with DateParsed left at MinValue. Exceptions from
			// parsing are swallowed and give the same result.
			if (!string.IsNullOrEmpty(DateFormat))
				if (DateTime.TryParseExact(Value, DateFormat, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite, out DateParsed))
				{
					//Everything is ok
					return true;
				}
		}
		//Failed
		catch { }


		//Nothing
		return false;
	}


	// ***************************************************************************
	/// <summary>
	///	Find all positions of a character
	///	</summary>
	private List<int> IndexOfList(string Value, char findIt)
	{
		//Create restult
		List<int> ret = new List<int>();

		//Get all indexies
		for (int iPos = Value.IndexOf(findIt); iPos >= 0; iPos = Value.IndexOf(findIt, iPos + 1))
		{
			ret.Add(iPos);
		}

		//End
		return ret;
	}



	/// <summary>
	///	Trims a string and makes it empty if needed
	///	</summary>
	private List<string> TrimAndNullList(IEnumerable<string> Strings, bool DoTrimValue, bool RemoveEmpty)
	{
		//List of objects to return
		List<string> ret = new List<string>();

		//Trim and null
		if (Strings != null)
		{
			//Loop
			foreach (string x in Strings)
			{
				//Null?
				if (x == null)
				{
					//Skip always null values?
					if (!RemoveEmpty)
						//Only if empty is desirable
						ret.Add(string.Empty);
				}
				else
				{
					//Maybe trim against empty
					string z = DoTrimValue ? x.Trim() : x;

					//Skip empty ones?
					if (z.Length > 0 || !RemoveEmpty)
						ret.Add(z);
				}
			}
		}


		//End
		return ret;
	}



	/// <summary>
	///	Get parts from date String
	/// </summary>
	private SegmentList SplitPart(string Value, IEnumerable<char> Splitter, IEnumerable<char> OnlyAsSplitterWhenInputString)
	{
		//Result
		SegmentList ret = new SegmentList();


		//Create new splitter list from input and 'OnlyAsSpliterWhen...'
		List<char> lstCharacterSplit = new List<char>();
		if (Splitter != null)
			lstCharacterSplit.AddRange(Splitter);

		//Only split when special char exists exactly once in input string
		if (OnlyAsSplitterWhenInputString != null)
			foreach (char x in OnlyAsSplitterWhenInputString)
			{
				//contains only once?
				List<int> lstPos = IndexOfList(Value, x);
				// A time marker becomes a separator only when it occurs exactly once. With none or
				// several it remains part of the data text.
				if (lstPos.Count == 1)
					lstCharacterSplit.Add(x);
			}


		//No splitter at all
		if (lstCharacterSplit.Count < 1)
		{
			//No split possible
			ret.AddSegment(Value, 2);
			return ret;
		}


		//Split the string where splitters and data change
		int iLast = 0;
		string strBuilder = string.Empty;
		foreach (char x in Value)
		{
			//Get position
			int iCur = lstCharacterSplit.Contains(x) ? 1 : 2;

			//State change
			if (iLast != iCur)
			{
				//Maybe flush last string
				if (strBuilder.Length > 0 && iLast != 0)
				{
					//Add new section
					ret.AddSegment(strBuilder, iLast);
				}

				//Remember change
				iLast = iCur;
				strBuilder = string.Empty;
			}


			//Add
			strBuilder += x;
		}


		//Only if something is left and valid
		if (strBuilder.Length > 0)
			if (iLast > 0)
			{
				//Add
				ret.AddSegment(strBuilder, iLast);
			}


		//Return a fair result
		return ret;
	}




	/// <summary>
	///	Get one single month
	///	</summary>
	private bool LocalTryMonthDescriptor(string Value, out int Month, out string Descriptor)
	{
		//Not found
		Month = -1;
		Descriptor = string.Empty;
		string strLowered = Value.ToLower();


		//Loop over namings to use
		string[][] arrNames = new string[][]
		{
			new string[] { StringTable.vr(565126989), StringTable.vr(565127035) },
			new string[] { StringTable.vr(565127020), StringTable.vr(565123229) },
			new string[] { StringTable.vr(565123248), StringTable.vr(565123260) },
			new string[] { StringTable.vr(565123245), StringTable.vr(565123289) },
			new string[] { StringTable.vr(565123274), StringTable.vr(565123316) },
			new string[] { StringTable.vr(565123299), StringTable.vr(565123308) },
			new string[] { StringTable.vr(565123101), StringTable.vr(565123078) },
			new string[] { StringTable.vr(565123127), StringTable.vr(565123106) },
			new string[] { StringTable.vr(565123159), StringTable.vr(565123143) },
			new string[] { StringTable.vr(565123196), StringTable.vr(565123178) },
			new string[] { StringTable.vr(565123457), StringTable.vr(565123470) },
			new string[] { StringTable.vr(565123491), StringTable.vr(565123536) },
		};

		for (int i = 0; i < arrNames.Length; i++)
		{
			List<string> lstValid = TrimAndNullList(arrNames[i], false, false);

			//Add numbered ones
			lstValid.Add(new DateTime(1900, 1 + i, 1).ToString(StringTable.vr(565123527)).ToLower());


			//loop all valid ones
			foreach (string y in lstValid)
			{
				//Compare and return if OK
				if (y == strLowered)
				{
					Descriptor = StringTable.vr(565123527);
					Month = i + 1;
					return true;
				}

				// The prefix rule only fires for names longer than three characters. It lets a
				// three-letter input match the start of a full name.
				if (y.Length > 3 && y.Substring(0, 3) == strLowered)
				{
					Descriptor = StringTable.vr(565123568);
					Month = i + 1;
					return true;
				}
			}
		}//for each



		//end
		return false;
	}




	/// <summary>
	///	Get one single weekday
	///	</summary>
	private bool LocalTryDayWeekDescriptor(string Value, out int Day, out string Descriptor)
	{
		//Not found
		Day = -1;
		Descriptor = string.Empty;
		string strLowered = Value.ToLower();


		//Loop over namings to use
		string[][] arrNames = new string[][]
		{
			new string[] { StringTable.vr(565123578), StringTable.vr(565123561) },
			new string[] { StringTable.vr(565123332), StringTable.vr(565123378) },
			new string[] { StringTable.vr(565123369), StringTable.vr(565123417) },
			new string[] { StringTable.vr(565123400), StringTable.vr(565123449) },
			new string[] { StringTable.vr(565123436), StringTable.vr(565123739) },
			new string[] { StringTable.vr(565123726), StringTable.vr(565123775) },
			new string[] { StringTable.vr(565123794), StringTable.vr(565123777) },
		};

		for (int i = 0; i < arrNames.Length; i++)
		{
			List<string> lstValid = TrimAndNullList(arrNames[i], false, false);

			//Add numbered ones
			lstValid.Add(new DateTime(1900, 1, 1 + i).ToString(StringTable.vr(565123836)).ToLower());


			//loop all valid ones
			foreach (string y in lstValid)
			{
				//Compare and return if OK
				if (y == strLowered)
				{
					Descriptor = StringTable.vr(565123836);
					Day = i + 1;
					return true;
				}

				// This is the same three-character prefix rule as for month names.
				if (y.Length > 3 && y.Substring(0, 3) == strLowered)
				{
					Descriptor = StringTable.vr(565123817);
					Day = i + 1;
					return true;
				}
			}
		}//for each



		//end
		return false;
	}





	/// <summary>
	///	Get one year as number
	///	</summary>
	private bool LocalTryYear(string Value, out int Year, out string Descriptor)
	{
		//Nothing yet
		Year = -1;
		Descriptor = string.Empty;

		//Empty value
		if (string.IsNullOrEmpty(Value))
			return false;

		//3 or 4 digits
		if (Value.Length == 3 || Value.Length == 4)
		{
			if (int.TryParse(Value, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out Year))
			{
				Descriptor = Value.Length == 3 ? StringTable.vr(565123603) : StringTable.vr(565132867);
				return true;
			}
		}
		//Normalize year
		else if (Value.Length <= 2)
			if (int.TryParse(Value, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out Year))
			{
				//Up to five years ahead it is 20xx, otherwise 19xx
				if (Year <= DateTime.Now.Year - 2000 + 5)
					Year = Year + 2000;
				else
					Year = Year + 1900;


				//Simple year2
				Descriptor = StringTable.vr(565123613);
				return true;
			}


		//end
		return false;
	}



	private bool LocalTryMonth(string Value, out int Month, out string Descriptor)
	{
		//Default
		Month = -1;
		Descriptor = string.Empty;

		//Valid range
		if (TryInt(Value, 1, 12, out Month))
		{
			//Simple month
			Descriptor = StringTable.vr(565123588);
			return true;
		}


		//End
		return false;
	}



	private bool LocalTryDay(string Value, out int Day, out string Descriptor)
	{
		//Default
		Day = -1;
		Descriptor = string.Empty;

		//Valid range
		if (TryInt(Value, 1, 31, out Day))
		{
			//Day of month
			Descriptor = StringTable.vr(565123599);
			return true;
		}

		//end
		return false;
	}




	private bool LocalTryHour(string Value, out int Hour, out string Descriptor)
	{
		//Default
		Hour = -1;
		Descriptor = string.Empty;

		//Valid range
		if (TryInt(Value, 0, 23, out Hour))
		{
			//Only hour
			Descriptor = StringTable.vr(565123638);
			return true;
		}

		//End
		return false;
	}




	private bool LocalTryMinute(string Value, out int Minute, out string Descriptor)
	{
		//Default
		Minute = -1;
		Descriptor = string.Empty;

		//Valid range
		if (TryInt(Value, 0, 59, out Minute))
		{
			//Only minute
			Descriptor = StringTable.vr(565123617);
			return true;
		}


		//End
		return false;
	}



	private bool LocalTrySecond(string Value, out int Second, out string Descriptor)
	{
		//Default
		Second = -1;
		Descriptor = string.Empty;

		//Valid range
		if (TryInt(Value, 0, 59, out Second))
		{
			//Only seconds
			Descriptor = StringTable.vr(565123624);
			return true;
		}


		//End
		return false;
	}




	private bool LocalTryMilliseconds(string Value, out int Millisecond, out string Descriptor)
	{
		//Default
		Millisecond = -1;
		Descriptor = string.Empty;


		//Valid range
		//	Only 7 digits in ticks are allowed
		if (TryInt(Value, 0, 9999999, out Millisecond))
		{
			//One format character per digit
			for (int i = 0; i < Value.Length; i++)
				Descriptor = Descriptor + StringTable.vr(565123667);


			//End
			return true;
		}


		//End
		return false;
	}



	private bool LocalTryAMPM(string Value, out bool AM, out string Descriptor)
	{
		//Default
		AM = false;
		Descriptor = string.Empty;

		//Last test
		if (Value == null)
			return false;


		//am/pm
		DateTime dtAM = new DateTime(2000, 1, 1, 1, 0, 0);
		DateTime dtPM = new DateTime(2000, 1, 1, 20, 0, 0);


		string strAM = dtAM.ToString(StringTable.vr(565123675));
		string strAMZ = dtAM.ToString(StringTable.vr(565123651));
		string strPM = dtPM.ToString(StringTable.vr(565123675));
		string strPMZ = dtPM.ToString(StringTable.vr(565123651));


		//am?
		if (string.Compare(Value, StringTable.vr(565123658), true) == 0 || string.Compare(Value, StringTable.vr(565123698), true) == 0 || string.Compare(Value, strAM, true) == 0 || string.Compare(Value, strAMZ, true) == 0)
		{
			//Ok
			Descriptor = (Value.Length == 1) ? StringTable.vr(565123675) : StringTable.vr(565123651);
			AM = true;
			return true;
		}

		//pm?
		if (string.Compare(Value, StringTable.vr(565123709), true) == 0 || string.Compare(Value, StringTable.vr(565123685), true) == 0 || string.Compare(Value, strPM, true) == 0 || string.Compare(Value, strPMZ, true) == 0)
		{
			//Ok
			Descriptor = (Value.Length == 1) ? StringTable.vr(565123675) : StringTable.vr(565123651);
			AM = false;
			return true;
		}

		//End
		return false;
	}





	/// <summary>
	///	Get a list of all valid patterns. For one value there may be more than one valid pattern.
	///		The most exact one should be selected at the end of calculation process
	///	</summary>
	private CandidateList SplitsInPossibleContent(string Value)
	{
		//Result
		CandidateList ret = new CandidateList();


		//Do not need any checking
		if (Value == null)
			return ret;


		//All possible
		foreach (string x in new string[]
		{
			StringTable.vr(565123692), StringTable.vr(565123997), StringTable.vr(565123978), StringTable.vr(565124027),
			StringTable.vr(565124008), StringTable.vr(565124055), StringTable.vr(565124034), StringTable.vr(565124081),
			StringTable.vr(565124008), StringTable.vr(565124092), StringTable.vr(565124075)
		})
		{
			//Match?
			if (Value.Length == x.Length)
			{
				// A compact pattern is only tried when its length equals the input length. The
				// candidate is kept only if exact parsing succeeds.
				Candidate c = TryAnalysisIsSpecialized(Value, x);
				if (c != null)
					ret.Add(c);
			}
		}



		//Thats all
		return ret;
	}





	/// <summary>
	///	Try to build a candidate from a specialized DateTime Format
	///	</summary>
	private Candidate TryAnalysisIsSpecialized(string Value, string DateFormat)
	{
		try
		{
			DateTime dtOut = DateTime.MinValue;
			// Parse failures and exceptions both yield null, so one bad pattern never stops the
			// other patterns from being tried.
			if (TryParseExactFormat(Value, DateFormat, out dtOut))
			{
				//Make return
				Candidate ret = new Candidate();
				if (ret.LoadDateTimeFormat(DateFormat))
					return ret;
			}
		}
		//Failed
		catch { }


		//Nothing
		return null;
	}




	/// <summary>
	/// The value is parsed with the invariant culture. Outside [Minimum, Maximum], Out is reset to
	/// -1 and false is returned.
	/// </summary>
	private bool TryInt(string Value, int Minimum, int Maximum, out int Out)
	{
		//Preset old value
		Out = -1;


		//Empty value
		if (Value == null)
			return false;


		//Valid result
		if (!int.TryParse(Value, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out Out))
			return false;


		//Valid range
		if (Out < Minimum || Out > Maximum)
		{
			//Reset
			Out = -1;
			return false;
		}


		//ok
		return true;
	}





	//Check if this is a valid analysis
	private bool ValidAnalysis(Candidate Content)
	{
		//Dictionary to check if item is specified
		Dictionary<DateField, int> datFound = new Dictionary<DateField, int>();


		//all content
		for (int i = 0; i < Content.Count; i++)
		{
			// Each real field may occur only once. A second Year, Hour or similar rejects the
			// whole candidate. Unknown and Splitter elements are ignored.
			FormatElement c = Content[i];

			//If valid type
			if (c.Field != DateField.Unknown && c.Field != DateField.Splitter)
			{
				//Check if already set
				if (datFound.ContainsKey(c.Field))
					return false;


				//Remember
				datFound.Add(c.Field, i);
			}
		}



		//Last analysed stuff
		FormatElement lastElement = null;

		//Last known field
		DateField iLastType = DateField.Unknown;
		// A block is None before any of its fields, Resolved while its fields are being read, and
		// NotResolved once the other block has started. A closed block cannot be reopened.
		const int iPos_None = 0;
		const int iPos_Resolved = 1;
		const int iPos_NotResolved = 2;

		//State of date and time block
		int iDatePos = iPos_None;
		int iTimePos = iPos_None;

		//Date fields used
		int iDateTypes = 0;

		//Time fields used
		int iTimeTypes = 0;


		foreach (FormatElement x in Content)
		{
			//Date field
			if (x.Field == DateField.Year || x.Field == DateField.Month || x.Field == DateField.Day)
			{
				// A date field may not follow an Hour or a Zone directly. It may follow Minute,
				// Second, Milliseconds or AMPM.
				if (iLastType != DateField.Year && iLastType != DateField.Month && iLastType != DateField.Day && iLastType != DateField.Minute && iLastType != DateField.Second && iLastType != DateField.Milliseconds && iLastType != DateField.AMPM && iLastType != DateField.Unknown)
					return false;

				//Date block already closed
				if (iDatePos == iPos_NotResolved)
					return false;

				//Single time field before date
				if (iTimeTypes == 1)
					return false;

				//Close time block
				if (iTimePos == iPos_Resolved)
					iTimePos = iPos_NotResolved;

				//Remember
				iDatePos = iPos_Resolved;
				iDateTypes++;
			}
			else
				//Hour
				if (x.Field == DateField.Hour)
				{
					//Only valid when Date or unknown is first
					if (iLastType != DateField.Year && iLastType != DateField.Month && iLastType != DateField.Day && iLastType != DateField.Unknown)
						return false;


					//Time block already started
					if (iTimePos != iPos_None)
						return false;


					//A single date field is not enough
					if (iDateTypes == 1)
						return false;


					//Close date block
					if (iDatePos == iPos_Resolved)
						iDatePos = iPos_NotResolved;


					//Remember
					iTimePos = iPos_Resolved;
					iTimeTypes++;
				}
				else
					//Minute
					if (x.Field == DateField.Minute)
					{
						if (iLastType != DateField.Year && iLastType != DateField.Month && iLastType != DateField.Day && iLastType != DateField.Hour && iLastType != DateField.Unknown)
							return false;


						//Time block already closed
						if (iTimePos == iPos_NotResolved)
							return false;


						//Close date block
						if (iDatePos == iPos_Resolved)
							iDatePos = iPos_NotResolved;


						//Remember
						iTimePos = iPos_Resolved;
						iTimeTypes++;
					}
					else
						//Second
						if (x.Field == DateField.Second)
						{
							// Seconds must follow minutes directly or start the candidate.
							if (iLastType != DateField.Minute && iLastType != DateField.Unknown)
								return false;


							//Time block already closed
							if (iTimePos == iPos_NotResolved)
								return false;


							//Close date block
							if (iDatePos == iPos_Resolved)
								iDatePos = iPos_NotResolved;


							//Remember
							iTimePos = iPos_Resolved;
							iTimeTypes++;
						}
						else
							//Millisecond
							if (x.Field == DateField.Milliseconds)
							{
								//Must be second
								if (iLastType != DateField.Second)
									return false;

								//Time block already closed
								if (iTimePos == iPos_NotResolved)
									return false;

								//Close date block
								if (iDatePos == iPos_Resolved)
									iDatePos = iPos_NotResolved;


								//Last one is a dot?
								if (lastElement == null || lastElement.Field != DateField.Splitter)
									return false;

								// Fraction digits are only accepted after a single '.' or ','
								// separator.
								if (lastElement.Text.Length != 1 || (lastElement.Text[0] != '.' && lastElement.Text[0] != ','))
									return false;


								//Remember
								iTimePos = iPos_Resolved;
								iTimeTypes++;
							}
							else
								//AM/PM
								if (x.Field == DateField.AMPM)
								{
									// The am/pm field must close a time that has at least minutes.
									if (iLastType != DateField.Minute && iLastType != DateField.Second && iLastType != DateField.Milliseconds)
										return false;


									//Time block already closed
									if (iTimePos == iPos_NotResolved)
										return false;

									//Close date block
									if (iDatePos == iPos_Resolved)
										iDatePos = iPos_NotResolved;


									//Remember
									iTimePos = iPos_Resolved;
									iTimeTypes++;
								}
								else
									//Time offset
									if (x.Field == DateField.Zone)
									{
										// A zone must follow a time field and does not open or
										// close a block.
										if (iLastType != DateField.Minute && iLastType != DateField.Second && iLastType != DateField.Milliseconds && iLastType != DateField.AMPM)
											return false;


										//Time block already closed
										if (iTimePos == iPos_NotResolved)
											return false;
									}


			//Remember last one
			if (x.Field != DateField.Unknown && x.Field != DateField.Splitter)
				iLastType = x.Field;

			//Remember last analysed stuff
			lastElement = x;
		}


		//Time with a date needs an hour
		if (iDateTypes > 0 && iTimeTypes > 1 && !datFound.ContainsKey(DateField.Hour))
			return false;


		//A single time field is not accepted
		if (iTimeTypes == 1)
			return false;


		//Date with time needs at least month and day
		if (iTimeTypes > 0 && iDateTypes > 0)
		{
			// A combined date and time is accepted when month and day are present, with or without
			// a year.
			if (!datFound.ContainsKey(DateField.Year) || !datFound.ContainsKey(DateField.Month) || !datFound.ContainsKey(DateField.Day))
			{
				if (!datFound.ContainsKey(DateField.Month) || !datFound.ContainsKey(DateField.Day))
					return false;
			}
		}


		//Two date fields need a month
		if (iDateTypes == 2 && !datFound.ContainsKey(DateField.Month))
			return false;


		//Valid combination
		return true;
	}





	//Normalize zone and am/pm endings
	private string FixTsvZoneSplitter(string Value)
	{
		//Default
		if (string.IsNullOrEmpty(Value))
			return Value;


		//Get length
		int iLength = Value.Length;

		// The first matching ending returns at once, so the order of these checks decides the
		// result. Each substring length must equal the length of the ending it replaces, or
		// characters are lost or left behind.
		if (Value.EndsWith(StringTable.vr(565123860), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565123870);

		if (Value.EndsWith(StringTable.vr(565123853), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 2) + StringTable.vr(565123870);

		if (Value.EndsWith(StringTable.vr(565123892), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565123870);

		if (Value.EndsWith(StringTable.vr(565123902), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565123880);

		if (Value.EndsWith(StringTable.vr(565123927), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565123905);

		if (Value.EndsWith(StringTable.vr(565123916), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565123958);

		if (Value.EndsWith(StringTable.vr(565123941), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565123880);

		if (Value.EndsWith(StringTable.vr(565123951), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565124249);

		if (Value.EndsWith(StringTable.vr(565124228), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565123958);

		if (Value.EndsWith(StringTable.vr(565124238), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565124280);

		if (Value.EndsWith(StringTable.vr(565124263), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 3) + StringTable.vr(565124249);

		if (Value.EndsWith(StringTable.vr(565124305), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 1) + StringTable.vr(565123870);

		if (Value.EndsWith(StringTable.vr(565123658), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 1) + StringTable.vr(565124313);

		// This single-character ending is skipped when the value ends with either of the two
		// longer am/pm forms that LocalTryAMPM also accepts. Those endings must stay intact for
		// the am/pm reading.
		if (Value.EndsWith(StringTable.vr(565124292), StringComparison.OrdinalIgnoreCase) && !Value.EndsWith(StringTable.vr(565123698), StringComparison.OrdinalIgnoreCase) && !Value.EndsWith(StringTable.vr(565123685), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 1) + StringTable.vr(565124300);

		if (Value.EndsWith(StringTable.vr(565124347), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 1) + StringTable.vr(565124323);

		if (Value.EndsWith(StringTable.vr(565124334), StringComparison.OrdinalIgnoreCase))
			return Value.Substring(0, iLength - 1) + StringTable.vr(565124118);


		//A zone follows a time: without one, a sign is a date separator, as in "2013-12-06"
		if (Value.IndexOf(':') < 0 && Value.IndexOfAny(TimeMarkers) < 0)
			return Value;

		//Zone with four digits
		if (iLength >= 5)
		{
			// A sign five characters from the end means a four-digit offset such as "+0100". A
			// string is inserted before the last two digits so that FixZone can later find the
			// sign at length-6.
			if (Value[iLength - 5] == '+' || Value[iLength - 5] == '-')
			{
				return Value.Substring(0, iLength - 2) + StringTable.vr(565127123) + Value.Substring(iLength - 2, 2);
			}
		}

		//Zone with two digits
		if (iLength >= 3)
		{
			// A sign three characters from the end means a two-digit offset. It is extended so
			// that the six-character shape checked in FixZone can match.
			if (Value[iLength - 3] == '+' || Value[iLength - 3] == '-')
			{
				return Value + StringTable.vr(565124101);
			}
		}

		//Zone with one digit
		if (iLength >= 2)
		{
			// A sign two characters from the end means a one-digit offset. A string is inserted
			// before the digit and another is appended, which brings it to the same six-character
			// shape.
			if (Value[iLength - 2] == '+' || Value[iLength - 2] == '-')
			{
				return Value.Substring(0, iLength - 1) + StringTable.vr(565127682) + Value.Substring(iLength - 1, 1) + StringTable.vr(565124101);
			}
		}



		return Value;
	}


	//Get date-zone parts
	//	2013-12-06T10:27:15+01:00
	private bool FixZone(string Value, out string DateOut, out string ZoneOut)
	{
		//Default
		DateOut = ZoneOut = string.Empty;


		//Empty
		if (string.IsNullOrEmpty(Value))
			return false;


		//Get length
		int iLength = Value.Length;


		//The minumum should be 6: +02:00
		if (iLength >= 6)
		{
			// A trailing offset is exactly six characters, a sign, two digits, a colon and two
			// digits. For "2013-12-06T10:27:15+01:00" (length 25), index 19 is '+' and index 22 is
			// ':', so DateOut is "2013-12-06T10:27:15" and ZoneOut is "+01:00".
			if (Value[iLength - 6] == '+' || Value[iLength - 6] == '-')
			{
				//Must end like this
				if (Value[iLength - 3] == ':')
				{
					DateOut = Value.Substring(0, iLength - 6);
					ZoneOut = Value.Substring(iLength - 6);
					return true;
				}
			}
		}

		//nothing
		return false;
	}



	/// <summary>
	///	Get separate Date and Time from string
	///	</summary>
	private bool FixDateTimeSplitter(string Value, out string DateOut, out string TimeOut)
	{
		//Default
		DateOut = TimeOut = string.Empty;


		//Empty
		if (string.IsNullOrEmpty(Value))
			return false;


		//Get fixer
		List<int> lstTime = IndexOfList(Value, 'T');
		// The 'T' stays at the start of TimeOut. Because it occurs exactly once there, SplitPart
		// treats it as a separator segment.
		if (lstTime.Count == 1)
		{
			//Split
			DateOut = Value.Substring(0, lstTime[0]);
			TimeOut = Value.Substring(lstTime[0]);
			return true;
		}


		//Nothing special
		return false;
	}




	//Combine every candidate of the first list with every candidate of the second list
	private CandidateList JoinCandidates(CandidateList First, CandidateList Second)
	{
		//start
		CandidateList ret = new CandidateList();


		//Only one side has content
		if (First.Count < 1 && Second.Count > 0)
			ret.AddRange(Second.Clone());
		else if (Second.Count < 1 && First.Count > 0)
			ret.AddRange(First.Clone());


		//Join all content
		if (First.Count > 0 && Second.Count > 0)
		{
			foreach (Candidate y in Second)
			{
				foreach (Candidate x in First)
				{
					Candidate c = x.Clone();
					if (c.TryAppend(y.Clone()))
						ret.Add(c);
				}
			}
		}


		//End
		return ret;
	}




	//Check if settings agree
	private bool ValidSetting(Candidate Value)
	{
		//Loop stuff
		foreach (FormatElement x in Value)
		{
			//Analyze all
			switch (x.Field)
			{
				// A field that is switched off rejects the whole compact candidate, not only that
				// element.
				case DateField.Year:
					if (!AllowYear) return false;
					break;

				case DateField.Month:
					if (!AllowMonth) return false;
					break;

				case DateField.Day:
					if (!AllowDay) return false;
					break;


				case DateField.Hour:
					if (!AllowHour) return false;
					break;

				case DateField.Minute:
					if (!AllowMinute) return false;
					break;

				case DateField.Second:
					if (!AllowSecond) return false;
					break;

				case DateField.Milliseconds:
					if (!AllowMilliseconds) return false;
					break;


				case DateField.AMPM:
					if (!AllowAmPm) return false;
					break;

				case DateField.Zone:
					if (!AllowZone) return false;
					break;
			}//switch
		}



		//o.k.
		return true;
	}




	/// <summary>
	/// Unknown and Splitter carry no date meaning. Validation skips them and the Allow settings
	/// never reject them.
	/// </summary>
	public enum DateField : int
	{
		Unknown = 0,
		Splitter = 1,

		Year = 2,
		Month = 3,
		Day = 4,

		Hour = 5,
		Minute = 6,
		Second = 7,
		Milliseconds = 8,

		AMPM = 9,
		Zone = 10,
	}





	/// <summary>
	///	A piece of the input string
	///	</summary>
	private sealed class Segment
	{
		/// <summary>
		/// 1 is a separator run and 2 is a data run, as set by SplitPart.
		/// </summary>
		public int Kind;
		public object Tag;

		public string Text = string.Empty;
		public string Suffix = string.Empty;


		public Segment()
		{
		}


		//1 is separator
		//2 is data
		public Segment(string Text, int Kind)
			: this(Text, Kind, string.Empty)
		{
		}


		//For suffix
		public Segment(string Text, int Kind, string Suffix)
		{
			this.Text = Text;
			this.Suffix = Suffix;
			this.Kind = Kind;
		}



		public override string ToString()
		{
			string strType = (Kind == 1) ? StringTable.vr(565126955) : string.IsNullOrEmpty(Suffix) ? string.Empty : StringTable.vr(565126947) + Suffix + StringTable.vr(565132645);
			return Text + StringTable.vr(565127002) + strType;
		}
	}


	/// <summary>
	///	A list of pieces
	///	</summary>
	private sealed partial class SegmentList : List<Segment>
	{
		public SegmentList()
		{
		}


		//Add a piece
		public void AddSegment(string Text, int Kind)
		{
			Add(new Segment(Text, Kind));
		}



		public override string ToString()
		{
			string ret = string.Empty;
			foreach (Segment x in this)
			{
				ret += x.ToString();
			}


			//End
			return ret;
		}
	}


	/// <summary>
	///	One possible reading of the input
	///	</summary>
	private sealed partial class Candidate : List<FormatElement>
	{
		public Candidate()
		{
		}

		//Constructor
		public Candidate(FormatElement One)
		{
			Add(One);
		}

		//Constructor
		public Candidate(Candidate One)
		{
			AddRange(One);
		}


		//Copy with copied elements
		public Candidate Clone()
		{
			Candidate ret = new Candidate();
			foreach (FormatElement x in this)
				ret.Add(new FormatElement(x));
			return ret;
		}


		//Append another reading, unless one of its fields is already here
		public bool TryAppend(Candidate Other)
		{
			foreach (FormatElement x in Other)
				if (x.Field != DateField.Unknown && x.Field != DateField.Splitter)
					foreach (FormatElement y in this)
						if (y.Field == x.Field)
							return false;

			AddRange(Other);
			return true;
		}


		//DateTime format string, splitters as escaped literals
		public string ToDateTimeFormat()
		{
			string ret = string.Empty;
			foreach (FormatElement x in this)
			{
				if (x.Field != DateField.Splitter)
					ret += x.Format;
				else
					foreach (char c in x.Text)
						ret += "\\" + c;
			}
			return ret;
		}


		//Fill from a DateTime custom format, false when it has no field
		public bool LoadDateTimeFormat(string DateFormat)
		{
			string sLetters = "yMdHhmsftz";
			DateField[] aFields = new DateField[] { DateField.Year, DateField.Month, DateField.Day, DateField.Hour, DateField.Hour, DateField.Minute, DateField.Second, DateField.Milliseconds, DateField.AMPM, DateField.Zone };
			bool bFound = false;

			//Runs of the same character
			for (int i = 0, j = 0; i < DateFormat.Length; i = j)
			{
				while (j < DateFormat.Length && DateFormat[j] == DateFormat[i])
					j++;

				string sRun = DateFormat.Substring(i, j - i);
				int k = sLetters.IndexOf(DateFormat[i]);
				if (k >= 0)
				{
					Add(new FormatElement(sRun, sRun, aFields[k]));
					bFound = true;
				}
				else
					Add(new FormatElement(sRun, DateField.Splitter));
			}

			//End
			return bFound;
		}
	}



	/// <summary>
	///	A date information
	///	</summary>
	private sealed partial class FormatElement
	{
		public DateField Field;

		public string Text = string.Empty;
		public string Format = string.Empty;



		public FormatElement()
		{
		}


		public FormatElement(FormatElement One)
		{
			One.CopyTo(this);
		}


		public FormatElement(string Text, DateField Field)
			: this(Text, string.Empty, Field)
		{
		}


		public FormatElement(string Text, string Format, DateField Field)
		{
			this.Text = Text;
			this.Format = Format;
			this.Field = Field;
		}


		//Copy into another element
		public void CopyTo(FormatElement Target)
		{
			Target.Field = Field;
			Target.Text = Text;
			Target.Format = Format;
		}


		public override string ToString()
		{
			// Elements without a format print only their text, so splitters show up literally.
			if (!string.IsNullOrEmpty(Format))
				return string.Concat(new string[] { Field.ToString(), StringTable.vr(565132666), Format, StringTable.vr(565126978), Text, StringTable.vr(565132645) });
			return Text;
		}
	}




	//A list of possible readings
	private sealed partial class CandidateList : List<Candidate>
	{
		public CandidateList()
		{
		}


		//Copies of all readings
		public CandidateList Clone()
		{
			CandidateList ret = new CandidateList();
			foreach (Candidate x in this)
				ret.Add(x.Clone());
			return ret;
		}
	}

}
