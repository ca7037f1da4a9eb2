/*
 * Gives the text for a key, or the key itself when it has none.
 */
using Newtonsoft.Json.Linq;

public static class LanguageManager
{
    // The content's "texts".
    public static JObject Texts = new JObject();

    public static string GetValue(string pKey)
    {
        return (string)Texts[pKey] ?? pKey;
    }
}
