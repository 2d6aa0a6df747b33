// Stand-in for NGUI's Localization: English texts by key, read once from the shipped
// Data/Localization.csv (rows `KEY,English`; the first row may be the header `KEY,English`).
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public static class Localization
{
    private static Dictionary<string, string> mDictionary;

    /// <summary>
    /// The text of the key; an unknown key gives the key itself.
    /// </summary>
    public static string Get(string key)
    {
        if (mDictionary == null)
        {
            Load();
        }
        string val;
        if (key != null && mDictionary.TryGetValue(key, out val))
        {
            return val;
        }
        return key;
    }

    private static void Load()
    {
        mDictionary = new Dictionary<string, string>();
        string path = Application.dataPath + "/Localization.csv";
        if (!File.Exists(path))
        {
            Debug.LogWarning("Localization: missing " + path);
            return;
        }
        string[] lines = File.ReadAllLines(path);
        for (int i = 0; i < lines.Length; i++)
        {
            List<string> fields = SplitLine(lines[i]);
            if (fields.Count < 2 || (i == 0 && fields[0] == "KEY"))
            {
                continue;
            }
            mDictionary[fields[0]] = fields[1];
        }
    }

    // Splits a CSV row; a field in double quotes may hold commas and doubled quotes.
    private static List<string> SplitLine(string line)
    {
        List<string> fields = new List<string>();
        StringBuilder field = new StringBuilder();
        bool quoted = false;
        for (int i = 0; i < line.Length; i++)
        {
            char c = line[i];
            if (quoted)
            {
                if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                {
                    field.Append('"');
                    i++;
                }
                else if (c == '"')
                {
                    quoted = false;
                }
                else
                {
                    field.Append(c);
                }
            }
            else if (c == '"')
            {
                quoted = true;
            }
            else if (c == ',')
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
        return fields;
    }
}
