/*
 * Tests the TextUtil string helpers: normalizing lines with optional trimming and dropping of
 * empty lines, counting matches without regard to case, and finding every index of a character or
 * substring.
 */
using System;
using Xunit;

public class TextUtilTests
{
    [Fact]
    public void NormalizeLinesTrimsAndDropsEmptyLines()
    {
        string[] lines = new string[] { " a ", null, "   ", "b" };

        // The flags mean trim, then drop empty lines. A null line always becomes "". "   " only
        // becomes empty, and so is only dropped, when trimming is on. A null list gives an empty
        // result.
        Assert.Equal(new string[] { "a", "b" }, TextUtil.NormalizeLines(lines, true, true).ToArray());
        Assert.Equal(new string[] { " a ", "", "   ", "b" }, TextUtil.NormalizeLines(lines, false, false).ToArray());
        Assert.Equal(new string[] { " a ", "   ", "b" }, TextUtil.NormalizeLines(lines, false, true).ToArray());
        Assert.Empty(TextUtil.NormalizeLines(null, true, false));
    }

    [Fact]
    public void CountOccurrencesIgnoresCaseAndDoesNotOverlap()
    {
        // Matches do not overlap, so "aaaa" holds "AA" twice, not three times; an empty search
        // string counts zero.
        Assert.Equal(2, TextUtil.CountOccurrences("aaaa", "AA"));
        Assert.Equal(1, TextUtil.CountOccurrences("Anna", "ann"));
        Assert.Equal(0, TextUtil.CountOccurrences("Anna", "bob"));
        Assert.Equal(0, TextUtil.CountOccurrences("Anna", ""));
    }

    [Fact]
    public void IndexesOfFindsEveryPlace()
    {
        Assert.Equal(new int[] { 1, 3 }, TextUtil.IndexesOf("abab", 'b').ToArray());
        // The comparison decides case: ignoring case finds "ab" at 0 and 2, while ordinal finds it
        // only at 0.
        Assert.Equal(new int[] { 0, 2 }, TextUtil.IndexesOf("abAB", "ab", StringComparison.OrdinalIgnoreCase).ToArray());
        Assert.Equal(new int[] { 0 }, TextUtil.IndexesOf("abAB", "ab", StringComparison.Ordinal).ToArray());
    }
}
