/*
 * Points a shared reference font at the Chinese, Korean or European font to match the current
 * language, so every label using the reference font follows the language.
 */
using UnityEngine;
using Vellatix;

public class LocalizationFontChanger: MonoBehaviour
{
    [SerializeField]
    private UIFont _referencenFont;
    [SerializeField]
    private UIFont _europeFont;
    [SerializeField]    
    private LanguageInfo _chinaLanguageInfo;
    [SerializeField]
    private UIFont _chinaFont;
	[SerializeField]
	private LanguageInfo _koreanLanguageInfo;
	[SerializeField]
	private UIFont _koreanFont;

	private void Start()
    {
        // The subscription in OnEnable only catches later changes, so the language already set at
        // start is applied here.
        OnLanguageChanged();
    }

    private void OnEnable()
    {
        LanguageInfo.LanguageChanged += OnLanguageChanged;
    }

    private void OnDisable()
    {
        LanguageInfo.LanguageChanged -= OnLanguageChanged;
    }

    private void OnLanguageChanged()
    {
        var lang = LanguageInfo.GetCurrentLanguage();
        if(lang == _chinaLanguageInfo)
        {
            _referencenFont.replacement = _chinaFont;
        }
		else if(lang == _koreanLanguageInfo)
		{
			_referencenFont.replacement = _koreanFont;
		}
        else if(_referencenFont.replacement != _europeFont)
        {
            // Every other language gets the European font, which is assigned only when it is not
            // already the replacement.
            _referencenFont.replacement = _europeFont;
        }
    }
}
