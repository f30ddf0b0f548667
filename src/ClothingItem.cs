/*
 * Dress-up piece. When its SnapToSpot snaps, it hides every SpriteRenderer under the parents of
 * replaceWithSprites, shows those replacements, makes its own sprite transparent and raises
 * ClothingItemPlacedEvent. Every ClothingItem hears that event. One of the same clothingType that
 * is currently placed but has a different ScrollItem restores its alpha and returns its
 * ScrollItem, so only one item per type stays worn. Dragging a selected item shows it again and
 * hides its replacements.
 */
using System.Linq;
using GameBasics;
using UnityEngine;

public class ClothingItem : MonoBehaviour
{
    private bool currentlyPlaced;
    private ScrollItem scrollItem;
    private SnapToSpot snapToSpot;

    public ClothingType clothingType;
    public SpriteRenderer[] replaceWithSprites;

    private Selectable selectable;


    private void Awake()
    {
        scrollItem = GetComponent<ScrollItem>();
        snapToSpot = GetComponent<SnapToSpot>();
        selectable = GetComponent<Selectable>();
    }

    private void OnEnable()
    {
        snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
        Events.instance.AddListener<ClothingItemPlacedEvent>(OnClothingItemPlaced);
    }

    private void OnDisable()
    {
        snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
        Events.instance.RemoveListener<ClothingItemPlacedEvent>(OnClothingItemPlaced);
    }

    private void Start()
    {
        // Replacements start hidden; they only appear after a snap.
        foreach (SpriteRenderer sprite in replaceWithSprites) {
            sprite.gameObject.SetActive(false);
        }
    }

    private void OnClothingItemPlaced(ClothingItemPlacedEvent e)
    {
        // The ScrollItem comparison keeps the item that raised the event from returning itself.
        if (e.clothingType == clothingType && e.scrollItem != scrollItem && currentlyPlaced) {
            var image = scrollItem.gameObject.GetComponent<SpriteRenderer>();
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);
            scrollItem.Return();
            currentlyPlaced = false;
        }
    }
	
    void OnMouseDrag ()
    {
        if (selectable && selectable.selected) {
            var image = GetComponent<SpriteRenderer>();
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1.0f);

            foreach (var sprite in replaceWithSprites) {
                sprite.gameObject.SetActive(false);
            }
        }
	}
    
    void OnSnappedToSpot(Transform spot)
    {
        Debug.Log(snapToSpot.gameObject.name + " was snapped");
        
        foreach (SpriteRenderer sprite in replaceWithSprites)
        {
            // Passing true includes inactive renderers. This hides every renderer sharing the
            // replacement's parent, such as another item's replacement of the same kind, before
            // this one is shown.
            var rendererList = sprite.transform.parent.GetComponentsInChildren(typeof(SpriteRenderer), true).ToList();
            foreach (var rend in rendererList) {
                rend.gameObject.SetActive(false);
                Debug.Log("Hiding " + rend.gameObject.name);
            }
            sprite.gameObject.SetActive(true);
        }
        var image = GetComponent<SpriteRenderer>();
        // Alpha 0 hides the dragged piece while its replacements stand in for it; dragging or a
        // return restores alpha 1.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0.0f);
        currentlyPlaced = true;

        var e = new ClothingItemPlacedEvent();
        e.scrollItem = scrollItem;
        e.clothingType = clothingType;
        Events.instance.Raise(e);
    }
}

/// <summary>
/// The slot compared in ClothingItemPlacedEvent; only one placed item per value survives.
/// </summary>
public enum ClothingType { Hat, Top, Bottom, Shoes }
