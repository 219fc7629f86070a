/*
 * Lists every language asset with the current one preselected; choosing a different language
 * switches to it and logs an analytics event.
 */
using Vellatix;
using UnityEngine;

public class UILanguageOptions : MonoBehaviour {
	[SerializeField] private UIListBase _list;
	
	private void OnShow() {
		_list.UpdateList(Assets.GetItems<LanguageInfo>(), true, LanguageInfo.GetCurrentLanguage());
	}
	
	private void SelectedItemChanged(UIListBase list) {
		var lang = (LanguageInfo)list.selectedItem;
		// Picking the current language again does nothing, so no event is sent.
		if (LanguageInfo.GetCurrentLanguage() != lang)
        {
			LanguageInfo.SetCurrentLanguage(lang);

            AnalyticsHelper.FireGoogleAnalyticEvent(new GAClick() { action = GAClick.ActionType.Settings, label = string.Format("Set lang to {0}", lang.name) });
		}
	}
}
