using System.Collections.Generic;

public class Localizator
{
    public enum Lang
    {
        English,
        Russian
    }

    public static Lang Language = Lang.English;

    // One word per language, in the order of Lang.
    private static readonly Dictionary<string, string[]> table = new Dictionary<string, string[]>
    {
        { "Health", new[] { "Health", "Здоровье" } },
        { "Scores", new[] { "Scores", "Очки" } }
    };

    /// <summary>
    /// A key that the table lacks comes back as itself.
    /// </summary>
    public static string GetString(string key)
    {
        string[] words;
        if (table.TryGetValue(key, out words))
        {
            return words[(int)Language];
        }
        return key;
    }
}
