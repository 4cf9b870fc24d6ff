/*
 * A base receiver for service replies. Every handler is an empty virtual method that takes the raw
 * reply string, so a subclass overrides only the replies it needs and the rest are received and
 * ignored. Replies arrive through Unity SendMessage, which finds methods by name, so these names
 * must match the message names the services send. ServiceCalls collects the method-name strings
 * that the services' Call switches on.
 */
using UnityEngine;

namespace LanreTro
{

    /// <summary>
    /// Being abstract, it cannot be added as a component itself; a subclass such as
    /// ServiceResponseHandler goes on the receiver object.
    /// </summary>
    public abstract class IServiceResponseHandler : MonoBehaviour
    {
        public virtual void OnTestJNI(string response) { }
        public virtual void OnConnectSuccess(string response) { }
        public virtual void LeaderBoard_GetTop50Success(string response) { }
        public virtual void LeaderBoard_GetRangeSuccess(string response) { }
        public virtual void LeaderBoard_GetNearestSuccess(string response) { }
        public virtual void LeaderBoard_SaveScoreSuccess(string response) { }
        public virtual void Game_SaveStateSuccess(string response) { }
        public virtual void Game_LoadStateSuccess(string response) { }
        public virtual void Achievement_GetAllAchievementsSuccess(string response) { }
        public virtual void Achievement_SetAchievementCompleteSuccess(string response) { }
        public virtual void Analytics_GameEventSuccess(string response) { }
        public virtual void InAppPurchase_GetPurchasedItemsSuccess(string response) { }
        public virtual void InAppPurchase_GetItemsForPurchaseSuccess(string response) { }
        public virtual void InAppPurchase_PurchaseItemSuccess(string response) { }
        public virtual void InAppPurchase_GetPurchasedItemURLSuccess(string response) { }

        public virtual void OnDatabaseFailed(string response) { }
        public virtual void OnDatabaseSuccess(string response) { }

		/// <summary>
		/// Receives "url,percent" text from DownloadRequest.
		/// </summary>
		public virtual void OnDownloadProgress(string response) { }
		/// <summary>
		/// Receives the saved file path; OnDownloadFailed receives either the WWW error text or the
		/// path that could not be written.
		/// </summary>
		public virtual void OnDownloadSuccess(string response) { }
		public virtual void OnDownloadFailed(string response) { }

    }

    #region Service calls

    /// <summary>
    /// Each constant equals its own name, so passing ServiceCalls.Game_LoadState to Call behaves
    /// like passing "Game_LoadState", and a misspelt constant fails to compile instead of silently
    /// matching no case.
    /// </summary>
    public class ServiceCalls
    {
        //Service Calls
        public const string SetUnityResponseHandler = "SetUnityResponseHandler";
        public const string DownloadPackage = "DownloadPackage";
        public const string DownloadResource = "DownloadResource";
        public const string LeaderBoard_GetTop50 = "LeaderBoard_GetTop50";
        public const string LeaderBoard_GetRange = "LeaderBoard_GetRange";
        public const string LeaderBoard_GetNearest = "LeaderBoard_GetNearest";
        public const string LeaderBoard_SaveScore = "LeaderBoard_SaveScore";
        public const string Game_SaveState = "Game_SaveState";
        public const string Game_LoadState = "Game_LoadState";
        public const string Achievement_GetAllAchievements = "Achievement_GetAllAchievements";
        public const string Achievement_SetAchievementComplete = "Achievement_SetAchievementComplete";
        public const string Analytics_ApplicationEvent = "Analytics_ApplicationEvent";
        public const string Analytics_StartGame = "Analytics_StartGame";
        public const string Analytics_EndGame = "Analytics_EndGame";
        public const string Analytics_GameEvent = "Analytics_GameEvent";
        public const string InAppPurchase_GetPurchasedItems = "InAppPurchase_GetPurchasedItems";
        public const string InAppPurchase_GetItemsForPurchase = "InAppPurchase_GetItemsForPurchase";
        public const string InAppPurchase_PurchaseItem = "InAppPurchase_PurchaseItem";
        public const string InAppPurchase_GetPurchasedItemURL = "InAppPurchase_GetPurchasedItemURL";
    }


    #endregion
}
