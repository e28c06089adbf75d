using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using Discovery;

namespace BrivaZa.Model
{
    /// <summary>
    /// Row of CSV text. 
    /// </summary>
    public class CsvRow : List<string>
    {
        /// <summary>
        /// Holds the raw line last written or read, so callers can log or echo it without
        /// rebuilding the row.
        /// </summary>
        public string LineText { get; set; }
    }

    /// <summary>
    /// Writes a CSV file.
    /// </summary>
    public class CsvFileWriter : StreamWriter
    {
        private char _listSeparator;

        public CsvFileWriter(Stream stream)
            : base(stream, Encoding.UTF8)
        {
            // The separator follows the current culture, so a file written under a culture whose
            // list separator is ';' only reads back correctly under a culture with the same
            // separator.
            _listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
        }

        public void WriteRow(CsvRow row)
        {
            StringBuilder builder = new StringBuilder();
            bool firstColumn = true;
            foreach (string value in row)
            {
                // Add separator if this isn't the first value
                if (!firstColumn)
                    builder.Append(_listSeparator);
                // Implement special handling for values that contain comma or quote
                // Enclose in quotes and double up any double quotes
                if (!string.IsNullOrEmpty(value))
                {
                    // Values containing a quote, the separator or a line break are quoted, so a
                    // value with an embedded newline stays one field on reading.
                    if (value.IndexOfAny(new char[] { '"', _listSeparator, '\r', '\n' }) != -1)
                        builder.AppendFormat("\"{0}\"", value.Replace("\"", "\"\""));
                    else
                        builder.Append(value);
                }
                // Null or empty values still take a column slot, so a row of three nulls writes
                // two separators.
                firstColumn = false;
            }
            row.LineText = builder.ToString();
            WriteLine(row.LineText);
        }

    }

    /// <summary>
    /// Reads a CSV file.
    /// </summary>
    public class CsvFileReader : StreamReader
    {
        private char _listSeparator;

        public CsvFileReader(Stream stream)
            : base(stream)
        {
            _listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
        }

        public CsvFileReader(string filename)
            : base(filename)
        {
            _listSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator[0];
        }

        public bool ReadRow(CsvRow row)
        {
            row.LineText = ReadLine();
            // Only the end of the file ends reading; an empty line is a row of one empty value.
            if (row.LineText == null) return false;

            int pos = 0;
            int rows = 0;

            while (pos <= row.LineText.Length)
            {
                string value;

                // Special handling for quoted field
                if (pos < row.LineText.Length && row.LineText[pos] == '"')
                {
                    // Skip initial quote
                    pos++;

                    // Parse quoted value
                    int start = pos;
                    // A quoted value may hold a line break, so it goes on in the next line.
                    while (pos < row.LineText.Length || (!EndOfStream && (row.LineText += Environment.NewLine + ReadLine()) != null))
                    {
                        // Test for quote character
                        if (row.LineText[pos] == '"')
                        {
                            // Found one
                            pos++;

                            // If two quotes together, keep one
                            // Otherwise, indicates end of value
                            if (pos >= row.LineText.Length || row.LineText[pos] != '"')
                            {
                                // Step back onto the closing quote so the substring below excludes
                                // it.
                                pos--;
                                break;
                            }
                        }
                        pos++;
                    }
                    // If the closing quote is missing, the value runs to the end of the file.
                    value = row.LineText.Substring(start, pos - start);
                    // Doubled quotes are collapsed here, after the value is cut, so "a""b" yields
                    // a"b.
                    value = value.Replace("\"\"", "\"");
                }
                else
                {
                    // Parse unquoted value
                    int start = pos;
                    while (pos < row.LineText.Length && row.LineText[pos] != _listSeparator)
                        pos++;
                    value = row.LineText.Substring(start, pos - start);
                }

                // Add field to list
                if (rows < row.Count)
                    row[rows] = value;
                else
                    row.Add(value);
                rows++;

                // Eat up to and including next comma
                while (pos < row.LineText.Length && row.LineText[pos] != _listSeparator)
                    pos++;
                // Skip the separator itself; a trailing separator is followed by an empty last
                // column. The end of the line ends the row.
                if (pos < row.LineText.Length)
                    pos++;
                else
                    break;
            }
            // Delete any unused items
            while (row.Count > rows)
                row.RemoveAt(rows);

            // Return true if any columns read
            return (row.Count > 0);
        }

    }
}
