/*
 * Parses test XML and returns its root element.
 */
using System.Xml;

static class Xml
{
    public static XmlNode Parse(string xml)
    {
        XmlDocument document = new XmlDocument();
        document.LoadXml(xml);
        return document.DocumentElement;
    }
}
