// Stand-in for NGUI's Localization (NGUI can't be had here): text by key from Resources/Localization.txt.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the CSV "KEY,English,Chinese,Japanese" (header row names the languages; quoted fields allowed;
/// the two characters \n in a value become a newline) and looks keys up in the current language's column.
/// </summary>
public static class Localization
{
    static Dictionary<string, string[]> s_Table;
    static string[] s_Header;
    static string s_Language;

    /// <summary>The language column in use; the first one of the file until set.</summary>
    public static string language
    {
        get
        {
            Load();
            return s_Language ?? (s_Header.Length > 1 ? s_Header[1] : null);
        }
        set { s_Language = value; }
    }

    /// <summary>The key's text in the current language; the key itself when missing.</summary>
    public static string Get(string key)
    {
        string lang = language;
        int column = System.Array.IndexOf(s_Header, lang);
        string[] row;
        if (key != null && column > 0 && s_Table.TryGetValue(key, out row) && column < row.Length)
        {
            return row[column];
        }
        return key;
    }

    static void Load()
    {
        if (s_Table != null)
        {
            return;
        }
        s_Table = new Dictionary<string, string[]>();
        s_Header = new string[0];
        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null)
        {
            return;
        }
        List<string[]> rows = ParseCsv(asset.text.TrimStart('\uFEFF'));
        if (rows.Count == 0)
        {
            return;
        }
        s_Header = rows[0];
        for (int i = 1; i < rows.Count; i++)
        {
            string[] row = rows[i];
            if (row.Length > 0 && row[0].Length > 0)
            {
                for (int c = 1; c < row.Length; c++)
                {
                    row[c] = row[c].Replace("\\n", "\n");
                }
                s_Table[row[0]] = row;
            }
        }
    }

    /// <summary>Rows of fields; a quoted field may hold commas, newlines and "" for a quote.</summary>
    static List<string[]> ParseCsv(string text)
    {
        List<string[]> rows = new List<string[]>();
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < text.Length; i++)
        {
            char ch = text[i];
            if (quoted)
            {
                if (ch == '"' && i + 1 < text.Length && text[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (ch == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(ch);
                }
            }
            else if (ch == '"')
            {
                quoted = true;
            }
            else if (ch == ',')
            {
                fields.Add(field.ToString());
                field.Clear();
            }
            else if (ch == '\n')
            {
                fields.Add(field.ToString());
                field.Clear();
                rows.Add(fields.ToArray());
                fields.Clear();
            }
            else if (ch != '\r')
            {
                field.Append(ch);
            }
        }
        if (field.Length > 0 || fields.Count > 0)
        {
            fields.Add(field.ToString());
            rows.Add(fields.ToArray());
        }
        return rows;
    }
}
