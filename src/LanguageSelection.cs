/*
 * Fills the attached popup list with the names of the Localization language assets, selects the
 * current language, and has the popup call OnLanguageSelection on this object, so that a pick
 * becomes the active language.
 */
using UnityEngine;


[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]

public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	
	void Start ()
	{
		mList = GetComponent<UIPopupList>();
		UpdateList();
		mList.eventReceiver = gameObject;
		mList.functionName = "OnLanguageSelection";
	}
	
	void UpdateList ()
	{
		// The list is left untouched when there is no Localization instance or it holds no
		// languages; null assets are skipped, so the list can be shorter than the languages array.
		if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			mList.items.Clear();
			
			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; i++)
			{
				TextAsset asset = Localization.instance.languages[i];
				if ( asset != null) mList.items.Add(asset.name);
			}
			mList.selection = Localization.instance.currentLanguage;
		}
	}
	
	void OnLanguageSelection (string language) { if (Localization.instance != null) Localization.instance.currentLanguage = language; }
}
