// Enums shared by several scripts.

namespace boots
{
    public enum Lang { English, Russian, Chinese }
}

/// <summary>
/// Carried by GenericGameEvent.
/// </summary>
public enum GameEventType { None, OtherA, Disappear }

/// <summary>
/// Published through NarrationEvents.narrationState.
/// </summary>
public enum NarrationState { Playing, Stopped, Finished, Paused }

/// <summary>
/// Tags piece-placed, score and game-finished events so only listeners of the same game react.
/// Scenes set it in the inspector; no script names a member.
/// </summary>
public enum GameType { None }

/// <summary>
/// Which card of a MatchPair a MatchItem is.
/// </summary>
public enum MatchItemType { TypeA, TypeB }
