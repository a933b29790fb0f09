/*
 * Re-indents XML by loading it through XmlLoader and writing its content with an indenting
 * XmlWriter that entitizes newlines. On any exception it logs a warning and returns the input
 * unchanged.
 */
using System;
using System.Text;
using System.Xml;

public static class XmlFormatter {
    public static string PrettyPrintXml(string xml) {
        try {
            var stringBuilder = new StringBuilder();
            var settings = new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize};
            using (var xmlWriter = XmlWriter.Create(stringBuilder, settings)) {
                var doc = XmlLoader.Load(xml);
                doc.WriteContentTo(xmlWriter);
            }

            // Read only after the using block has disposed the writer, so all buffered output has
            // been flushed into the builder.
            return stringBuilder.ToString();
        } catch (Exception ex) {
            LogWriter.LogWarning(string.Format(ResourceLoader.LookupString(43073), ex));
            return xml;
        }
    } 
}
