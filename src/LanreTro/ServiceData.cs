using LitJson;

namespace LanreTro
{
    /// <summary>
    /// The body of an achievements reply.
    /// </summary>
    public class Achievements
    {
        public JsonData body;

        public Achievements(string response)
        {
            body = JsonMapper.ToObject(response)["body"];
        }
    }

    /// <summary>
    /// The body of a load-state reply: the data the game saved.
    /// </summary>
    public class GameSaveData
    {
        public JsonData body;

        public GameSaveData(string response)
        {
            body = JsonMapper.ToObject(response)["body"];
        }
    }

    /// <summary>
    /// The body of an in-app item reply: items for purchase, purchased items, an item's URL or a
    /// purchase's result.
    /// </summary>
    public class AppItems
    {
        public JsonData body;

        public AppItems(string response)
        {
            body = JsonMapper.ToObject(response)["body"];
        }

        /// <summary>
        /// True only when the platform says the purchase was paid.
        /// </summary>
        public bool GetPurchaseResult()
        {
            return body != null && body.IsObject && body.ContainsKey("paid") && (bool)body["paid"];
        }
    }
}
