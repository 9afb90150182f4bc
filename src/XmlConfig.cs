using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;

/// <summary>
/// Contains XML helper functions
/// </summary>
public sealed class XmlConfig
{
    public XmlConfig()
    {
    }

    /// <summary>
    /// Return the string value for the attribute named name. Or alternative if the attribute is not found.
    /// </summary>
    public static string GetAttributeValue(XmlNode node, string name, string alternative)
    {
        try
        {
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                if (string.Compare(node.Attributes[i].Name, name, true) == 0)
                {
                    string value = node.Attributes[i].Value;
                    if (value == null)
                        return string.Empty;
                    return value;
                }
            }
        }
        catch { }
        return alternative;
    }

    /// <summary>
    /// Return the string value for the xml element named name
    /// </summary>
    public static string GetNodeText(XmlNode node, string path, string alternative)
    {
        try
        {
            XmlNode n = FindNode(node, path);
            if (n != null)
            {
                string value = n.InnerText;
                if (value == null)
                    return string.Empty;
                return value;
            }
        }
        catch { }
        return alternative;
    }

    /// <summary>
    /// Returns an XmlNode based on a path search.
    /// Example of path: "Program/Options"
    /// </summary>
    /// <returns>null if not found</returns>
    public static XmlNode FindNode(XmlNode parent, string path)
    {
        // A path uses '/' if it contains any, otherwise '\\'; mixed separators are split on '/'
        // only.
        try
        {
            //Find out which separator is used
            char separator = '\\';
            if (path.IndexOf('/') >= 0)
                separator = '/';

            //Split up the path and find the final node
            string[] parts = path.Split(separator);
            XmlNode nsub = parent;
            // A path part with no matching child ends the search with null.
            for (int i = 0; i < parts.Length && nsub != null; i++)
            {
                XmlNode nfound = null;
                for (int ni = 0; ni < nsub.ChildNodes.Count; ni++)
                {
                    if (string.Compare(nsub.ChildNodes[ni].Name, parts[i], true) == 0)
                    {
                        nfound = nsub.ChildNodes[ni];
                        break;
                    }
                }
                nsub = nfound;
            }
            return nsub; //Return the last found node in the path
        }
        catch { }
        // Null is also returned when an exception occurs, such as a null path.
        return null;
    }

    public static List<XmlNode> SelectNodes(XmlNode parent, string path)
    {
        List<XmlNode> list = new List<XmlNode>();

        try
        {
            //Find out which separator is used
            char separator = '\\';
            if (path.IndexOf('/') >= 0)
                separator = '/';

            //Split up the path and find the final node
            string[] parts = path.Split(separator);
            XmlNode nsub = parent;
            // Unlike FindNode, the last part collects every matching sibling; an unmatched middle
            // part ends the search the same way, with an empty list.
            for (int i = 0; i < parts.Length && nsub != null; i++)
            {
                XmlNode nfound = null;
                for (int ni = 0; ni < nsub.ChildNodes.Count; ni++)
                {
                    if (string.Compare(nsub.ChildNodes[ni].Name, parts[i], true) == 0)
                    {
                        //The last part is the actual value we look for
                        if (i != parts.Length - 1)
                        {
                            nfound = nsub.ChildNodes[ni];
                            break;
                        }
                        else
                        {
                            //Add all the subnodes with the same name
                            list.Add(nsub.ChildNodes[ni]);
                        }
                    }
                }
                nsub = nfound;
            }
        }
        catch { }

        return list;
    }

    /// <summary>
    /// Use entities in a string
    /// </summary>
    public static string EscapeText(string s)
    {
        // Only &, < and > are replaced; quotes are left alone, so the output suits element text
        // but not quoted attributes.
        if (string.IsNullOrEmpty(s))
            return s;

        string safe = s;
        // The ampersand must be replaced first, or the entities added next would be escaped twice.
        safe = safe.Replace("&", "&amp;");
        safe = safe.Replace("<", "&lt;");
        safe = safe.Replace(">", "&gt;");
        return safe;
    }

    /// <summary>
    /// Remove entities in a string
    /// </summary>
    public static string UnescapeText(string s)
    {
        if (string.IsNullOrEmpty(s))
            return s;

        string safe = s;
        // The ampersand must be replaced last, or "&amp;lt;" would become "<" rather than "&lt;".
        safe = safe.Replace("&lt;", "<");
        safe = safe.Replace("&gt;", ">");
        safe = safe.Replace("&amp;", "&");
        return safe;
    }

    /// <summary>
    /// Return the string value for the xml element or attribute named path
    /// </summary>
    static public string GetXmlValue(XmlNode Parent, string path, string alternative)
    {
        // path goes to SelectSingleNode as XPath; an element match is preferred, then an attribute
        // of the same name is tried.
        try
        {
            //Find the subnode
            XmlNode child = Parent.SelectSingleNode(path);
            if (child != null)
                return UnescapeText(child.InnerXml);

            //Did nothing work?
            XmlAttribute attrib = Parent.Attributes[path];
            if (attrib != null)
                return UnescapeText(attrib.Value);
        }
        catch { }

        return alternative;
    }

    /// <summary>
    /// Return the int value for the xml element named path
    /// </summary>
    static public int GetAttributeValue(XmlNode node, string path, int alternative)
    {
        string valueStr = GetXmlValue(node, path, string.Empty);
        if (valueStr.Length < 1)
            return alternative;

        int value = alternative;
        // NumberStyles.Number allows thousands separators, so "1,000" parses as 1000; exponents
        // are rejected.
        if (!int.TryParse(valueStr, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out value))
            return alternative;
        return value;
    }

    /// <summary>
    /// Return the long value for the xml element named path
    /// </summary>
    static public long GetAttributeValue(XmlNode node, string path, long alternative)
    {
        string valueStr = GetXmlValue(node, path, string.Empty);
        if (valueStr.Length < 1)
            return alternative;

        long value = alternative;
        if (!long.TryParse(valueStr, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out value))
            return alternative;
        return value;
    }

    /// <summary>
    /// Return the double value for the xml element named name. Or alternative if the value is not found or null.
    /// </summary>
    static public double GetAttributeValue(XmlNode node, string path, double alternative)
    {
        string valueStr = GetXmlValue(node, path, string.Empty);
        if (valueStr.Length < 1)
            return alternative;

        double value = alternative;
        if (!double.TryParse(valueStr, NumberStyles.Number | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out value))
            return alternative;
        return value;
    }

    /// <summary>
    /// Return the bool value for the xml element named path
    /// </summary>
    static public bool GetAttributeValue(XmlNode node, string path, bool alternative)
    {
        // The default is turned into "1" or "0" so a missing value yields alternative; any text
        // other than "1" or "true" reads as false.
        string valueStr = GetXmlValue(node, path, alternative ? "1" : "0");
        return ("1" == valueStr || "true" == valueStr.ToLower());
    }

    /// <summary>
    /// Return the Color for the xml element or attribute named path
    /// </summary>
    static public Color GetAttributeValue(XmlNode node, string path, Color alternative)
    {
        string value = GetXmlValue(node, path, string.Empty);
        if (string.IsNullOrEmpty(value))
            return alternative;

        int id = 0;
        // Whole numbers are read as ARGB as written by BuildElement(Color), for example -16777216
        // is opaque black; other text goes to FromHtml such as "#FF0000" or "Red".
        if (int.TryParse(value, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out id))
            return Color.FromArgb(id);
        try
        {
            return ColorTranslator.FromHtml(value);
        }
        catch { }
        return alternative;
    }

    /// <summary>
    /// Return the PointF for the xml element named path
    /// </summary>
    static public PointF GetAttributeValue(XmlNode node, string path, PointF alternative)
    {
        string valueStr = GetXmlValue(node, path, string.Empty);
        if (valueStr.Length < 1)
            return alternative;

        // Format is "x|y" in invariant culture, for example "1.5|-2"; any other part count returns
        // alternative.
        string[] parts = valueStr.Split('|');
        if (parts.Length != 2)
            return alternative;

        double x = alternative.X;
        if (!double.TryParse(parts[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out x))
            return alternative;

        double y = alternative.Y;
        if (!double.TryParse(parts[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out y))
            return alternative;

        return new PointF((float)x, (float)y);
    }

    /// <summary>
    /// Return the Size for the xml element named path
    /// </summary>
    static public Size GetAttributeValue(XmlNode node, string path, Size alternative)
    {
        string valueStr = GetXmlValue(node, path, string.Empty);
        if (valueStr.Length < 1)
            return alternative;

        // Format is "width|height", for example "800|600".
        string[] parts = valueStr.Split('|');
        if (parts.Length != 2)
            return alternative;

        int width = 0;
        if (!int.TryParse(parts[0], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out width))
            return alternative;

        int height = 0;
        if (!int.TryParse(parts[1], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out height))
            return alternative;

        return new Size(width, height);
    }

    /// <summary>
    /// Return the Font stored in the xml element named path
    /// </summary>
    static public Font GetAttributeFont(XmlNode Parent, string path, Font alt)
    {
        try
        {
            XmlNode node = Parent.SelectSingleNode(path);
            if (node == null)
                return alt;

            // All four attributes are required; a missing one makes the indexer return null and
            // the catch returns alt.
            string name = node.Attributes["Name"].Value;
            string sizeStr = node.Attributes["Size"].Value;
            string styleStr = node.Attributes["Style"].Value;
            string unitStr = node.Attributes["Unit"].Value;

            double size = 0;
            if (!double.TryParse(sizeStr, System.Globalization.NumberStyles.Number, NumberFormatInfo.InvariantInfo, out size))
                return alt;

            int style = 0;
            if (!int.TryParse(styleStr, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out style))
                return alt;

            int unit = 0;
            if (!int.TryParse(unitStr, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out unit))
                return alt;

            // The Font is newly created and belongs to the caller; alt is returned as is.
            return new Font(name, (float)size, (FontStyle)style, (GraphicsUnit)unit);
        }
        catch { }

        return alt;
    }

    /// <summary>
    /// Return a list of string elements from path.
    /// If path is empty the elements of parent are instead used.
    /// </summary>
    static public List<string> GetNodeTexts(XmlNode parent, string path, bool includeEmpty)
    {
        List<string> items = new List<string>();

        XmlNode node = parent;
        // An empty path reads the children of parent itself.
        if (!string.IsNullOrEmpty(path))
        {
            node = FindNode(parent, path);
        }

        if (node != null && node.ChildNodes.Count > 0)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                try
                {
                    // Each child's InnerXml is unescaped whatever its element name, so non-cdata
                    // children are read too.
                    string value = UnescapeText(node.ChildNodes[i].InnerXml);
                            
                    if (!string.IsNullOrEmpty(value))
                    {
                        items.Add(value);
                    }
                    else if (includeEmpty)
                        items.Add(string.Empty);
                }
                catch { }
            }
        }

        return items;
    }

    /// <summary>
    /// Returns a string value wrapped in XML tags
    /// </summary>
    static public string BuildElement(string path, string value)
    {
        // path is inserted unescaped and must already be a valid element name; only value is
        // escaped.
        return "<" + path + ">" + EscapeText(value) + "</" + path + ">";
    }

    static public string BuildElement(string path, int value)
    {
        return BuildElement(path, value.ToString(NumberFormatInfo.InvariantInfo));
    }

    static public string BuildElement(string path, long value)
    {
        return BuildElement(path, value.ToString(NumberFormatInfo.InvariantInfo));
    }

    static public string BuildElement(string path, double value)
    {
        return BuildElement(path, value.ToString(NumberFormatInfo.InvariantInfo));
    }

    static public string BuildElement(string path, bool value)
    {
        return BuildElement(path, value ? "1" : "0");
    }

    static public string BuildElement(string path, PointF value)
    {
        return BuildElement(path, value.X.ToString(NumberFormatInfo.InvariantInfo) + "|" + value.Y.ToString(NumberFormatInfo.InvariantInfo));
    }

    static public string BuildElement(string path, Size value)
    {
        return BuildElement(path, value.Width.ToString(NumberFormatInfo.InvariantInfo) + "|" + value.Height.ToString(NumberFormatInfo.InvariantInfo));
    }

    static public string BuildElement(string path, Color value)
    {
        // Stored as a signed ARGB integer, which the Color reader parses back.
        return BuildElement(path, value.ToArgb());
    }

    static public string BuildFontElement(string path, Font value)
    {
        string outstr = string.Empty;
        outstr += "<" + path;
        // Name is escaped for a quoted attribute.
        outstr += " Name=\"" + EscapeText(value.Name).Replace("\"", "&quot;") + "\"";
        outstr += " Size=\"" + value.Size.ToString(NumberFormatInfo.InvariantInfo) + "\"";
        outstr += " Style=\"" + ((int)value.Style).ToString(NumberFormatInfo.InvariantInfo) + "\"";
        outstr += " Unit=\"" + ((int)value.Unit).ToString(NumberFormatInfo.InvariantInfo) + "\"";
        outstr += "/>";
        return outstr;
    }

    /// <summary>
    /// Store a list as a XML node of string elements
    /// </summary>
    static public string BuildElementLines(string path, List<string> strings, bool includeEmpty)
    {
        StringBuilder outstr = new StringBuilder();
        AppendElementLines(outstr, path, strings, includeEmpty);
        return outstr.ToString();
    }

    /// <summary>
    /// Store a list as a XML node of string elements
    /// </summary>
    static public void AppendElementLines(StringBuilder ob, string path, List<string> strings, bool includeEmpty)
    {
        // An empty path writes bare cdata lines with no wrapper element, matching GetNodeTexts
        // with an empty path.
        bool subelement = !string.IsNullOrEmpty(path);
        if (subelement)
            ob.AppendLine("<" + path + ">");
        for (int i = 0; i < strings.Count; i++)
        {
            if (!string.IsNullOrEmpty(strings[i]))
                ob.AppendLine("<cdata>" + EscapeText(strings[i]) + "</cdata>");
            else if (includeEmpty)
                ob.AppendLine("<cdata></cdata>");
        }
        if (subelement)
            ob.AppendLine("</" + path + ">");
    }
}
