/*
 * A central set of public C# events that game code subscribes to for service results.
 * ServiceResponseHandler turns each raw reply into a typed value and calls the matching internal
 * __On method. That method raises the event only when it has subscribers, so a result with no
 * subscribers is silently dropped. ClearAll removes every subscriber at once, and the delegate
 * types nested at the end fix each event's arguments.
 */
namespace LanreTro
{
	#region Leaderboard Delegates
	
    public class Events
    {
        #region LeaderBoard Events
        
        /// <summary>
        /// The three leaderboard queries share one delegate type, so a single handler method can
        /// serve all of them.
        /// </summary>
        public event LeaderBoardDataDelegate OnLeaderBoardGetTop50Success;
        public event LeaderBoardDataDelegate OnLeaderBoardGetRangeSuccess;
        public event LeaderBoardDataDelegate OnLeaderBoardGetNearestSuccess;
        public event ResponseDelegate OnLeaderBoardSaveScoreSuccess;
        public event AchievementDataDelegate OnAchievementGetAllAchievementsSuccess;
        public event ResponseDelegate OnAchievementSetAchievementCompleteSuccess;
        public event AppItemsDataDelegate OnInAppPurchaseGetPurchasedItemsSuccess;
        public event AppItemsDataDelegate OnInAppPurchaseGetItemsForPurchaseSuccess;
        public event AppItemsDataDelegate OnInAppPurchaseGetPurchasedItemURLSuccess;
        /// <summary>
        /// A purchase result arrives as a bool, which ServiceResponseHandler takes from
        /// AppItems.GetPurchaseResult.
        /// </summary>
        public event BooleanResponseDelegate OnInAppPurchasePurchaseItemSuccess;
        public event ResponseDelegate OnGameSaveStateSuccess;
        public event GameSaveDataDelegate OnGameLoadStateSuccess;
        /// <summary>
        /// Raised from the receiver's OnDatabaseFailed message with the raw failure text.
        /// </summary>
        public event ResponseDelegate OnDatabaseFailed;
        public event ResponseDelegate OnAnalyticsGameEventSuccess;
		/// <summary>
		/// The download events have a url argument, but ServiceResponseHandler passes null for it
		/// because its messages carry only a path or an error.
		/// </summary>
		public event DownloadResponseDelegate OnDownloadSuccess;
		public event DownloadResponseDelegate OnDownloadFailed;


		/// <summary>
		/// Carries a whole-number percentage from 0 to 100, which DownloadRequest rounds from the
		/// WWW progress.
		/// </summary>
		public event DownloadProgressResponseDelegate OnDownloadProgress;
        #endregion

        #region Runner and ResponseHandler helper methods

        /// <summary>
        /// Each helper raises its event synchronously, so subscribers run before the helper
        /// returns; the null test avoids a NullReferenceException when nobody has subscribed.
        /// </summary>
        internal void __OnLeaderBoardGetTop50Success(LeaderboardData leaderboardData)
        {
            if (OnLeaderBoardGetTop50Success != null)
                OnLeaderBoardGetTop50Success(leaderboardData);
        }

        internal void __OnLeaderBoardGetRangeSuccess(LeaderboardData leaderboardData)
        {
            if (OnLeaderBoardGetRangeSuccess != null)
                OnLeaderBoardGetRangeSuccess(leaderboardData);
        }

        internal void __OnLeaderBoardGetNearestSuccess(LeaderboardData leaderboardData)
        {
            if (OnLeaderBoardGetNearestSuccess != null)
                OnLeaderBoardGetNearestSuccess(leaderboardData);
        }

        internal void __OnLeaderBoardSaveScoreSuccess(string response)
        {
            if (OnLeaderBoardSaveScoreSuccess != null)
                OnLeaderBoardSaveScoreSuccess(response);
        }

        internal void __OnAchievementGetAllAchievementsSuccess(Achievements achievements)
        {
            if (OnAchievementGetAllAchievementsSuccess != null)
                OnAchievementGetAllAchievementsSuccess(achievements);
        }

        internal void __OnAchievementSetAchievementCompleteSuccess(string response)
        {
            if (OnAchievementSetAchievementCompleteSuccess != null)
                OnAchievementSetAchievementCompleteSuccess(response);
        }

        internal void __OnInAppPurchaseGetPurchasedItemsSuccess(AppItems appItems)
        {
            if (OnInAppPurchaseGetPurchasedItemsSuccess != null)
                OnInAppPurchaseGetPurchasedItemsSuccess(appItems);
        }

        internal void __OnInAppPurchaseGetItemsForPurchaseSuccess(AppItems appItems)
        {
            if (OnInAppPurchaseGetItemsForPurchaseSuccess != null)
                OnInAppPurchaseGetItemsForPurchaseSuccess(appItems);
        }

        internal void __OnInAppPurchaseGetPurchasedItemURLSuccess(AppItems appItems)
        {
            if (OnInAppPurchaseGetPurchasedItemURLSuccess != null)
                OnInAppPurchaseGetPurchasedItemURLSuccess(appItems);
        }

        /// <summary>
        /// Carries the bool purchase result rather than the reply text.
        /// </summary>
        internal void __OnInAppPurchasePurchaseItemSuccess(bool response)
        {
            if (OnInAppPurchasePurchaseItemSuccess != null)
                OnInAppPurchasePurchaseItemSuccess(response);
        }

        internal void __OnGameSaveStateSuccess(string response)
        {
            if (OnGameSaveStateSuccess != null)
                OnGameSaveStateSuccess(response);
        }


        internal void __OnGameLoadStateSuccess(GameSaveData response)
        {
            if (OnGameLoadStateSuccess != null)
                OnGameLoadStateSuccess(response);
        }


        internal void __OnDatabaseFailed(string response)
        {
            if (OnDatabaseFailed != null)
                OnDatabaseFailed(response);
        }

        internal void __OnAnalyticsGameEventSuccess(string response)
        {
            if (OnAnalyticsGameEventSuccess != null)
                OnAnalyticsGameEventSuccess(response);
        }


		/// <summary>
		/// The url is null from the shown callers; location is either the saved file path or the
		/// fixed name sent by DummyService.
		/// </summary>
		internal void __OnDownloadSuccess(string url, string location)
		{
			if (OnDownloadSuccess != null)
				OnDownloadSuccess(url, location);
		}


		/// <summary>
		/// The message is either the WWW error text or the path that could not be written.
		/// </summary>
		internal void __OnDownloadFailed(string url, string message)
		{
			if (OnDownloadFailed != null)
				OnDownloadFailed(url, message);
		}

		/// <summary>
		/// The progress is an int percentage, for example 46 from the message "url,46".
		/// </summary>
		internal void __OnDownloadProgress(string url, int progress)
		{
			if (OnDownloadProgress != null)
				OnDownloadProgress(url, progress);
		}

		#endregion

        #region Clear events


        /// <summary>
        /// Sets each of the 17 events to null, which only the declaring class can do for field-like
        /// events; until it runs or they unsubscribe, subscribers stay referenced and keep being
        /// called.
        /// </summary>
        public void ClearAll()
        {
            OnAchievementGetAllAchievementsSuccess = null;
            OnAchievementSetAchievementCompleteSuccess = null;
            OnAnalyticsGameEventSuccess = null;
            OnDatabaseFailed = null;
            OnDownloadFailed = null;
            OnDownloadProgress = null;
            OnDownloadSuccess = null;
            OnGameLoadStateSuccess = null;
            OnGameSaveStateSuccess = null;
            OnInAppPurchaseGetItemsForPurchaseSuccess = null;
            OnInAppPurchaseGetPurchasedItemsSuccess = null;
            OnInAppPurchaseGetPurchasedItemURLSuccess = null;
            OnInAppPurchasePurchaseItemSuccess = null;
            OnLeaderBoardGetNearestSuccess = null;
            OnLeaderBoardGetRangeSuccess = null;
            OnLeaderBoardGetTop50Success = null;
            OnLeaderBoardSaveScoreSuccess = null;
        }




        #endregion

		#region Delegates

		/// <summary>
		/// The delegates are nested in Events, so outside code names them as
		/// Events.ResponseDelegate, Events.LeaderBoardDataDelegate and so on.
		/// </summary>
		public delegate void DownloadResponseDelegate(string url, string data);
		public delegate void DownloadProgressResponseDelegate(string url, int progress);
        public delegate void ResponseDelegate(string response);
        public delegate void BooleanResponseDelegate(bool response);
        public delegate void LeaderBoardDataDelegate(LeaderboardData leaderboardData);
        public delegate void AchievementDataDelegate(Achievements achievements);
        public delegate void AppItemsDataDelegate(AppItems achievements);
        public delegate void GameSaveDataDelegate(GameSaveData gameSave);
		#endregion
    }

	#endregion
}
