/*
 * One cell of a bubble grid owned by BubbleManager. Each bubble knows its cell (spaceX, spaceY).
 * SetSpace marks it moving, and Update slides it toward that cell and runs CheckOnSettled when it
 * arrives. MultiCheck flood-fills through same-sprite, poppable neighbours and calls Check on each
 * of them. Check flags a bubble and two neighbours when they form a straight run of three, and
 * subscribes the bubble to the manager's pop and finished-check events. When PopBubblesEvent
 * fires, flagged bubbles shrink for 0.7 seconds and are then handed to RebufferBubble for reuse at
 * the top of their column.
 */
using UnityEngine;

public class Bubble : MonoBehaviour
{
    private Sprite _sprite;

    public bool moving;
    public bool popping;
    public float popTimer;
    public int spaceX;
    public int spaceY;
   
    public Transform mTransform;
    /// <summary>
    /// Set by Check on every member of a run of three; OnPopBubbles consumes it.
    /// </summary>
    public bool pop;
    public bool buffered;
    /// <summary>
    /// Visited mark for MultiCheck's flood fill. It is cleared on each subscribed bubble when
    /// FinishedCheckEvent fires.
    /// </summary>
    public bool mChecked;

    private Vector3 originalScale;

    public Vector3 OriginalScale
    {
        get
        {
            return originalScale;
        }
    }
      
    void Awake()
    {
        this.mTransform = transform;
        this.originalScale = this.mTransform.localScale;
    }

    public void SetSpace(int x, int y)
    {
        spaceX = x;
        spaceY = y;
        moving = true;
    }
    
    public Sprite Sprite
    {
        get { return _sprite; }
        set
        {
            _sprite = value;
            GetComponent<SpriteRenderer>().sprite = value;
        }
    }

    /// <summary>
    /// A bubble that is still sliding or already shrinking is left out of matching.
    /// </summary>
    public bool CanPop
    {
        get
        {
            return !popping && !moving;
        }
    }

    public void Update()
    {
        if (popping)
        {
            Vector3 scale = mTransform.localScale;

            // Shrinks at 3 scale units per second, with a floor of 0.0001 so the scale stays
            // positive. For example, a scale of 1 reaches the floor after about 0.33 s, well
            // before the 0.7 s popTimer runs out.
            scale.y -= Time.deltaTime*3;
            scale.x -= Time.deltaTime*3;

            scale.x = Mathf.Max(0.0001f, scale.x);
            scale.y = Mathf.Max(0.0001f, scale.y);
            
            mTransform.localScale = scale;
            
            popTimer -= Time.deltaTime;
            
            if (popTimer <= 0)
            {
                popping = false;
                // RebufferBubble moves the bubble to row 0 and SetSpace marks it moving, so it
                // slides back into the grid.
                BubbleManager.instance.RebufferBubble(this);
            }
        }
        if (moving)
        {
            Vector3 gotoPosition = BubbleManager.instance.SpacePosition(spaceX, spaceY);


            // MoveTowards travels bubbleMoveSpeed world units per second and never overshoots
            // gotoPosition.
            mTransform.position = Vector3.MoveTowards(mTransform.position, gotoPosition, BubbleManager.instance.bubbleMoveSpeed * Time.deltaTime * 1f);


            // Within 0.1 units the bubble counts as arrived; its position is not snapped exactly
            // onto the cell.
            if (Vector3.Distance(mTransform.position, gotoPosition) < 0.1f)
            {
                moving = false;
                CheckOnSettled();
                
                PossibilityCheck();
            }
        }
    }

    

    /// <summary>
    /// Removing itself while the event is being invoked is allowed: C# delegates are immutable, so
    /// the invocation list already running is unchanged.
    /// </summary>
    private void OnFinishedCheckEvent()
    {
        this.mChecked = false;
        BubbleManager.instance.FinishedCheckEvent -= OnFinishedCheckEvent;
    }

    /// <summary>
    /// The manager raises this every LateUpdate. Subscribed bubbles without the pop flag stay
    /// subscribed until they pop or are disabled.
    /// </summary>
    private void OnPopBubbles()
    {
        if (pop)
        {
            popping = true;
            popTimer = 0.7f;
            this.pop = false;

            BubbleManager.instance.PopBubblesEvent -= OnPopBubbles;
        }
    }

    /// <summary>
    /// Pooled bubbles can be disabled, so both subscriptions are dropped here.
    /// </summary>
    private void OnDisable()
    {
        BubbleManager.instance.PopBubblesEvent -= OnPopBubbles;
        BubbleManager.instance.FinishedCheckEvent -= OnFinishedCheckEvent;
    }

    /// <summary>
    /// MultiCheck must finish before the finished event fires, because that event is what clears
    /// mChecked on every visited bubble.
    /// </summary>
    public void CheckOnSettled()
    {
        MultiCheck();
        BubbleManager.instance.InvokeFinishedCheckEvent();
    }

    /// <summary>
    /// Depth-first flood fill over the four neighbours that use the same Sprite reference. The
    /// mChecked mark prevents revisits, and each bounds test against rows or cols keeps the index
    /// inside the grid.
    /// </summary>
    public void MultiCheck()
    {
        mChecked = true;

        Check();

        if (spaceY > 0 && BubbleManager.instance.bubbles[spaceX, spaceY - 1].Sprite == this._sprite &&
            !BubbleManager.instance.bubbles[spaceX, spaceY - 1].mChecked && BubbleManager.instance.bubbles[spaceX, spaceY - 1].CanPop)
        {
            BubbleManager.instance.bubbles[spaceX, spaceY - 1].MultiCheck();
        }

        if (spaceY < BubbleManager.instance.rows - 1 && BubbleManager.instance.bubbles[spaceX, spaceY + 1].Sprite == this._sprite &&
            !BubbleManager.instance.bubbles[spaceX, spaceY + 1].mChecked && BubbleManager.instance.bubbles[spaceX, spaceY + 1].CanPop)
        {
            BubbleManager.instance.bubbles[spaceX, spaceY + 1].MultiCheck();
        }

        if (spaceX > 0 && BubbleManager.instance.bubbles[spaceX - 1, spaceY].Sprite == this._sprite &&
            !BubbleManager.instance.bubbles[spaceX - 1, spaceY].mChecked && BubbleManager.instance.bubbles[spaceX - 1, spaceY].CanPop)
        {
            BubbleManager.instance.bubbles[spaceX - 1, spaceY].MultiCheck();
        }

        if (spaceX < BubbleManager.instance.cols - 1 && BubbleManager.instance.bubbles[spaceX + 1, spaceY].Sprite == this._sprite &&
            !BubbleManager.instance.bubbles[spaceX + 1, spaceY].mChecked && BubbleManager.instance.bubbles[spaceX + 1, spaceY].CanPop)
        {
            BubbleManager.instance.bubbles[spaceX + 1, spaceY].MultiCheck();
        }
    }

    public void Check()
    {
        // Removing and then adding leaves exactly one subscription even when Check runs on the
        // same bubble several times.
        BubbleManager.instance.PopBubblesEvent -= OnPopBubbles;
        BubbleManager.instance.PopBubblesEvent += OnPopBubbles;
        BubbleManager.instance.FinishedCheckEvent -= OnFinishedCheckEvent;
        BubbleManager.instance.FinishedCheckEvent += OnFinishedCheckEvent;


        // Only the middle bubble of a run flags the run, so cells on the edge rows or columns
        // never start one. The vertical run is tested first, and when it matches, the horizontal
        // test is skipped. Example: same sprite at (2,3), (2,4) and (2,5); Check on (2,4) flags
        // all three.
        if ((spaceY != 0 && spaceY != BubbleManager.instance.rows - 1)
            && BubbleManager.instance.bubbles[spaceX, spaceY - 1].Sprite == _sprite &&
            BubbleManager.instance.bubbles[spaceX, spaceY - 1].CanPop
            && BubbleManager.instance.bubbles[spaceX, spaceY + 1].Sprite == _sprite &&
            BubbleManager.instance.bubbles[spaceX, spaceY + 1].CanPop)
        {
            this.pop = true;
            BubbleManager.instance.bubbles[spaceX, spaceY - 1].pop = true;
            BubbleManager.instance.bubbles[spaceX, spaceY + 1].pop = true;
        }
        else if ((spaceX != 0 && spaceX != BubbleManager.instance.cols - 1)
                 && BubbleManager.instance.bubbles[spaceX - 1, spaceY].Sprite == _sprite &&
                 BubbleManager.instance.bubbles[spaceX - 1, spaceY].CanPop
                 && BubbleManager.instance.bubbles[spaceX + 1, spaceY].Sprite == _sprite &&
                 BubbleManager.instance.bubbles[spaceX + 1, spaceY].CanPop)
        {
            this.pop = true;
            BubbleManager.instance.bubbles[spaceX - 1, spaceY].pop = true;
            BubbleManager.instance.bubbles[spaceX + 1, spaceY].pop = true;
        }
    }

    public void PossibilityCheck()
    {
    }
}
