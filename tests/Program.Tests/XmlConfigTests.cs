/*
 * Tests XmlConfig, which writes typed values as XML elements and reads them back from a node with
 * a fallback value. Readers look up a child element or an attribute by name and parse it according
 * to the fallback's type. They return the fallback when the name is missing and, for most types,
 * when the text does not parse. Paths separate levels with / or \.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using Xunit;

public class XmlConfigTests
{
    [Fact]
    public void BuiltElementsAreReadBack()
    {
        // The values cover escaping, each numeric type, a color with alpha, a point, a size and a
        // list whose empty entry must survive the round trip.
        string xml = "<root>"
            + XmlConfig.BuildElement("text", "a < b & c")
            + XmlConfig.BuildElement("number", 1234567)
            + XmlConfig.BuildElement("long", 1234567890123L)
            + XmlConfig.BuildElement("double", 1.5)
            + XmlConfig.BuildElement("flag", true)
            + XmlConfig.BuildElement("color", Color.FromArgb(10, 20, 30, 40))
            + XmlConfig.BuildElement("point", new PointF(1.5f, -2f))
            + XmlConfig.BuildElement("size", new Size(800, 600))
            + XmlConfig.BuildElementLines("lines", new List<string> { "x&y", "", "z" }, true)
            + "</root>";
        XmlNode node = Xml.Parse(xml);

        Assert.Equal("a < b & c", XmlConfig.GetXmlValue(node, "text", null));
        Assert.Equal(1234567, XmlConfig.GetAttributeValue(node, "number", 0));
        Assert.Equal(1234567890123L, XmlConfig.GetAttributeValue(node, "long", 0L));
        Assert.Equal(1.5, XmlConfig.GetAttributeValue(node, "double", 0.0));
        Assert.True(XmlConfig.GetAttributeValue(node, "flag", false));
        Assert.Equal(Color.FromArgb(10, 20, 30, 40).ToArgb(), XmlConfig.GetAttributeValue(node, "color", Color.Empty).ToArgb());
        Assert.Equal(new PointF(1.5f, -2f), XmlConfig.GetAttributeValue(node, "point", PointF.Empty));
        Assert.Equal(new Size(800, 600), XmlConfig.GetAttributeValue(node, "size", Size.Empty));
        // Reading the list with true keeps the empty line, while false drops it.
        Assert.Equal(new string[] { "x&y", "", "z" }, XmlConfig.GetNodeTexts(node, "lines", true).ToArray());
        Assert.Equal(new string[] { "x&y", "z" }, XmlConfig.GetNodeTexts(node, "lines", false).ToArray());
    }

    [Fact]
    public void MissingOrUnreadableValuesGiveTheAlternative()
    {
        XmlNode node = Xml.Parse("<root a=\"attr\"><n>1,000</n><bad>x</bad><pair>1|2|3</pair><color>Red</color></root>");

        Assert.Equal("attr", XmlConfig.GetXmlValue(node, "a", null));
        Assert.Equal("none", XmlConfig.GetXmlValue(node, "missing", "none"));
        // "1,000" with a thousands separator still reads as 1000, while "x" falls back to 7.
        Assert.Equal(1000, XmlConfig.GetAttributeValue(node, "n", 0));
        Assert.Equal(7, XmlConfig.GetAttributeValue(node, "bad", 7));
        Assert.True(XmlConfig.GetAttributeValue(node, "missing", true));
        // A bool that does not parse reads as false, not as the fallback true.
        Assert.False(XmlConfig.GetAttributeValue(node, "bad", true));
        // Three numbers cannot form a Size, so the fallback comes back; a color name such as Red
        // reads as that color.
        Assert.Equal(new Size(4, 4), XmlConfig.GetAttributeValue(node, "pair", new Size(4, 4)));
        Assert.Equal(Color.Red.ToArgb(), XmlConfig.GetAttributeValue(node, "color", Color.Empty).ToArgb());
        // The attribute "a" is found although the name is given as "A".
        Assert.Equal("attr", XmlConfig.GetAttributeValue(node, "A", "alt"));
    }

    [Fact]
    public void PathsWithAMissingPartFindNothingAndSelectCollectsSiblings()
    {
        XmlNode node = Xml.Parse("<root><a><b>one</b><b>two</b></a></root>");

        // Both / and \ separate path levels, and the first matching b is returned.
        Assert.Equal("b", XmlConfig.FindNode(node, "a/b").Name);
        Assert.Equal("b", XmlConfig.FindNode(node, "a\\b").Name);
        // A missing level anywhere in the path gives null, and the text readers then return their
        // fallback or an empty list.
        Assert.Null(XmlConfig.FindNode(node, "a\\x\\b"));
        Assert.Null(XmlConfig.FindNode(node, "a/missing"));
        Assert.Equal("alt", XmlConfig.GetNodeText(node, "a/missing", "alt"));
        Assert.Empty(XmlConfig.GetNodeTexts(node, "a/missing", true));
        // SelectNodes returns every sibling at the end of the path, here both b elements, or an
        // empty list when nothing matches.
        Assert.Equal("two", XmlConfig.SelectNodes(node, "a/b")[1].InnerText);
        Assert.Equal(2, XmlConfig.SelectNodes(node, "a/b").Count);
        Assert.Empty(XmlConfig.SelectNodes(node, "x/a"));
        Assert.Equal("one", XmlConfig.GetNodeText(node, "a/b", null));
    }
}
