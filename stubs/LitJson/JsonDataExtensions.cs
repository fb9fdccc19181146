// Stand-in: the scripts call LitJson's JsonData.Contains(key), which the NuGet package names ContainsKey.
namespace LitJson
{
    public static class JsonDataExtensions
    {
        public static bool Contains(this JsonData data, string key)
        {
            return data.ContainsKey(key);
        }
    }
}
