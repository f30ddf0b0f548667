/*
 * Snaps a horizontally moved row of children to slots spaced by space: each frame PosCheck maps
 * the local x position to the nearest slot index and publishes changes on the static indexSelected
 * subject, and releasing the mouse button tweens the row over 0.2 s to the clamped slot's x
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UniRx;

public class SnapPosition : MonoBehaviour
{
    
    private Transform mTrans;
    public float space;
    public bool isPositive;
    public bool isPosPositive;
    public bool ignoreFirstChild;
    public bool enforceMove;
    public Element sound;
    private bool skipFirstSound;
    /// <summary>
    /// Shared by every instance, and SpawnTaleTiles also pushes 0 here after rebuilding its tiles.
    /// </summary>
    public static Subject<int> indexSelected = new Subject<int>();
    /// <summary>
    /// Starts at -1 so the first computed index, even 0, counts as a change.
    /// </summary>
    private int _idx = -1;
    private float amplitude;
    private float elapsed;
    private float timeConst = 1f;
    private Vector3 vtarget;
    
    private int idx
    {
        set
        {
            if (value != _idx)
            {
                indexSelected.OnNext(value);
                PlaySound();
            }
            _idx = value;
        }
    }
    
    void Start()
    {
        mTrans = transform;
        mTrans.localPosition = Vector3.zero;
        Invoke("EnsureUpToDate", 0);
    }

    void PlaySound()
    {
        
        // The first change only sets this flag, so the first index change plays no sound.
        if (!skipFirstSound)
        {
            skipFirstSound = true;
            return;
        }
        
        if (sound != null)
        {
            sound.Play();
        }
    }
    void EnsureUpToDate()
    {
        indexSelected.OnNext(_idx);
    }

    void Update()
    {        
        if (Input.GetMouseButtonUp(0))
        {
            LeanTween.moveLocal(gameObject,IndexToPos(), .2f).setEase(LeanTweenType.easeOutQuad  );
        }
        PosCheck();
    }

    int PosCheck()
    {
        float x = mTrans.localPosition.x;
        float f = x / space;
        if (!isPositive)
        {
            f *= -1;
        }
        float front = Mathf.Ceil(f);
        float behind = Mathf.Floor(f);

        // Rounds to the nearest index, and exact halves go to Floor. For example, x = -250, space
        // = 100 and isPositive false give f = 2.5; both distances are 0.5, so idx = 2.
        if (Mathf.Abs(f - front) < Mathf.Abs(f - behind))
        {
            idx = Mathf.CeilToInt(f);
            return Mathf.CeilToInt(f);
        }
        else
        {
             idx = Mathf.FloorToInt(f);
             return Mathf.FloorToInt(f);
        }

    }

    Vector3 IndexToPos()
    {
        int i = PosCheck();
        
        int ignoreOffset = 1;
        
        if (ignoreFirstChild)
        {
            ignoreOffset = 2;
        }
        
        if (i < 0)
        {
            
            i = 0;
        }
        // The upper bound is the last child index, or one lower when the first child is skipped:
        // with 5 children and ignoreFirstChild set, the index tops out at 3.
        if (i > transform.childCount - ignoreOffset)
        {
            
            i = transform.childCount - ignoreOffset;
        }
        
        float bufferd = i * space;
        if (isPosPositive)
        {
            bufferd *= -1;
        }
        
        return new Vector3(bufferd, 0);
    }
}
