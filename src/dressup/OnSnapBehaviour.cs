/*
 * Handles snapping for one dress-up piece. A correct snap hides the draggable piece, shows its
 * worn counterpart, raises hub events, jiggles the spot and plays an optional sound. A static
 * subject shared by all instances broadcasts each snapped type and gender, so a piece already worn
 * with that type and gender goes back to draggable and its worn part is hidden.
 */
using System;
using UnityEngine;
using GameBasics;
using UniRx;
using uFrame.MVVM.Bindings;
namespace dressup
{
    public class OnSnapBehaviour : MonoBehaviour
    {
        private static Subject<Tuple<ClothType, Gender>> clothingDropped = new Subject<Tuple<ClothType, Gender>>();

        public ClothType clothingType;
        public Gender myGender;

        private SnapToSpot snapToSpot;


        public PlayRandom sfxToPlay;

        // Use this for initialization
        void Awake()
        {
            // The subscription is made in Awake, not OnEnable, because the pieces that must react
            // are the worn ones, and those are inactive.
            snapToSpot = GetComponent<SnapToSpot>();

            // when a piece of the same type has been snapped on we show this piece again and hide its dressed part
            clothingDropped.Where(ct => ct.Item1 == clothingType && ct.Item2 == myGender).Subscribe(ct =>
            {
                snapToSpot.gameObject.SetActive(true);
                snapToSpot.spot.gameObject.SetActive(false);
            }).DisposeWith(gameObject);
        }

        void OnEnable()
        {
            snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
            snapToSpot.wrongSpotEvent += OnWrongSpot;
        }

        void OnDisable()
        {
            snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
            snapToSpot.wrongSpotEvent -= OnWrongSpot;
        }

        void OnSnappedToSpot(Transform spot)
        {
            MatchEvent e = new MatchEvent();
            // The broadcast comes before the visibility changes. The sender's own subscription
            // also matches and re-shows it, and the next two lines then hide it again and show its
            // spot.
            clothingDropped.OnNext(new Tuple<ClothType, Gender>(clothingType, myGender));
            snapToSpot.gameObject.SetActive(false);
            snapToSpot.spot.gameObject.SetActive(true);

            Events.instance.Raise(e);
            Jiggle jiggle = snapToSpot.spot.GetComponent<Jiggle>();
            if (jiggle != null)
            {
                jiggle.StartJiggle();
            }

            if (sfxToPlay!=null)
            {
                sfxToPlay.Play();
            }
        }

        void OnWrongSpot(Transform wrongSpot)
        {
            MisMatchEvent e = new MisMatchEvent();
            Events.instance.Raise(e);
        }
    }

    public enum ClothType { Hat, Top, Bottom, Shoes }
    public enum Gender { Boy, Girl }
}
