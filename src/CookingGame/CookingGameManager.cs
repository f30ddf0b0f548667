/*
 * Runs a cooking minigame in which the player drags ingredient sprites onto a target spot in the
 * order that a dish's silhouettes ask for. CookingGameManager is a state machine: ChangeState sets
 * the state, resets the timer and calls the matching On* handler. Update counts the timer down to
 * leave Matching, Failing or Victory, and leaves IntroToDish once the intro sequence stops.
 * OnSnapBehaviour on each draggable asks the manager, through the static instance, whether drops
 * are allowed and whether the dropped object's name equals currentIngredientName, which the
 * silhouette update sets from the next previewer sprite. Wrong drops raise MisMatchEvent, which
 * the manager turns into the Failing state. In the editor, ticking Init builds the drag objects,
 * spots, thought bubble and dish list from the sprite sets.
 */
using System.Collections.Generic;
using UnityEngine;
using GameBasics;
using dressup;

namespace CookingGame
{
    public enum CookingGameState
    {
        IntroToDish,
        Cooking,
        Matching,
        Victory,
        FinalVictory,
        Failing
    }

    /// <summary>
    /// Sits on each draggable object and relays SnapToSpot's snap event to the cooking manager.
    /// </summary>
    public class OnSnapBehaviour : MonoBehaviour
    {
        public bool disableOnWrongSnap;

        SnapToSpot snapToSpot;
        /// <summary>
        /// Caches the SnapToSpot on the same object. Awake runs before OnEnable, so the
        /// subscription below finds it already set.
        /// </summary>
        void Awake()
        {
            snapToSpot = GetComponent<SnapToSpot>();
        }

        void OnEnable()
        {
            snapToSpot.snappedToSpotEvent += OnSnappedToSpot;
        }

        void OnDisable()
        {
            snapToSpot.snappedToSpotEvent -= OnSnappedToSpot;
        }

        /// <summary>
        /// A drop counts only while CanCook is true. A correct item hides itself, because
        /// snapToSpot sits on this same object, and a wrong one goes to OnWrongIngredient. Outside
        /// those states the drop is ignored, and a scroll-bar item is sent back through
        /// ScrollItem.Return.
        /// </summary>
        void OnSnappedToSpot(Transform spot)
        {
            if (CookingGameManager.instance.CanCook())
            {
                if (CookingGameManager.instance.ItemTriedToSnap(gameObject))
                {
                    snapToSpot.gameObject.SetActive(false);
                }
                else
                {
                    OnWrongIngredient();
                }
            }
            else if(GetComponent<ScrollItem>())
            {
                GetComponent<ScrollItem>().Return();
            }
        }


        /// <summary>
        /// Optionally hides the wrong item, tells SnapToSpot the snap failed, then raises
        /// MisMatchEvent. CookingGameManager.OnMisMatchEvent answers that event by entering
        /// Failing, and DressupGameManager also listens for it.
        /// </summary>
        void OnWrongIngredient()
        {
            if (disableOnWrongSnap)
                gameObject.SetActive(false);
            snapToSpot.InvokeFailedToSnap();
            Events.instance.Raise(new MisMatchEvent());
        }
    }

    /// <summary>
    /// Initialize fills name from the sprite name, and dropped objects are matched on that name.
    /// scaleOverride multiplies the previewer's original scale in OnIntroToDish.
    /// </summary>
    [System.Serializable]
    public class Ingredient
    {
        public string name;
        public Sprite sprite;
        public float scaleOverride = 1;

        public Ingredient()
        {
            
        }
    }

    /// <summary>
    /// One dish: its preview sprite and the ingredients in the order the player must supply them.
    /// </summary>
    [System.Serializable]
    public class Dish
    {
        public List<Ingredient> ingredients = new List<Ingredient>();
        public Sprite sprite;

        public Dish()
        {
            
        }
    }

    /// <summary>
    /// ExecuteInEditMode lets Update run in the editor so the Init flag can trigger Initialize
    /// there. Start only builds previewers in play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class CookingGameManager : MonoBehaviour
    {
        public Sprite thoughtBubbleToInit;
        public List<SpriteSet> spriteSetsToInit = new List<SpriteSet>();
        public List<Sprite> otherSpritesToInit = new List<Sprite>();
        public float maxDistanceToInit = 7.0f;
        public bool disableOnWrongSnapInit;
        /// <summary>
        /// ingredientSpacing and minSpacing are read only by GetItemSpacing.
        /// </summary>
        public float ingredientSpacing = 4;
        public float minSpacing = 3f;
        public Sequence startOfDishSequence;
        public Sequence matchSequence;
        public Sequence mismatchSequence;
        public Sequence victorySequence;
        public Sequence finalVictorySequence;
        public bool playMatchSequenceOnVictory;
        public bool playVictorySequenceOnFinalVictory;
        public bool goDirectlyToVictory;
        public bool useScrollBar;
        public bool useFinalVictory;

        /// <summary>
        /// Seconds spent in Victory, Failing and Matching before Update moves on.
        /// </summary>
        public float victoryStateTime;
        public float failingStateTime;
        public float matchingStateTime;

        /// <summary>
        /// Indexed by dish number. OnIntroToDish shows only pots[currentDish] and hides the rest.
        /// </summary>
        public Transform[] pots;

        public Transform targetSpot;

        public Transform showOffSpot;

        public Transform thoughtBubble;
        Vector3 originalThoughtBubblePosition;

        public SpriteRenderer dishPreviewerRenderer;

        /// <summary>
        /// Set when the last ingredient of a dish matches. It makes CanCook false until
        /// OnIntroToDish starts the next dish.
        /// </summary>
        bool finishedCurrentDish;

        public Transform ingredientsContainer;

        public Transform ingredientsThoughtBubble;
        Vector3 ingredientsThoughtBubbleOriginalLocalPosition;
        Vector3 ingredientsThoughtBubbleOriginalLocalScale;

        public SpriteRenderer firstIngredient;
        /// <summary>
        /// Clones of firstIngredient, one per ingredient slot of the longest dish, created in
        /// Start.
        /// </summary>
        List<SpriteRenderer> ingredientPreviewers = new List<SpriteRenderer>();
        Vector3 ingredientOriginalLocalScale;

        /// <summary>
        /// Ingredients matched in the current dish. It also serves as the index of the silhouette
        /// the player must supply next.
        /// </summary>
        int ingredientsScore;
        /// <summary>
        /// Sprite name of the next required ingredient. ItemTriedToSnap compares dropped object
        /// names against it.
        /// </summary>
        string currentIngredientName;

        public CookingGameState state = CookingGameState.Cooking;
        public List<Dish> dishes = new List<Dish>();

        public Transform scrollBar;


        /// <summary>
        /// Index into dishes. OnVictory advances it, so it equals dishes.Count after the last dish.
        /// </summary>
        int currentDish;

        /// <summary>
        /// Set in Awake and read by OnSnapBehaviour; the last manager to wake is the one used.
        /// </summary>
        public static CookingGameManager instance;

        void Awake()
        {
            instance = this;
            state = CookingGameState.Cooking;
        }

        /// <summary>
        /// Holds every object passed to ItemTriedToSnap. They are re-enabled when a dish intro
        /// ends, so items hidden by a correct or wrong snap come back for the next dish.
        /// </summary>
        List<GameObject> itemsToReenable = new List<GameObject>();

        /// <summary>
        /// Seconds left in a timed state. ChangeState resets it to infinity, so states without a
        /// duration never expire.
        /// </summary>
        float stateChangeTimer = 0;

        // Use this for initialization
        void Start()
        {
            // ExecuteInEditMode also runs Start in the editor, so without this check the cloning
            // below would run there too.
            if (Application.isPlaying)
            {

                originalThoughtBubblePosition = thoughtBubble.position;

                // Finds the longest dish so there is one previewer per possible slot; dishes of 3
                // and 5 ingredients give 5 clones.
                int max = 0;
                foreach (Dish d in dishes)
                {
                    if (d.ingredients.Count > max)
                    {
                        max = d.ingredients.Count;
                    }
                }
                for (int i = 0; i < max; i++)
                {
                    Transform go = Instantiate(firstIngredient.transform);
                    go.parent = firstIngredient.transform.parent;
                    go.localScale = firstIngredient.transform.localScale;
                    ingredientPreviewers.Add(go.GetComponent<SpriteRenderer>());
                }
                // The template is blanked after cloning, so it shows nothing and only the clones
                // display ingredients.
                firstIngredient.sprite = null;

                ingredientsThoughtBubbleOriginalLocalPosition = ingredientsThoughtBubble.localPosition;
                ingredientsThoughtBubbleOriginalLocalScale = ingredientsThoughtBubble.localScale;

                // Captured before the first IntroToDish, so scaleOverride always multiplies the
                // unmodified base scale.
                ingredientOriginalLocalScale = firstIngredient.transform.localScale;

                ChangeState(CookingGameState.IntroToDish);
            }
        }

        // Update is called once per frame
        void Update()
        {
            // Matching ends after matchingStateTime: it goes to Victory if every ingredient of the
            // dish is in, otherwise back to Cooking for the next one. A switch to Victory here
            // falls into the Victory check below in the same frame, which already subtracts that
            // frame's time.
            if (state == CookingGameState.Matching)
            {
                stateChangeTimer -= Time.deltaTime;
                if (stateChangeTimer <= 0)
                {
                    if (ingredientsScore >= dishes[currentDish].ingredients.Count)
                    {
                        ChangeState(CookingGameState.Victory);
                    }
                    else
                    {
                        ChangeState(CookingGameState.Cooking);
                    }
                }
            }

            if (state == CookingGameState.Victory)
            {
                stateChangeTimer -= Time.deltaTime;
                if (stateChangeTimer <= 0)
                {
                    // OnVictory has already advanced currentDish, so this branch means the last
                    // dish is done. Without useFinalVictory the state stays Victory, and this
                    // branch runs again every frame, keeping the bubble hidden.
                    if (currentDish >= dishes.Count)
                    {
                        if (useFinalVictory)
                        {
                            ChangeState(CookingGameState.FinalVictory);
                        }
                        thoughtBubble.gameObject.SetActive(false);
                    }
                    else
                    {
                        ChangeState(CookingGameState.IntroToDish);
                    }
                }
            }
            else if (state == CookingGameState.Failing)
            {
                stateChangeTimer -= Time.deltaTime;
                if (stateChangeTimer <= 0)
                {
                    ChangeState(CookingGameState.Cooking);
                }
            }
            else if (state == CookingGameState.IntroToDish)
            {
                // Waits for the intro sequence to stop, or moves on at once when none is assigned,
                // then re-enables every item recorded by ItemTriedToSnap.
                if (!startOfDishSequence || !startOfDishSequence.IsPlaying)
                {
                    ChangeState(CookingGameState.Cooking);
                    foreach (GameObject go in itemsToReenable)
                    {
                        go.SetActive(true);
                    }
                }
            }

            // Works as an inspector toggle: it runs Initialize once and clears itself, in the
            // editor as well as in play mode.
            if (Init)
            {
                Initialize();
                Init = false;
            }
        }

        void OnEnable()
        {
            Events.instance.AddListener<MisMatchEvent>(OnMisMatchEvent);
        }

        void OnDisable()
        {
            Events.instance.RemoveListener<MisMatchEvent>(OnMisMatchEvent);
        }

        /// <summary>
        /// Spreads four ingredientSpacing units across the dish's ingredients, never tighter than
        /// minSpacing. With ingredientSpacing 4, four ingredients give 16 / 4 = 4, and eight give
        /// 2, which the default minSpacing raises to 3.
        /// </summary>
        float GetItemSpacing()
        {
            float s = ingredientSpacing * 4;
            float spacing = s / dishes[currentDish].ingredients.Count;
            spacing = Mathf.Max(spacing, minSpacing);
            return spacing;
        }

        void UpdateCurrentItemSillhouettesAndThoughtBubble()
        {
            // Reveals the previewer just matched (index ingredientsScore - 1) in full colour and
            // turns the next one into a black silhouette, taking its sprite name as
            // currentIngredientName. With a score of 2, previewer 1 turns white and previewer 2
            // black, while the others keep what OnIntroToDish gave them. A slot without a sprite
            // leaves currentIngredientName unchanged.
            int ticker = 0;
            foreach (SpriteRenderer s in ingredientPreviewers)
            {
                if (ticker == ingredientsScore - 1)
                {
                    s.color = new Color(1, 1, 1, 1);
                }

                else if (ticker == ingredientsScore)
                {
                    s.color = new Color(0, 0, 0, 1);
                    if (s.sprite)
                    {
                        currentIngredientName = s.sprite.name;
                    }
                }
                ticker++;
            }

            UpdateIngredientsThoughtBubble();
        }

        /// <summary>
        /// Widens the bubble along x by a quarter of the item spacing per matched ingredient;
        /// spacing 4 and score 2 add 2 to the original x scale.
        /// </summary>
        void UpdateIngredientsThoughtBubble()
        {
            float itemCount = (float)ingredientsScore + 1;

            ingredientsThoughtBubble.localScale = new Vector3(ingredientsThoughtBubbleOriginalLocalScale.x + (GetItemSpacing() * .25f) * ingredientsScore, ingredientsThoughtBubbleOriginalLocalScale.y, ingredientsThoughtBubbleOriginalLocalScale.z);
        }

        /// <summary>
        /// Counts the match and advances the silhouettes. On the last ingredient the dish is
        /// finished. With goDirectlyToVictory the state jumps to Victory and skips the Matching
        /// timer and the match sequence. Because that call is nested inside ChangeState(Matching),
        /// two StateChangedEvents go out, both while state is Victory.
        /// </summary>
        void OnMatching()
        {
            ingredientsScore++;
            UpdateCurrentItemSillhouettesAndThoughtBubble();
            if (ingredientsScore >= dishes[currentDish].ingredients.Count)
            {
                finishedCurrentDish = true;
                if (goDirectlyToVictory)
                {
                    ChangeState(CookingGameState.Victory);
                    return;
                }
            }

            // Replaces the infinite timer set by ChangeState, so Update leaves Matching after
            // matchingStateTime.
            stateChangeTimer = matchingStateTime;
            if (matchSequence)
            {
                matchSequence.Play();
            }
        }

        /// <summary>
        /// Any MisMatchEvent forces Failing, whatever the current state is.
        /// </summary>
        void OnMisMatchEvent(MisMatchEvent e)
        {
            ChangeState(CookingGameState.Failing);
            Debug.Log("playing mismatch");
            if (mismatchSequence)
            {
                mismatchSequence.Play();
            }
        }

        /// <summary>
        /// Prepares the dish at currentDish: only its pot is shown, the bubble returns to its start
        /// position, the ingredient row stays hidden until Cooking, and the score is reset.
        /// </summary>
        void OnIntroToDish()
        {
            foreach (Transform p in pots)
            {
                p.gameObject.SetActive(false);
            }
            if (pots.Length > currentDish)
            {
                pots[currentDish].gameObject.SetActive(true);
            }

            thoughtBubble.position = originalThoughtBubblePosition;
            ingredientsContainer.gameObject.SetActive(false);

            ingredientsScore = 0;

            // currentDish must be a valid index here. Update only re-enters IntroToDish while
            // currentDish < dishes.Count, and Start enters it with 0.
            dishPreviewerRenderer.sprite = dishes[currentDish].sprite;

            finishedCurrentDish = false;

            // This local hides the field of the same name and holds the computed spacing.
            float ingredientSpacing = GetItemSpacing();

            int ticker = 0;
            // Lays the previewers in a row starting at firstIngredient, spacing apart. Each is
            // scaled by its ingredient's scaleOverride and made fully transparent, and slots past
            // the dish's count get no sprite. With spacing 4, ingredient 2 sits at
            // firstIngredient.x + 8.
            foreach (SpriteRenderer s in ingredientPreviewers)
            {
                if (ticker < dishes[currentDish].ingredients.Count)
                {
                    s.sprite = dishes[currentDish].ingredients[ticker].sprite;
                    s.transform.localPosition = new Vector3(firstIngredient.transform.localPosition.x + ticker * ingredientSpacing,
                        firstIngredient.transform.localPosition.y,
                        firstIngredient.transform.localPosition.z);

                    s.transform.localScale = ingredientOriginalLocalScale * dishes[currentDish].ingredients[ticker].scaleOverride;
                    s.color = new Color(0, 0, 0, 0);
                }
                else
                {
                    s.sprite = null;
                }

                ticker++;
            }

            // With score 0, this makes previewer 0 the black silhouette and sets the first
            // required ingredient.
            UpdateCurrentItemSillhouettesAndThoughtBubble();

            if (startOfDishSequence)
            {
                startOfDishSequence.Play();
            }
        }

        void OnCooking()
        {
            thoughtBubble.gameObject.SetActive(true);
            ingredientsContainer.gameObject.SetActive(true);
            // The first Cooking entry starts the scroll bar at velocity 40. An assigned scrollBar
            // needs a ScrollBar component even when useScrollBar is off.
            if (!showVelOnce && scrollBar)
            {
                //after the first time users see the dish, then we'll start scrolling.
                scrollBar.GetComponent<ScrollBar>().targetVelocity = 40;
                showVelOnce = true;
            }
        }

        /// <summary>
        /// Failing only starts a timer; Update returns to Cooking after failingStateTime.
        /// </summary>
        void OnFailing()
        {
            thoughtBubble.gameObject.SetActive(true);
            ingredientsContainer.gameObject.SetActive(true);
            stateChangeTimer = failingStateTime;
        }

        /// <summary>
        /// Moves the bubble to showOffSpot, hides the ingredient row and advances to the next dish
        /// before the victory sequence plays.
        /// </summary>
        void OnVictory()
        {
            //move thought bubble to show off spot
            thoughtBubble.position = showOffSpot.position;
            ingredientsScore = 0;
            ingredientsContainer.gameObject.SetActive(false);
            currentDish++;

            stateChangeTimer = victoryStateTime;
            //play victory anim
            PlayVictory();

            AnalyticsEvents.GameWin("Cooking");
        }

        void OnFinalVictory()
        {
            thoughtBubble.gameObject.SetActive(false);
            PlayFinalVictory();
        }

        void PlayVictory()
        {
            if (victorySequence)
            {
                victorySequence.Play();
            }
        }

        void PlayFinalVictory()
        {
            if (finalVictorySequence)
            {
                finalVictorySequence.Play();
            }
        }

        /// <summary>
        /// Records the object for re-enabling, then accepts it only if its GameObject name equals
        /// the required sprite name; Initialize names drag objects after their sprites. A match
        /// enters Matching, which raises the score.
        /// </summary>
        public bool ItemTriedToSnap(GameObject obj)
        {
            bool t = false;

            itemsToReenable.Add(obj);
            Debug.Log(obj.name + "    " + currentIngredientName);
            if (obj.name == currentIngredientName)
            {
                t = true;
            }
            if (t)
            {
                ChangeState(CookingGameState.Matching);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True in Cooking and Matching until the dish is finished, so a second correct drop can
        /// land while the match sequence plays. IntroToDish, Failing and the victory states refuse
        /// drops.
        /// </summary>
        public bool CanCook()
        {
            if (state == CookingGameState.Cooking || state == CookingGameState.Matching)
            {
                if (!finishedCurrentDish)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The parameter shadows the field, hence this.state. The timer goes to infinity first so
        /// that untimed states never expire; Matching, Failing and Victory then set their own
        /// durations. StateChangedEvent is raised only after the handler has run.
        /// </summary>
        void ChangeState(CookingGameState state)
        {
            this.state = state;
            stateChangeTimer = Mathf.Infinity;

            if (state == CookingGameState.IntroToDish)
            {
                OnIntroToDish();
            }
            if (state == CookingGameState.Victory)
            {
                stateChangeTimer = victoryStateTime;
                OnVictory();
            }
            else if (state == CookingGameState.Matching)
            {
                OnMatching();
            }
            
            else if (state == CookingGameState.FinalVictory)
            {
                OnFinalVictory();
            }
            else if (state == CookingGameState.Cooking)
            {
                OnCooking();
            }
            else if (state == CookingGameState.Failing)
            {
                OnFailing();
            }

            Events.instance.Raise(new StateChangedEvent());
        }

        public bool Init;

        bool showVelOnce;

        /// <summary>
        /// Edit-time builder. It finds or creates the dragItems, targetSpot, showOffSpot and
        /// thoughtBubble children by name, rebuilds dishes from spriteSetsToInit and makes a drag
        /// object per sprite. Children already present are reused rather than duplicated.
        /// </summary>
        void Initialize()
        {
            /////////////////////////////////////////////////////////////
            ///                      Ingredients / items with potentially multiple uses
            /////////////////////////////////////////////////////////////
            int ticker = 0; //index of the item in its list
            ScrollBar sb = null;
            Transform dragItems = transform.FindChild("dragItems");
            if (dragItems == null)
            {
                dragItems = new GameObject("dragItems").transform;
                dragItems.parent = transform;
                dragItems.localPosition = Vector3.zero;
                dragItems.localScale = Vector3.one;

                // A newly created dragItems gets a 24 by 3 collider and a ScrollBar wired to a
                // ScrollBarArea. An existing one only has a ScrollBar ensured.
                if (useScrollBar)
                {
                    BoxCollider2D collider = dragItems.gameObject.AddComponent<BoxCollider2D>();
                    collider.size = new Vector2(24, 3);

                    ScrollBarArea sba = dragItems.gameObject.AddComponent<ScrollBarArea>();
                    dragItems.gameObject.AddComponent<Selectable>();
                    sb = dragItems.gameObject.AddComponent<ScrollBar>();
                    sba.scrollBar = sb;
                }
            }
            else if (useScrollBar)
            {
                sb = dragItems.gameObject.EnsureComponentB<ScrollBar>();
            }

            targetSpot = transform.FindChild("targetSpot");
            if (targetSpot == null)
            {
                targetSpot = new GameObject("targetSpot").transform;
                targetSpot.parent = transform;
                targetSpot.localPosition = Vector3.zero;
                targetSpot.localScale = Vector3.one;
            }

            showOffSpot = transform.FindChild("showOffSpot");
            if (showOffSpot == null)
            {
                showOffSpot = new GameObject("showOffSpot").transform;
                showOffSpot.parent = transform;
                showOffSpot.localPosition = Vector3.zero;
                showOffSpot.localScale = Vector3.one;
            }

            thoughtBubble = transform.FindChild("thoughtBubble");
            if (thoughtBubble == null)
            {
                thoughtBubble = new GameObject("thoughtBubble").transform;
                thoughtBubble.parent = transform;
                thoughtBubble.localPosition = Vector3.zero;
                thoughtBubble.localScale = Vector3.one;

                SpriteRenderer renderer = thoughtBubble.gameObject.AddComponent<SpriteRenderer>();
                renderer.sprite = thoughtBubbleToInit;
            }

            dishes.Clear();
            // ticker keeps counting across all sprite sets, so new drag objects get x slots 4
            // units apart. A sprite used in several dishes maps to one drag object, because
            // InitGetDragObject returns the child already named after it.
            foreach (SpriteSet ss in spriteSetsToInit)
            {
                Dish d = new Dish();
                d.sprite = ss.dishSprite;
                dishes.Add(d);

                foreach (Sprite disheItem in ss.ingredientSprites)
                {
                    Transform obj = InitGetDragObject(disheItem, dragItems, sb, ticker);

                    obj.GetComponent<SnapToSpot>().spot = targetSpot;
                    // automaticallySnap is turned off for dish ingredients only; objects made from
                    // otherSpritesToInit keep SnapToSpot's own setting.
                    obj.GetComponent<SnapToSpot>().automaticallySnap = false;
                    obj.GetComponent<SnapToSpot>().maxDistance = maxDistanceToInit;

                    Ingredient i = new Ingredient();
                    i.name = disheItem.name;
                    i.sprite = disheItem;
                    d.ingredients.Add(i);

                    ticker++;
                }
            }

            // Extra sprites get drag objects but no Ingredient entry in any dish.
            foreach (Sprite disheItem in otherSpritesToInit)
            {
                Transform obj = InitGetDragObject(disheItem, dragItems, sb, ticker);

                obj.GetComponent<SnapToSpot>().spot = targetSpot;
                obj.GetComponent<SnapToSpot>().maxDistance = maxDistanceToInit;
            }

            // The dish previewer is created only when missing and then shows dishes[0], which
            // needs at least one sprite set.
            Transform dishPreviwer = thoughtBubble.FindChild("dishPreviewer");
            if (dishPreviwer == null)
            {
                dishPreviwer = new GameObject("dishPreviewer").transform;
                dishPreviwer.parent = thoughtBubble;
                dishPreviwer.localPosition = new Vector3(0, 0, -1);
                dishPreviwer.localScale = Vector3.one;

                dishPreviewerRenderer = dishPreviwer.gameObject.AddComponent<SpriteRenderer>();
                dishPreviewerRenderer.sprite = dishes[0].sprite;
            }
        }

        /// <summary>
        /// Returns the child of parentTransform named after the sprite (the last one if there are
        /// several), unchanged, or creates one. A new object sits at x = 4 * counter, z = -1, so
        /// counter 3 gives x 12. It gets Selectable, Jiggle, SnapToSpot, OnSnapBehaviour, a
        /// SpriteRenderer, a collider, and either a ScrollItem registered on scrollBar or
        /// DragWithMouse.
        /// </summary>
        Transform InitGetDragObject(Sprite initSprite, Transform parentTransform, ScrollBar scrollBar, int counter)
        {
            Transform foundObject = null;

            foreach (Transform child in parentTransform)
            {
                if (child.name == initSprite.name)
                {
                    foundObject = child;
                }
            }

            if (foundObject == null)
            {
                foundObject = new GameObject(initSprite.name).transform;
                foundObject.parent = parentTransform;
                foundObject.localScale = Vector3.one;
                foundObject.localPosition = new Vector3(4 * counter, 0, -1);

                foundObject.gameObject.AddComponent<Selectable>();
                foundObject.gameObject.AddComponent<Jiggle>();
                foundObject.gameObject.AddComponent<SnapToSpot>();
                OnSnapBehaviour obs = foundObject.gameObject.AddComponent<OnSnapBehaviour>();
                if (disableOnWrongSnapInit)
                {
                    obs.disableOnWrongSnap = true;
                }

                SpriteRenderer spriteRend = foundObject.gameObject.AddComponent<SpriteRenderer>();
                spriteRend.sprite = initSprite;

                // Added after the SpriteRenderer, so the BoxCollider2D sizes itself to the sprite.
                foundObject.gameObject.AddComponent<BoxCollider2D>();
                // scrollBar is non-null here whenever useScrollBar is set, since Initialize
                // assigns it in both scroll-bar branches.
                if (useScrollBar)
                {
                    ScrollItem i = foundObject.gameObject.AddComponent<ScrollItem>();
                    scrollBar.scrollItems.Add(i);
                }
                else
                {
                    foundObject.gameObject.AddComponent<DragWithMouse>();
                }
            }
            return foundObject;
        }
    }
}
