// Stand-in for the second copy of the MiniJSON plug-in (namespace SharedMiniJSON); it hands on to the first.
namespace SharedMiniJSON
{
    public static class Json
    {
        public static object Deserialize(string json)
        {
            return MiniJSON.Json.Deserialize(json);
        }
    }
}
