/*
 * A clickable sprite button that, when pressed, calls a named method with an int argument on a
 * target object through SendMessage, and can play a click sound. It shows its pressed state either
 * by swapping between the Up and Down sprites or by toggling an indicator object. Toggle-group
 * buttons share a static selected id, and setting that id notifies subscribed buttons to update
 * their indicators. When touches are not simulated as mouse input, touches are hit-tested by
 * raycast and routed to the same mouse handlers. A shared static throttle can block presses.
 */
using UnityEngine;
using UniRx;

public class SpriteSwapBtn : MonoBehaviour {
    #region Inspector Variables
    public string funcTocall;
    public GameObject placeToCall;
    public int param;

    public Sprite Up;
    public Sprite Down;

    public bool useObjectIndicatorInstead;
    public GameObject indicator;

    public AudioSource soundOnClick;

    public bool useToggleGroup;
    public bool isToggle;

    public bool useThrottle;
    public bool updateThrottle;

    public bool sendMouseUpEvent;
    public string funcOnUp;

    #endregion

    #region Private Variables

    SpriteRenderer sprRendr;
    bool _isDown;
    /// <summary>
    /// Setting the value also updates the visuals, so every assignment redraws the sprite or the
    /// indicator.
    /// </summary>
    bool isDown
    {
        get
        {
            return _isDown;
        }
        set
        {
            _isDown = value;

            if (useObjectIndicatorInstead)
                Indicator(value);
            else
                Sprites(value);
        }
    }

    /// <summary>
    /// Instance id of the selected group member, shared by all buttons; it starts at 0.
    /// </summary>
    static int idInUse = 0;

    static Subject<Unit> updateId = new Subject<Unit>();

    static ThrottleToggle throttle = new ThrottleToggle(3);

    int touchPhase = -1;

    System.IDisposable updateIdSubscription;

    #endregion

    void Start()
    {
        sprRendr = gameObject.EnsureComponentB<SpriteRenderer>();
        gameObject.EnsureComponentB<BoxCollider2D>();

        if (useToggleGroup)
        {
            updateIdSubscription = updateId.Subscribe(u =>
            {
                Indicator(idInUse == gameObject.GetInstanceID());
            });

            Indicator(idInUse == gameObject.GetInstanceID());
        }
    }

    void OnMouseDown()
    {
        // The throttle is static, so all throttled buttons share it.
        if (useThrottle)
        {
            if (throttle.value == false)
                return;
        }

        if (isToggle)
            isDown = !isDown;
        else
            isDown = true;

        // The group id and the click sound only happen when a target is set.
        if (placeToCall != null)
        {
            placeToCall.SendMessage(funcTocall, param);

            if (useToggleGroup)
                SetID(gameObject);

            if (soundOnClick != null)
                soundOnClick.Play();
        }
    }

    void OnMouseUp()
    {
        if (sendMouseUpEvent)
            placeToCall.SendMessage(funcOnUp, param);
    }

    void OnDestroy()
    {
        //So the updateId doesnt throw an error
        if (updateIdSubscription != null)
            updateIdSubscription.Dispose();
    }

    void Update()
    {
        if (isDown)
        {
            if (Input.GetMouseButtonUp(0))
            {
                // Plain push buttons release on mouse up, while toggles and group members keep
                // their state.
                if (useToggleGroup == false && isToggle == false)
                {
                    isDown = false;
                }
            }
        }

        if (updateThrottle)
            throttle.Update();

        // Runs only when Unity is not turning touches into mouse events, so a touch does not press
        // the button twice.
        if(Input.touchCount > 0 && !Input.simulateMouseWithTouches)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                var testTouch = Input.GetTouch(i);
                if (testTouch.phase == TouchPhase.Began)
                {
                    Vector2 r = Camera.main.ScreenToWorldPoint(testTouch.position);
                    // A zero-length raycast at the touch point finds the collider under the
                    // finger.
                    RaycastHit2D hit = Physics2D.Raycast(r, Vector2.zero);
                    print(testTouch.position);
                    if (hit.collider != null)
                    {
                        if (gameObject.GetInstanceID() == hit.collider.gameObject.GetInstanceID())
                        {
                            print("IHit");
                            // Remembers which finger pressed, so only that finger's Ended phase
                            // sends the mouse-up.
                            touchPhase =  testTouch.fingerId;
                            OnMouseDown();
                        }
                    }
                }

                if (testTouch.phase == TouchPhase.Ended)
                {
                    if (testTouch.fingerId == touchPhase)
                    {
                        OnMouseUp();
                        touchPhase = -1;
                    }
                    print("M Up: " + testTouch.fingerId);
                }
                
            }
        }
    }

    #region Additions
    /// <summary>
    /// Also pushes through updateId, so each subscribed group button refreshes its indicator.
    /// </summary>
    static void SetID(GameObject geo)
    {
        idInUse = geo.GetInstanceID();
        updateId.OnNext(new Unit());
    }

    public static void SetID(int geo)
    {
        idInUse = geo;
        updateId.OnNext(new Unit());
    }
    #endregion



    void Sprites(bool value)
    {
        if (value)
            sprRendr.sprite = Down;
        else
            sprRendr.sprite = Up;
    }

    void Indicator(bool value)
    {
        indicator.SetActive(value);
    }
}
