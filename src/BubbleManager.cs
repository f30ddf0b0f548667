/*
 * Singleton that owns the cols×rows bubble grid. Start spawns each bubble from PoolManager with a
 * random sprite and places it 8 units above its cell, so it slides into place. LateUpdate raises
 * PopBubblesEvent every frame. Popped bubbles come back through RebufferBubble, which shifts their
 * column down by one and reuses the bubble at row 0. Bubbles reach the grid, the spacing and the
 * speed through the static instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class BubbleManager : MonoBehaviour
{
    public static BubbleManager instance;

    public EventHandlerFunction PopBubblesEvent;
    public EventHandlerFunction FinishedCheckEvent;
    
    public List<Sprite> typeSprites = new List<Sprite>();
    public List<Transform> bubblePrefab = new List<Transform>();
    public Bubble[,] bubbles;
    public Bubble[,] bufferBubbles;
    private int[] bubbleBuffers;
    public float bubbleSpacing = 8;
    public float bubbleMoveSpeed = 4;
    public int cols = 8;
    public int rows = 8;
    private bool bufferDirty;
    public Transform mTransform;

    public List<Bubble> PossibleMoves = new List<Bubble>();

    void Awake()
    {
        // Bubble reads this static, so the manager's Awake must run before any bubble Update.
        instance = this;
        mTransform = transform;
    }

    public void InvokePopBubblesEvent()
    {
        if (this.PopBubblesEvent != null)
            this.PopBubblesEvent();
    }

    public void InvokeFinishedCheckEvent()
    {
        if (this.FinishedCheckEvent != null)
            this.FinishedCheckEvent();
    }

    void Start()
    {
        bubbles = new Bubble[cols, rows];
        bubbleBuffers = new int[cols];
        
        PoolManager.imParent = mTransform;
        PoolManager.AddList(bubblePrefab, 64);
        
        for (int i = 0; i < cols; i++)
        {
            for (int j = 0; j < rows; j++)
            {
                bubbles[i, j] = PoolManager.Spawn(bubblePrefab[0]).GetComponent<Bubble>();
                bubbles[i, j].Sprite = GetRandomSprite();
                bubbles[i, j].SetSpace(i, j);
                bubbles[i, j].mTransform.position = SpacePosition(i, j) + new Vector3(0, 8f);
            }
        }
    }

    public void RebufferBubble(Bubble bubble)
    {
        int i;
        // Walks upward from the popped cell and moves each bubble one row down. For example,
        // popping row 3 moves rows 2, 1 and 0 to rows 3, 2 and 1; the popped bubble then takes row
        // 0.
        for (i = bubble.spaceY-1; i > -1; i--)
        {
            RepositionBubble(bubbles[bubble.spaceX, i], bubble.spaceX, i + 1);
        }
        RepositionBubble(bubble, bubble.spaceX, 0);
        bubble.Sprite = GetRandomSprite();


        bubble.mTransform.localScale = bubble.OriginalScale;
        float calculateY;
        // Reads the bubble now in row 1, which is the one just moved down from row 0; this needs
        // at least two rows.
        Vector3 position = bubbles[bubble.spaceX, bubble.spaceY + 1].mTransform.position;

        // Starts the reused bubble one spacing above whichever is higher: that row-1 bubble, which
        // may still be sliding, or the grid's top. This keeps it from starting below the column it
        // joins.
        calculateY = Mathf.Max(position.y + bubbleSpacing, mTransform.position.y + bubbleSpacing);
        bubble.mTransform.position = new Vector3(bubble.mTransform.position.x, calculateY, mTransform.position.z);
    }

    public Sprite GetRandomSprite()
    {
        // The int Range upper bound is exclusive, so Count lets every sprite in typeSprites be
        // picked; an empty list fails here.
        int e = Random.Range(0, typeSprites.Count);
        return typeSprites[e];
    }

    public Vector3 SpacePosition(float x, float y)
    {
        // Row indexes grow downward because y is negated. Row 0 sits at the manager's position.
        // For example, with spacing 8, cell (2,3) is offset (16, -24, 0).
        return mTransform.position + new Vector3(x * bubbleSpacing, y * bubbleSpacing * -1, 0);
    }

    public void RepositionBubble(Bubble bubble, int newX, int newY)
    {
        bubbles[newX, newY] = bubble;
        bubble.SetSpace(newX, newY);
    }

    private void LateUpdate()
    {
        InvokePopBubblesEvent();
    }

    /// <summary>
    /// Runs Check on resting bubbles from (x,y) back through the start of row y, then across every
    /// full row above it down to row 1. Row 0 is never visited.
    /// </summary>
    public void CheckAllFromPosition(int x, int y)
    {
        for (int j = y; j > 0; j--)
        {
            for (int i = (j == y) ? x : cols - 1; i > -1; i--)
            {
                if (!bubbles[i, j].moving)
                {
                    bubbles[i, j].Check();
                }
            }
        }
    }
}
