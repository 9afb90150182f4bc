// Placeholder stand-in for the program's hidden string table. The real strings are not
// part of this source; vr(N) gives a name made from N alone ("_" + N), the same for the same
// N and valid as an XML element name, so the callers run with placeholders in place of the
// hidden text.
public sealed class StringTable
{
    public static string vr(int id)
    {
        return "_" + id.ToString(System.Globalization.NumberFormatInfo.InvariantInfo);
    }
}
