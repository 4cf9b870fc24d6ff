namespace LanreTro
{
    /// <summary>
    /// The platform's entry point: the events the game subscribes to, and the service that sends
    /// each call and answers through the response handler object.
    /// </summary>
    public static class ZaldaVoServices
    {
        public static Events events = new Events();

        public static IService Service;

        /// <summary>
        /// Starts the desktop service; its replies go to the object with this name.
        /// </summary>
        public static void Init(string responseHandlerName)
        {
            Service = new DesktopService();
            Service.Call(ServiceCalls.SetUnityResponseHandler, responseHandlerName);
        }

        public static void LeaderBoard_GetTop50(int leaderboard)
        {
            Service.Call(ServiceCalls.LeaderBoard_GetTop50, leaderboard);
        }

        public static void LeaderBoard_SaveScore(int score, int data)
        {
            Service.Call(ServiceCalls.LeaderBoard_SaveScore, score, data);
        }
    }
}
