/*
 * Shows the game objects assigned to the current language and hides those of the other two. The
 * inspector's When value decides whether Init runs from Awake, Start or OnEnable. Init subscribes
 * to the shared language stream. Each value it pushes is stored in currentLanguage, and
 * RefreshLanguage then switches the single objects and passes the three lists to SetState.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using uFrame.MVVM.Bindings;

public class ObjectLanguageSwitch : MonoBehaviour
{
    private boots.Lang currentLanguage;
    public enum When
    {
        awake,
        start,
        enable
    }
    public GameObject russianObject;
    public GameObject englishObject;
    public GameObject chineseObject;
    public List<GameObject> russianList = new List<GameObject>();
    public List<GameObject> englishList = new List<GameObject>();
    public List<GameObject> chineseList = new List<GameObject>();
    /// <summary>
    /// Picks which of the three lifecycle methods calls Init; the other two do nothing.
    /// </summary>
    public When initalizeWhen;

    private void Awake()
    {
        if (initalizeWhen == When.awake)
        {
            Init();
        }
    }

    private void Start()
    {
        if (initalizeWhen == When.start)
        {
            Init();
        }
    }

    private void OnEnable()
    {
        if (initalizeWhen == When.enable)
        {
            Init();
        }
    }

    void Init()
    {
        // DisposeWith ties the subscription to this game object, so callbacks stop with it.
        LanguageEvents.instance.usingLang.Subscribe(val =>
        {
            currentLanguage = val;
            RefreshLanguage();
        }).DisposeWith(gameObject);

    }

    void RefreshLanguage()
    {
        // A language value other than these three leaves every object as it is.
        if (currentLanguage == boots.Lang.Russian)
        {
            // The single objects may be left unassigned; a null one is skipped.
            if (englishObject != null)
            {
                englishObject.SetActive(false);
            }
            if (chineseObject != null)
            {
                chineseObject.SetActive(false);
            }
            if (russianObject != null)
            {
                russianObject.SetActive(true);
            }

            SetState(russianList, englishList, chineseList);
        }

        if (currentLanguage == boots.Lang.English)
        {
            if (russianObject != null)
            {
                russianObject.SetActive(false);
            }
            if (chineseObject != null)
            {
                chineseObject.SetActive(false);
            }
            if (englishObject != null)
            {
                englishObject.SetActive(true);
            }

            SetState(englishList, russianList, chineseList);
        }

        if (currentLanguage == boots.Lang.Chinese)
        {
            if (russianObject != null)
            {
                russianObject.SetActive(false);
            }
            if (englishObject != null)
            {
                englishObject.SetActive(false);
            }
            if (chineseObject != null)
            {
                chineseObject.SetActive(true);
            }

            SetState(chineseList, englishList, russianList);
        }
    }

    /// <summary>
    /// Disables every list in disable first, then enables geo, so an object found in both the
    /// active list and another list ends up active. For English, englishList is switched on after
    /// russianList and chineseList are switched off.
    /// </summary>
    void SetState(List<GameObject> geo, params List<GameObject>[] disable)
    {
        foreach (List<GameObject> lists in disable)
        {
            // This loop variable hides the component's own gameObject property inside the loop.
            foreach (GameObject gameObject in lists)
            {
                gameObject.SetActive(false);
            }
        }
        foreach (GameObject gameObject in geo)
        {
            gameObject.SetActive(true);
        }
    }
}
