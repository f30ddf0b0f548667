/*
 * Fills the UI Text on this object with the localized string for key, and refills it on every
 * language change. Init subscribes, and it is called from Start or from Update while doInit is
 * still set.
 */
using boots;
using localizationtable;
using UnityEngine;
using UnityEngine.UI;
using uFrame.MVVM.Bindings;
using UniRx;

public class LangTextUI : MonoBehaviour
{

    /// <summary>
    /// Inspector switch that forces a re-read on the next Update; UpdateText clears it.
    /// </summary>
    public bool testLangKey;
    public string key;
    private Text txt;
    private Lang usedLang;
    private bool doInit = true;
    
    void Update()
    {
        if (doInit)
            Init();

        if (testLangKey)
            UpdateText();
    }

    void Start()
    {
        doInit = false;
        Init();
    }

    private void Init()
    {
       
        doInit = false;
        txt = GetComponent<Text>();
        LanguageEvents
            .instance
            .usingLang
            .Subscribe(lan =>
            {
                usedLang = lan;
                UpdateText();
            })
            .DisposeWith(gameObject);
    }

    private void UpdateText()
    {
        testLangKey = false;
        // An empty key or a missing table leaves the current text unchanged.
        if (key == string.Empty || LocalizationTable.instance == null)
            return;

        string localisedText = LocalizationTable.instance.GetLocalizedText(usedLang, key);
        txt.text = localisedText;
    }
}
