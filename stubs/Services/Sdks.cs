// Stand-ins for the ad, analytics and cloud SDKs the game calls (not served here). No ad is shown,
// no event leaves the machine and no cloud is reached: each call is recorded, or answered from
// folders on this machine in the cloud's place.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

/// <summary>Ad network stand-in: records each placement the game asks to show.</summary>
public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();
    public readonly List<string> shown = new List<string>();
    public void Show(string placement) => shown.Add(placement);
}

/// <summary>Ad network start-up stand-in: nothing loads, so listeners hear at once that no ads loaded.</summary>
public static class GBNHZinit
{
    static readonly List<Action<bool>> listeners = new List<Action<bool>>();
    public static void AddOnLoadListener(Action<bool> listener) { listeners.Add(listener); listener(false); }
    public static void RemoveOnLoadListener(Action<bool> listener) => listeners.Remove(listener);
}

/// <summary>Analytics stand-in: keeps the events in memory.</summary>
public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();
    public readonly List<string> events = new List<string>();
    public void pSetEventStr(string name) => events.Add(name);
    public void pSetEventKeyVal(string name, string value) => events.Add(name + ": " + value);
}

/// <summary>
/// Cloud spreadsheet stand-in. A book is a folder named by its id under CLOUD_PATH (or "cloud" in
/// the working folder); each sheet is a CSV file in it, named after the sheet, whose first line
/// names the columns.
/// </summary>
public static class LANRIDORCloud
{
    static string Book(string bookId) => Path.Combine(Environment.GetEnvironmentVariable("CLOUD_PATH") ?? "cloud", bookId ?? "");

    public static void FetchBook(string bookId, Action<string, bool> onLoad) =>
        onLoad(bookId, !string.IsNullOrEmpty(bookId) && Directory.Exists(Book(bookId)));

    /// <summary>One T per data row, its public fields set from the cells of the columns named like them.</summary>
    public static T[] ReadSheet<T>(string bookId, string sheet)
    {
        string file = Path.Combine(Book(bookId), sheet + ".csv");
        if (!File.Exists(file)) return new T[0];
        var lines = File.ReadAllLines(file).Where(l => l.Trim().Length > 0).Select(Cells).ToArray();
        if (lines.Length == 0) return new T[0];
        var fields = lines[0].Select(c => typeof(T).GetField(c.Trim())).ToArray();
        var rows = new T[lines.Length - 1];
        for (int r = 1; r < lines.Length; r++)
        {
            object row = Activator.CreateInstance<T>();
            for (int c = 0; c < fields.Length && c < lines[r].Count; c++)
                if (fields[c] != null)
                    fields[c].SetValue(row, Convert.ChangeType(lines[r][c], fields[c].FieldType, CultureInfo.InvariantCulture));
            rows[r - 1] = (T)row;
        }
        return rows;
    }

    /// <summary>Splits a CSV line; a quoted cell may hold commas, and "" stands for a quote.</summary>
    static List<string> Cells(string line)
    {
        var cells = new List<string>();
        var cell = new System.Text.StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char ch = line[i];
            if (quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
            else if (ch == '"') quoted = !quoted;
            else if (ch == ',' && !quoted) { cells.Add(cell.ToString()); cell.Clear(); }
            else cell.Append(ch);
        }
        cells.Add(cell.ToString());
        return cells;
    }
}

// Imported by the menu script; no type of it is used.
namespace FyberPlugin { class Fyber { } }
