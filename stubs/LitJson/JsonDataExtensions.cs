// Stand-in: the scripts call LitJson's JsonData.Contains(key), which the NuGet package names ContainsKey.
// It is declared in the global namespace because some scripts call it without importing LitJson.
using LitJson;

public static class JsonDataExtensions
{
    public static bool Contains(this JsonData data, string key)
    {
        return data.ContainsKey(key);
    }
}
