/*
 * A concrete reply receiver that converts each raw reply string into the typed value its event
 * expects and raises that event through ZaldaVoServices.events. Leaderboard replies are wrapped in
 * LeaderboardData, load-state replies in GameSaveData, achievement lists in Achievements and
 * in-app purchase replies in AppItems. Save-state, save-score, set-complete, analytics and failure
 * replies pass through as text, while the connect, JNI test and database-success replies are only
 * logged.
 */
using UnityEngine;


namespace LanreTro
{
    public class ServiceResponseHandler : IServiceResponseHandler
    {

        public override void OnTestJNI(string response)
        {
            Debug.Log("TestJNI Success! " + response);
        }



        public override void OnConnectSuccess(string response)
        {
            Debug.Log("OnConnectSuccess");
            Debug.Log(response);

        }

        public override void LeaderBoard_GetTop50Success(string response)
        {
            // A new LeaderboardData is built for every reply, so each raise hands subscribers a
            // fresh object.
            ZaldaVoServices.events.__OnLeaderBoardGetTop50Success(new LeaderboardData(response));
        }

        public override void LeaderBoard_GetRangeSuccess(string response)
        {
            ZaldaVoServices.events.__OnLeaderBoardGetRangeSuccess(new LeaderboardData(response));
        }

        public override void LeaderBoard_GetNearestSuccess(string response)
        {
            ZaldaVoServices.events.__OnLeaderBoardGetNearestSuccess(new LeaderboardData(response));
        }

        public override void LeaderBoard_SaveScoreSuccess(string response)
        {
            ZaldaVoServices.events.__OnLeaderBoardSaveScoreSuccess(response);
        }

        public override void Game_SaveStateSuccess(string response)
        {
            ZaldaVoServices.events.__OnGameSaveStateSuccess(response);
        }

        public override void Game_LoadStateSuccess(string response)
        {
            ZaldaVoServices.events.__OnGameLoadStateSuccess(new GameSaveData(response));
        }

        public override void Achievement_GetAllAchievementsSuccess(string response)
        {
            ZaldaVoServices.events.__OnAchievementGetAllAchievementsSuccess(new Achievements(response));
        }

        public override void Achievement_SetAchievementCompleteSuccess(string response)
        {
            ZaldaVoServices.events.__OnAchievementSetAchievementCompleteSuccess(response);
        }

        public override void Analytics_GameEventSuccess(string response)
        {
            ZaldaVoServices.events.__OnAnalyticsGameEventSuccess(response);
        }

        public override void InAppPurchase_GetPurchasedItemsSuccess(string response)
        {
            ZaldaVoServices.events.__OnInAppPurchaseGetPurchasedItemsSuccess(new AppItems(response));
        }

        public override void InAppPurchase_GetItemsForPurchaseSuccess(string response)
        {
            ZaldaVoServices.events.__OnInAppPurchaseGetItemsForPurchaseSuccess(new AppItems(response));

        }


        public override void InAppPurchase_PurchaseItemSuccess(string response)
        {

            // The purchase reply is reduced to the bool from GetPurchaseResult before the event is
            // raised.
            ZaldaVoServices.events.__OnInAppPurchasePurchaseItemSuccess(new AppItems(response).GetPurchaseResult());
        }

        public override void InAppPurchase_GetPurchasedItemURLSuccess(string response)
        {

            ZaldaVoServices.events.__OnInAppPurchaseGetPurchasedItemURLSuccess(new AppItems(response));
        }



        /// <summary>
        /// Forwards the failure text unchanged, so subscribers see the server's own message.
        /// </summary>
        public override void OnDatabaseFailed(string response)
        {
            ZaldaVoServices.events.__OnDatabaseFailed(response);
        }

        public override void OnDatabaseSuccess(string response)
        {
            Debug.Log(response);


        }

 
		/// <summary>
		/// The name matches "On" + "DownloadPackage" + "Success", which DummyService's Respond
		/// builds; both download kinds end up in OnDownloadSuccess.
		/// </summary>
		public void OnDownloadPackageSuccess(string response)
		{
			OnDownloadSuccess(response);
		}

		public void OnDownloadResourceSuccess(string response)
		{
			OnDownloadSuccess(response);
		}



		/// <summary>
		/// DownloadRequest sends this message directly with the saved path; the url is null because
		/// the reply string holds only that path.
		/// </summary>
		public override void OnDownloadSuccess(string response)
		{
			ZaldaVoServices.events.__OnDownloadSuccess(null,response);
		}
		
		public override void OnDownloadFailed(string response)
		{
			ZaldaVoServices.events.__OnDownloadFailed(null,response);
		}
		
		public override void OnDownloadProgress(string response)
		{
			// For example, "u,46" splits into "u" and "46", and 46 is reported; int.Parse throws
			// when element 1 is not a whole number.
			string[] parsedResponse = response.Split(',');
			
			ZaldaVoServices.events.__OnDownloadProgress(null,int.Parse(parsedResponse[1]));
		
		}


    }
}
