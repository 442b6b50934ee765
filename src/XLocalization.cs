/*
 * Looks up localized strings in a tab-separated Resources text asset, loaded on the first Get. The
 * first row names the languages, and each later row is keyed by its first cell with one column per
 * language.
 */
using System.Collections.Generic;
using UnityEngine;

public static class XLocalization
{
    public static string language = "English (US)";

    private static string[] languages;
    private static Dictionary<string, string[]> texts;

    public static string Get(GameObject obj, string key)
    {
        if (texts == null)
            Load();

        // Column 0 holds the keys, so only a column above 0 counts as a language.
        int column = System.Array.IndexOf(languages, language);
        string[] row;
        // A null key, unknown language, missing key or short row all fall through to an error log
        // and an empty string.
        if (key != null && column > 0 && texts.TryGetValue(key, out row) && column < row.Length)
            return row[column];

        Debug.LogError(string.Format("XLocalization: key '{0}' not found for {1}", key, obj.name));
        return string.Empty;
    }

    private static void Load()
    {
        languages = new string[0];
        texts = new Dictionary<string, string[]>();

        TextAsset table = Resources.Load<TextAsset>("Localization");
        // Without the asset both tables stay empty but texts is no longer null, so the load is not
        // retried.
        if (table == null)
            return;

        string[] lines = table.text.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            string[] cells = lines[i].TrimEnd('\r').Split('\t');
            if (i == 0)
                languages = cells;
            else if (cells[0].Length > 0)
                texts[cells[0]] = cells;
        }
    }
}
