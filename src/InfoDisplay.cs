/*
 * Drives a detail panel for one listed app through a static set of UniRx subjects that other
 * scripts push into, such as the install click raised on mouse release. Start subscribes a handler
 * to each subject, ties every subscription to the GameObject's lifetime, and captures the
 * container position, while the current language arrives through its own subscription. Data
 * updates choose between the Chinese and the other text boxes and between kingdom text and the
 * valueFrom string; system-name updates choose whether Open or Install is shown, and the stored
 * name and URL feed Open and Install.
 */
using UnityEngine;
using TMPro;
using MiniJSON;
using king;
using Object = UnityEngine.Object;
using UniRx;
using uFrame.MVVM.Bindings;

public class InfoDisplay : MonoBehaviour
{
	public TextMeshProUGUI textBox;
	public bool useAlt;
	public GameObject kingOf;
	public TextBoxController textControll;
    public TextMeshProUGUI titleBox;
    public TextMeshProUGUI kingdomTitle;
    public TextMeshProUGUI value;
    public TextMeshProUGUI chiTitleBox;
    public TextMeshProUGUI chiTingdomTitle;
    public GameObject chiKof;
    public TextMeshProUGUI chiValue;

    public string valueFrom;

    public GameObject installBtn;
    public GameObject openBtn;


	public Transform textboxContainer;
    
    Vector3 containerPos;

    string sys_name;
    string url;

    public bool fromValues;


	/// <summary>
	/// Static and shared by every instance; OnDestroy completes it and swaps in a fresh one, so
	/// events sent after that reach only subscriptions made afterwards.
	/// </summary>
	public static Evts evt = new Evts ();

    public struct LocalizedString
    {
        public boots.Lang lang;
        public string text;
        public LocalizedString(boots.Lang l, string t)
        {
            lang = l;
            text = t;
        }
    }

    public class Evts
    {
        public Subject<LocalizedString> textUpdate = new Subject<LocalizedString>();
        public Subject<string> sysUpdate = new Subject<string>();
        public Subject<string> urlUpdate = new Subject<string>();
        public Subject<CompleteTale> dataUpdate = new Subject<CompleteTale>();
        public Subject<Unit> installClicked = new Subject<Unit> ();

        public void Clear()
        {
        textUpdate.OnCompleted();
        sysUpdate.OnCompleted();
        urlUpdate.OnCompleted();
        dataUpdate.OnCompleted ();
        installClicked.OnCompleted ();
        }
    }

	void Start ()
	{
        evt.textUpdate.Subscribe(s =>
        {
            if(useAlt)
				{
					textControll.SetLangToDispaly (s.lang, s.text);
				}
			// Restores the position captured in Start, undoing any movement of the container
			// before the new text shows.
			textboxContainer.position = containerPos;

			ResetTControllOffset.resetScrollPos.OnNext (new Unit());
        })
            .DisposeWith(gameObject);

        evt.sysUpdate.Subscribe(s =>
        {

			// Underscores are stripped before the check, so "my_app" is tested as "myapp" plus the
			// suffix; a match shows Open, otherwise Install.
			if (ExternMobile.CheckUrl(CleanString(s)+"LanlaNex://"))
			{
				openBtn.SetActive (true);
				installBtn.SetActive (false);
			}
			else
			{
				openBtn.SetActive (false);
				installBtn.SetActive (true);
			}
			sys_name = s;
        })
            .DisposeWith(gameObject);

        evt.urlUpdate.Subscribe(u =>
        {
            url = u;
        })
            .DisposeWith(gameObject);

        
		containerPos = textboxContainer.position;

        evt.dataUpdate.Subscribe(dat =>
        {
            // fromValues swaps the kingdom title and its label for the single valueFrom text, in
            // whichever language set is active.
            if (language == boots.Lang.Chinese)
            {
                kingdomTitle.gameObject.SetActive(false);
                kingOf.gameObject.SetActive(false);
                value.gameObject.SetActive(false);

                chiTingdomTitle.gameObject.SetActive(!fromValues);
                chiKof.gameObject.SetActive(!fromValues);
                chiValue.gameObject.SetActive(fromValues);
            }
            else
            {
                chiTingdomTitle.gameObject.SetActive(false);
                chiKof.gameObject.SetActive(false);
                chiValue.gameObject.SetActive(false);
                chiTitleBox.gameObject.SetActive(false);
                titleBox.gameObject.SetActive(true);

                kingdomTitle.gameObject.SetActive(!fromValues);
                kingOf.gameObject.SetActive(!fromValues);
                value.gameObject.SetActive(fromValues);
            }


            // Languages other than English, Russian and Chinese leave the title text unchanged.
            if (language == boots.Lang.English)
            {
                titleBox.text = dat.tale.title;
            }
            else if (language == boots.Lang.Russian)
            {
                titleBox.text = dat.tale.ruTitle;
            }
            else if (language == boots.Lang.Chinese)
            {
                var t = dat.tale;
                // Chinese falls back to the English title in the regular box when no Chinese title
                // exists.
                if (string.IsNullOrEmpty(t.chiTitle))
                {
                    titleBox.gameObject.SetActive(true);
                    chiTitleBox.gameObject.SetActive(false);

                    titleBox.text = dat.tale.title;
                }
                else
                {
                    titleBox.gameObject.SetActive(false);
                    chiTitleBox.gameObject.SetActive(true);

                    chiTitleBox.text = dat.tale.chiTitle;
                }
            }

            if (!fromValues)
            {
                kingdomTitle.text = CrossDataControll.instance.GetKingdomText(dat.tale.kingdom);
            }
            else
            {
                if (language == boots.Lang.Chinese)
                {
                    chiValue.text = valueFrom;
                }
                else
                {
                    value.text = valueFrom;
                }
            }

        })
            .DisposeWith(gameObject);

        LanguageEvents.instance.usingLang.Subscribe(lang =>
        {
            language = lang;
        })
            .DisposeWith(gameObject);

        evt.installClicked.Subscribe (_ => {
            Install ();
        }).DisposeWith (gameObject);
    }

    /// <summary>
    /// Rewrites only the valueFrom box for the current language, for when valueFrom changes after
    /// data arrived; it does not change which boxes are visible.
    /// </summary>
    public void UpdateValue()
    {
        if (language == boots.Lang.Chinese)
        {
            chiValue.text = valueFrom;
        }
        else
        {
            value.text = valueFrom;
        }
    }

	string CleanString(string s)
	{
		return s.Replace ("_", string.Empty);
	}

    void Update ()
	{
    }

    public void Install()
    {
        Application.OpenURL(url);
    }

    public void Open()
    {
		Application.OpenURL(CleanString(sys_name) + "LanlaNex://");
    }

	/// <summary>
	/// Set only by the usingLang subscription; until that emits, it holds the enum's default value.
	/// </summary>
	boots.Lang language;

    void OnDestroy()
    {
        // Completing each subject notifies current subscribers; the new Evts lets later Start
        // calls subscribe to live subjects.
        evt.Clear();
        evt = new Evts();
    }

}
