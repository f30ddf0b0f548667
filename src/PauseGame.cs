/*
 * Opening the menu sets the time scale to 0, pauses the listed audio sources, disables the listed
 * colliders and sets the SpriteSwapBtn param to 1; closing the menu undoes all four. The
 * uploadingShow event pauses audio only.
 */
using System.Collections.Generic;
using UnityEngine;
using UniRx;
/*
    listens to MenuEvents, sets game pause/unpause accordingly. pauses audiosources as needed
*/

public class PauseGame : MonoBehaviour
{
    public CompositeDisposable garbage;

    public List<AudioSource> audioToPause = new List<AudioSource>();
    public List<BoxCollider2D> colidersToDisable = new List<BoxCollider2D>();

    /// <summary>
    /// 0 pauses and 1 resumes; any other value does nothing.
    /// </summary>
    private void Pause(int par)
    {
        if (par == 0)
        {
            Time.timeScale = 0;
            // Needs a SpriteSwapBtn on this same object.
            GetComponent<SpriteSwapBtn>().param = 1;
            PauseAudio();
            Colliders(false);            
        }

        if (par == 1)
        {
            Time.timeScale = 1;
            GetComponent<SpriteSwapBtn>().param = 0;
            UnPause();
            Colliders(true);
        }
    }

    private void PauseAudio()
    {
        foreach (var item in audioToPause)
        {
            if (item == null)
                continue;

            item.Pause();
        }
    }

    private void UnPause()
    {
        foreach (var item in audioToPause)
        {
            if (item == null)
                continue;

            item.UnPause();
        }
    }

    void OnEnable()
    {
        // A new CompositeDisposable is made on each enable because OnDisable disposes the previous
        // one.
        garbage = new CompositeDisposable();
        MenuEvents.instance.menuOpenState.Subscribe(
            b =>
            {
                if (b)
                    this.Pause(0);
               else
                    this.Pause(1);
            }
        ).AddTo(garbage);

        PageEvents.instance.uploadingShow.Subscribe(
            u =>
            {
                this.PauseAudio();
            }
        ).AddTo(garbage);
    }

    void OnDisable()
    {
        // Resets the time scale so that disabling this while paused does not leave the game
        // frozen.
        Time.timeScale = 1;
        garbage.Dispose();
    }

    private void Colliders(bool state)
    {
        foreach (var item in this.colidersToDisable)
        {
            item.enabled = state;
        }
    }

}
