using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into rows of cells, indexed grid[row][column]. A quoted cell may hold commas,
/// line breaks and doubled quotes. Empty cells are kept as "" so the columns never shift; blank
/// lines are skipped.
/// </summary>
public static class CSVReader
{
    public static string[][] SplitCsvGrid(string csvText)
    {
        List<string[]> rows = new List<string[]>();
        List<string> row = new List<string>();
        StringBuilder cell = new StringBuilder();
        bool inQuotes = false;
        bool cellQuoted = false;
        string text = csvText ?? string.Empty;
        int start = text.Length > 0 && text[0] == '\uFEFF' ? 1 : 0;

        for (int i = start; i <= text.Length; i++)
        {
            char c = i < text.Length ? text[i] : '\n';
            if (inQuotes && i < text.Length)
            {
                if (c != '"')
                {
                    cell.Append(c);
                }
                else if (i + 1 < text.Length && text[i + 1] == '"')
                {
                    cell.Append('"');
                    i++;
                }
                else
                {
                    inQuotes = false;
                }
            }
            else if (c == '"')
            {
                inQuotes = cellQuoted = true;
            }
            else if (c == ',')
            {
                row.Add(cell.ToString());
                cell.Length = 0;
                cellQuoted = false;
            }
            else if (c == '\n' || c == '\r')
            {
                if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    i++;
                }
                // A line with nothing on it is not a row.
                if (row.Count > 0 || cell.Length > 0 || cellQuoted)
                {
                    row.Add(cell.ToString());
                    rows.Add(row.ToArray());
                }
                row.Clear();
                cell.Length = 0;
                inQuotes = cellQuoted = false;
            }
            else
            {
                cell.Append(c);
            }
        }
        return rows.ToArray();
    }
}
