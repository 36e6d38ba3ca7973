using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace InterconnectMapper
{
    /// <summary>
    /// Builds an HTML page in memory; ToFile writes it out. Texts are taken as HTML.
    /// </summary>
    public class HtmlMake
    {
        StringBuilder page = new StringBuilder();

        /// <summary>
        /// Each column's attributes become a style rule for the class named like the column.
        /// </summary>
        public void mainHeader(string title, Dictionary<string, Dictionary<string, string>> columns)
        {
            page.AppendLine("<!DOCTYPE html>");
            page.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title>");
            page.AppendLine("<style>table { border-collapse: collapse; } td, th { border: 1px solid #808080; } .highlight { background-color: #ffff00; }");
            foreach (KeyValuePair<string, Dictionary<string, string>> column in columns)
            {
                if (column.Value.ContainsKey("style")) page.AppendLine("." + column.Key + " { " + column.Value["style"] + " }");
            }
            page.AppendLine("</style></head><body>");
        }

        public void Headerline(int level, string text)
        {
            page.AppendLine("<h" + level + ">" + text + "</h" + level + ">");
        }

        public void Bulletlist(List<string> items)
        {
            page.AppendLine("<ul>");
            foreach (string item in items) page.AppendLine("<li>" + item + "</li>");
            page.AppendLine("</ul>");
        }

        /// <summary>
        /// The widths are in characters, one per header column.
        /// </summary>
        public void startTable(List<string> header, List<int> widths)
        {
            page.AppendLine("<table><tr>");
            for (int i = 0; i < header.Count; i++)
            {
                page.AppendLine("<th style=\"width: " + widths[i] + "em;\">" + header[i] + "</th>");
            }
            page.AppendLine("</tr>");
        }

        /// <summary>
        /// One cell per text, spanning colspans[i] columns and rowspans[i] rows (null: one row),
        /// with the attributes of attributes[i] (null: none).
        /// </summary>
        public void TableLine(List<string> texts, List<int> colspans, List<int> rowspans, List<Dictionary<string, string>> attributes)
        {
            page.Append("<tr>");
            for (int i = 0; i < texts.Count; i++)
            {
                page.Append("<td colspan=\"" + colspans[i] + "\"");
                if (rowspans != null) page.Append(" rowspan=\"" + rowspans[i] + "\"");
                if (attributes[i] != null)
                {
                    page.Append(string.Concat(attributes[i].Select(a => " " + a.Key + "=\"" + WebUtility.HtmlEncode(a.Value) + "\"")));
                }
                page.Append(">" + texts[i] + "</td>");
            }
            page.AppendLine("</tr>");
        }

        public void endTable()
        {
            page.AppendLine("</table>");
        }

        public void mainFooter()
        {
            page.AppendLine("</body></html>");
        }

        public void ToFile(string path)
        {
            File.WriteAllText(path, page.ToString());
        }
    }
}
