/*
 * Shows a localized story string in two OverrideTextBoxColor text boxes, a fill and an outline,
 * and can style one leading character. Start records the default pose and the per-language
 * override poses, applies the colours, and then subscribes to the current language. Each language
 * value calls RefreshLanguage, which rebuilds the text, applies the English or Russian pose,
 * renders both boxes, and can then pin the object vertically using the outline renderer's bounds.
 * The subscription is made only when both main text objects are assigned.
 */
using boots;
using localizationtable;
using UnityEngine;
using uFrame.MVVM.Services;
using uFrame.MVVM.Bindings;
using UniRx;

public class CSVStoryTextSwitch : MonoBehaviour
{
    public string Key;
    public bool stylizeFirstCharacter = true;
    /// <summary>
    /// Index of the character to style in the localized text, set per language; any other language
    /// uses 0.
    /// </summary>
    public int russianFirstCharOffset;
    public int englishFirstCharOffset;

    public OverrideTextBoxColor firstCharTextObj;
    public OverrideTextBoxColor mainTextObj;
    public OverrideTextBoxColor mainTextOutlineObj;

    public Color outlineColorOverride = new Color(1, 1, 1, 1);
    public Color internalColorOverride = new Color(1, 1, 1, 1);

    public Color firstCharacterColour = new Color(1, 1, 1, 1);
    public Color firstCharacterOutlineColour = new Color(1, 1, 1, 1);
    public bool keepToBottom;
    public bool keepToCenter;

    public float centerBound;
    public float lowerBound;

    /// <summary>
    /// Only the position and localScale of these transforms are used, and they are copied once in
    /// Start, so moving them later has no effect.
    /// </summary>
    public Transform englishTransformOverride;
    public Transform russianTransformOverride;
    private Vector3 englishOverridePosition;
    private Vector3 englishOverrideScale;

    private Vector3 russianOverridePosition;
    private Vector3 russianOverrideScale;

    private Vector3 defaultPosition;
    private Vector3 defaultLocalScale;

    private bool alreadyRefreshedOnce;

    public bool overrideEnglishWidth;
    public float englishWidthOverride;

    private Transform cachedTransform;


    private Lang language;
    
    void Start()
    {
        cachedTransform = transform;
        // Captured before any override is applied, so the fallback branch can restore the original
        // pose; this is a world position, while the vertical pinning writes localPosition.
        defaultPosition = transform.position;
        defaultLocalScale = transform.localScale;
        englishOverridePosition = englishTransformOverride == null ? defaultPosition : englishTransformOverride.position;
        russianOverridePosition = russianTransformOverride == null ? defaultPosition : russianTransformOverride.position;

        englishOverrideScale = englishTransformOverride == null ? defaultLocalScale : englishTransformOverride.localScale;
        russianOverrideScale = russianTransformOverride == null ? defaultLocalScale : russianTransformOverride.localScale;

        // The first-character object gets its colours even when the main objects are missing.
        if (firstCharTextObj)
            firstCharTextObj.SetColor(firstCharacterColour, firstCharacterOutlineColour);

        // Returning here also skips the language subscription, so RefreshLanguage never runs
        // without both main objects.
        if (mainTextOutlineObj == null)
            return;
        if (mainTextObj == null)
            return;
        
        if (stylizeFirstCharacter)
        {
            mainTextOutlineObj.SetColorAll(internalColorOverride, outlineColorOverride, firstCharacterColour, firstCharacterOutlineColour);
            mainTextObj.SetColorAll(internalColorOverride, outlineColorOverride, firstCharacterColour, firstCharacterOutlineColour);
        }
        else
        {
            mainTextOutlineObj.SetColor(internalColorOverride, outlineColorOverride);
            mainTextObj.SetColor(internalColorOverride, outlineColorOverride);
        }


        // usingLang is a BehaviorSubject, so subscribing delivers the current language at once;
        // RefreshLanguage runs during Start and again on every later change.
        LanguageEvents
            .instance
            .usingLang
            .Subscribe(ln => { language = ln; RefreshLanguage(); })
            .DisposeWith(gameObject);
        alreadyRefreshedOnce = true;


    }

    void Update()
    {
       
    }

    private void RefreshLanguage()
    {
        if (!mainTextObj.textBox || !mainTextOutlineObj.textBox)
            return;

        string localisedText = LocalizationTable.instance.GetLocalizedText(language, Key);
        string toRender = string.Empty;
        int localFirstCharacter = 0;

        if (language == Lang.English)
            localFirstCharacter = englishFirstCharOffset;
        else if (language == Lang.Russian)
            localFirstCharacter = russianFirstCharOffset;




        // Styled mode wraps part of the text in a FirstCharacter tag inside the main boxes and
        // hides the separate first-character object.
        if(stylizeFirstCharacter)
        {
            if (firstCharTextObj)
                firstCharTextObj.gameObject.SetActive(false);
            
            string str = "<FirstCharacter>";
            toRender = localisedText.Insert(0, str);
            // The closing tag goes after localFirstCharacter + 1 characters of the original text.
            // With offset 0 it lands at 16 + 1 = 17, right after the first character; with offset
            // 2 the tag spans three characters.
            toRender = toRender.Insert(localFirstCharacter + str.Length + 1, "</>");
            mainTextObj.textBox.SetText(toRender);
            mainTextOutlineObj.textBox.SetText(toRender);

        }
        else
        {
            if (firstCharTextObj)
            {
                // The text needs at least localFirstCharacter + 1 characters, otherwise Substring
                // throws.
                firstCharTextObj.textBox.SetText(localisedText.Substring(localFirstCharacter, 1));
                if(localFirstCharacter != 0)
                {
                    // With a nonzero offset, the character at offset is dropped from the main text.
                    mainTextObj.textBox.SetText(localisedText.Substring(0, localFirstCharacter) + localisedText.Substring(localFirstCharacter + 1));
                    mainTextOutlineObj.textBox.SetText(localisedText.Substring(0, localFirstCharacter) + localisedText.Substring(localFirstCharacter + 1));
                }
                else
                {
                    mainTextObj.textBox.SetText(localisedText.Substring(1));
                    mainTextOutlineObj.textBox.SetText(localisedText.Substring(1));
                }
                // stupid hack to insert the wide ass first character
                float letterWidth = firstCharTextObj.textBox.styleCollection.styles[0].font[localisedText.Substring(localFirstCharacter, 1).ToCharArray()[0]].advance;
                // The points form a step: x = letterWidth × 10 from y 0 down to −4, then x = 0
                // down to −40. With an advance of 0.5, the top band is indented by 5. Both boxes
                // get the same array.
                var leftSideContour = new[]
                {
                   new Vector2(letterWidth * 10, 0),
                   new Vector2(letterWidth * 10, -4),
                   new Vector2(0, -4),
                   new Vector2(0, -40)
                };
                mainTextObj.textBox.leftContour = leftSideContour;
                mainTextOutlineObj.textBox.leftContour = leftSideContour;
            }
            else
            {
                mainTextObj.textBox.SetText(localisedText);
                mainTextOutlineObj.textBox.SetText(localisedText);
            }
            if(firstCharTextObj)
                firstCharTextObj.textBox.RenderText();
            
        }


        // Each override applies only when its transform is assigned; any other language, or a
        // missing override, restores the pose captured in Start.
        if (language == Lang.English && englishTransformOverride)
        {
           
            transform.position = englishOverridePosition;
            transform.localScale = englishOverrideScale;
            // The width is set only in this branch; the other branches leave the box width as it
            // is.
            if (overrideEnglishWidth)
            {
                mainTextObj.textBox.width = englishWidthOverride;
                mainTextOutlineObj.textBox.width = englishWidthOverride;
            }
        }
        else if (language == Lang.Russian && russianTransformOverride)
        {
           
            transform.position = russianOverridePosition;
            transform.localScale = russianOverrideScale;
        }
        else
        {
            transform.position = defaultPosition;
            transform.localScale = defaultLocalScale;
        }
        mainTextObj.textBox.RenderText();
        mainTextOutlineObj.textBox.RenderText();

        // keepToBottom wins over keepToCenter. Local y becomes lowerBound plus the full
        // world-space height of the outline renderer; with lowerBound −3 and a height of 2, y is
        // −1.
        if (keepToBottom)
        {
            var bounds = mainTextOutlineObj.GetComponent<Renderer>().bounds;
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, lowerBound + (bounds.size.y), cachedTransform.localPosition.z);
        }
        else if (keepToCenter)
        {
            var bounds = mainTextOutlineObj.GetComponent<Renderer>().bounds;
            // extents.y is half the height, so with centerBound 0 and a height of 2, the local y
            // is 1.
            cachedTransform.localPosition = new Vector3(cachedTransform.localPosition.x, centerBound + (bounds.extents.y), cachedTransform.localPosition.z);
        }

    }

}
