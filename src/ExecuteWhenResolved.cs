using System;
using UniRx;
using uFrame.MVVM.Bindings;

/// <summary>
/// Runs act once, after GetToken has been called at least once and every token's lens has been
/// removed, so the value goes back to true.
/// </summary>
public class ExecuteWhenResolved
{
    LensedValue<bool> isResolved = new LensedValue<bool>(true);
    CompositeDisposable garbage = new CompositeDisposable();

    // The Action you might want to call after the updates are all resolved.
    Action act = () => { };
    bool isStarted;
    public ExecuteWhenResolved( Action anAct )
    {
        act = anAct;
        // This subscription is held in garbage, so it stops polling once act has run.
        garbage.Add( Observable.EveryUpdate().Subscribe( _ => { Update(); }  ) );
    }

    public LenseToken GetToken()
    {
        isStarted = true;
        // Each token adds a lens forcing false until the token is disposed.
        return isResolved.AddLens( new Lens<bool>( 0 , b=> false ) );
    }

    void Update()
    {
        if ( !isStarted )
            return;

        if ( isResolved.GetValue() )
        {
            act();
            // act is swapped for a no-op so it fires only once.
            act = () => { };
            garbage.Dispose();
        }
    }

}
