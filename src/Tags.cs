/*
 * Holds string constants used as tag or object names. These include audio channels, narration per
 * language, and holders for drag, snap, animation and page objects. Because the fields are const,
 * their values are compiled into the code that uses them.
 */
using UnityEngine;

public class Tags
{
    public const string ambiance = "Ambiance";
	public const string music = "Music";
	public const string sfx = "SFX";
	/// <summary>
	/// English and Russian each have a narration entry and a separate hold entry.
	/// </summary>
	public const string engNarr = "English";
	public const string engHold = "HoldEng";
	public const string rusNarr = "Russian";
	public const string rusHold = "HoldRus";
    public const string gameRoot = "GameRoot";
    public const string snapTargetHolder = "Snap Target Holder";
    public const string dragItemHolder = "Drag Item Holder";
    public const string enemy = "Enemy";
    public const string player = "Player";
    public const string wall = "Wall";
    public const string obsticle = "Obsticle";
    public const string dragItem = "Game Drag Item";
    /// <summary>
    /// Several values contain spaces and are used exactly as written.
    /// </summary>
    public const string aeAnims = "AfterEffect Animation Holder";
    public const string sequences = "Seq Holder";
    public const string sequencesSFX = "SFX Sequence Holder";
    public const string seqData = "Animation Data";
    public const string narration = "Narration Audio";
	public const string text = "Text Holder";
	public const string pageRoot = "Page Root";
	public const string pageHolder = "Page Holder";
    public const string uploadingObj = "Uploading Object";
    public const string disableInBuildMode = "Disable in Build Mode";
    public const string loadedFromAdditive = "Loaded From Additive";
}
