using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads comma separated text. Quoted fields may hold commas, line breaks and doubled quotes.
/// </summary>
public class CSVReader
{
    /// <summary>
    /// Returns the cells as grid[column, row]. The grid has one spare column and row past the
    /// data, left null, so loops that stop before GetUpperBound still see every cell.
    /// </summary>
    public static string[,] SplitCsvGrid(string csvText)
    {
        var rows = new List<List<string>>();
        var row = new List<string>();
        var cell = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < csvText.Length; i++)
        {
            char c = csvText[i];
            if (quoted)
            {
                if (c != '"') cell.Append(c);
                else if (i + 1 < csvText.Length && csvText[i + 1] == '"') { cell.Append('"'); i++; }
                else quoted = false;
            }
            else if (c == '"') quoted = true;
            else if (c == ',') { row.Add(cell.ToString()); cell.Length = 0; }
            else if (c == '\n') { row.Add(cell.ToString()); cell.Length = 0; rows.Add(row); row = new List<string>(); }
            else if (c != '\r') cell.Append(c);
        }
        row.Add(cell.ToString());
        rows.Add(row);

        int width = 0;
        foreach (var r in rows)
            width = Mathf.Max(width, r.Count);
        var grid = new string[width + 1, rows.Count + 1];
        for (int y = 0; y < rows.Count; y++)
            for (int x = 0; x < rows[y].Count; x++)
                grid[x, y] = rows[y][x];
        return grid;
    }

    /// <summary>
    /// Logs the grid row by row, cells separated by "|".
    /// </summary>
    public static void DebugOutputGrid(string[,] grid)
    {
        var text = new StringBuilder();
        for (int y = 0; y <= grid.GetUpperBound(1); y++)
        {
            for (int x = 0; x <= grid.GetUpperBound(0); x++)
                text.Append(grid[x, y]).Append('|');
            text.Append('\n');
        }
        Debug.Log(text.ToString());
    }
}
