/*
 * Base for playable pieces that other code can start, stop and chain. Subclasses set isPlaying,
 * every Update polls it through an ObserveValue, and OnIsPlaying, OnStartedPlaying and
 * OnStoppedPlaying expose its changes as UniRx streams. ChainTo uses the stopped stream to start
 * another element.
 */
using UnityEngine;
using UniRx;
using System;

public class Element : MonoBehaviour {

    public string description;
    protected MutexElement mutex;

   
    public bool isPlaying;
    ObserveValue<bool> watchIsPlaying;

    /// <summary>
    /// Per-frame hook for subclasses, run from Update; it starts as an empty action so it can be
    /// called without a check.
    /// </summary>
    protected Action checkEveryFrame=()=>{};

    public bool mouseHeldDownLoop;

    #region IsOn?

    public IObservable<bool> OnIsPlaying
    {
        get
        {
            // Init is called lazily from each accessor and from Update, so the observer exists
            // however early a caller subscribes.
            Init();
            return watchIsPlaying.OnChange;
        }
    }

    public IObservable<bool> OnStartedPlaying
    {
        get
        {
            Init();
            return OnIsPlaying.Where(x => x == true);

        }
    }

    public IObservable<bool> OnStoppedPlaying
    {
        get
        {
            Init();
            return OnIsPlaying.Where(x => x == false);
        }
    }
    #endregion
    public void SetMutex(MutexElement mutex)
    {
        this.mutex = mutex;
    }

    public virtual bool isCloned()
    {
        return false;
    }
    public virtual void Play()
    {
    }

    public virtual void Stop()
    {

    }

    public virtual void Hide()
    {
        
    }
    // Use this for initialization
    void Start() {

     
    }

    public virtual void SetRepeatQueue(int value)
    {

    }

    public virtual void ReEnable()
    {
        gameObject.SetActive(true);
    }


    public void Update()
    {
        Init();
        // Init runs first so Check always has an observer to poll.
        watchIsPlaying.Check();
        if(checkEveryFrame!=null)
        checkEveryFrame();

        if (checkEveryFrame == null)
            print(gameObject.name + " CheckEveryFrame is NULL");
    }

    void Awake()
    {
        
    }

    void Init()
    {
        if (watchIsPlaying == null)
        {
            watchIsPlaying = new ObserveValue<bool>(() => isPlaying);
        }
}
    #region OnCompletedExtensions    
    IDisposable DoOn(IObservable<bool> when, Action task)
    {
        return when.Subscribe(_ => task());
    }
    #endregion


    public IDisposable ChainTo(Element other)
    {
        // Each time this element stops, other.Play runs; disposing the result ends the chain.
        return DoOn(OnStoppedPlaying, () => {
            other.Play();
        });
    }

}
