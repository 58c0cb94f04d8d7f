using System.Collections.Generic;
using System.Text;

/// <summary>
/// Splits CSV text into a grid indexed [column, row]: one row per line, so text ending with a
/// newline ends with an empty row.
/// </summary>
public class CSVReader
{
    public static string[,] SplitCsvGrid(string csvText)
    {
        string[] lines = csvText.Split('\n');
        List<string[]> rows = new List<string[]>(lines.Length);
        int width = 0;

        foreach (string line in lines)
        {
            string[] row = SplitCsvLine(line.TrimEnd('\r'));
            rows.Add(row);
            if (row.Length > width)
                width = row.Length;
        }

        // Short rows leave their missing fields null.
        string[,] grid = new string[width, rows.Count];
        for (int y = 0; y < rows.Count; y++)
        {
            for (int x = 0; x < rows[y].Length; x++)
            {
                grid[x, y] = rows[y][x];
            }
        }
        return grid;
    }

    /// <summary>
    /// Commas inside double quotes belong to the field; the quotes are removed and "" gives one
    /// quote.
    /// </summary>
    static string[] SplitCsvLine(string line)
    {
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;

        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (c == '"')
            {
                if (quoted && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else
                {
                    quoted = !quoted;
                }
            }
            else if (c == ',' && !quoted)
            {
                fields.Add(field.ToString());
                field.Length = 0;
            }
            else
            {
                field.Append(c);
            }
        }
        fields.Add(field.ToString());

        return fields.ToArray();
    }
}
