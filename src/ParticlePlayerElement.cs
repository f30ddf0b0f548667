/*
 * Play and Stop drive the assigned ParticlePlayer. With none assigned, Play instead pushes a value
 * to the shared playPayTransEffect stream, and Stop does nothing.
 */
using UnityEngine;
using UniRx;

public class ParticlePlayerElement : Element
{
    public ParticlePlayer player;

    public override void Play()
    {
        if (player != null)
        {
            player.Play();
        }
        else
        {
            ParticlePlayer.playPayTransEffect.OnNext(Unit.Default);
        }
    }


    public override void Stop()
    {
        if (player != null)
        {
            player.Stop();
        }
    }
}
