/*
 * Lazily created singleton that holds the current language as a BehaviorSubject seeded from the
 * system language, and saves every value to PlayerPrefs.
 */
using UnityEngine;
using UniRx;
using uFrame.MVVM.Services;
using boots;




public class LanguageEvents
{
    static LanguageEvents _inst;
    public BehaviorSubject<Lang> usingLang;
    public BehaviorSubject<float> narrationLength = new BehaviorSubject<float>(5);

    public LanguageEvents()
    {
        // A BehaviorSubject subscriber runs at once, so construction already writes the initial
        // language.
        usingLang = new BehaviorSubject<Lang>(SysLang());
        usingLang.Subscribe(lang =>
        {
            // Stored as 1 for Russian and 0 for every other language, Chinese included.
            int langInt = 0;
            if (lang == Lang.Russian)
                langInt = 1;

            PlayerPrefs.SetInt("language", langInt);
          
        });
    }

    public static LanguageEvents instance { get { if (_inst == null) _inst = new LanguageEvents(); return _inst; } }

    Lang SysLang()
    {
        // System languages not listed here fall back to English.
        if (Application.systemLanguage == SystemLanguage.English)
            return Lang.English;
        if (Application.systemLanguage == SystemLanguage.Russian)
            return Lang.Russian;
        if (Application.systemLanguage == SystemLanguage.Chinese)
            return Lang.Chinese;
        return Lang.English;


    }
}
