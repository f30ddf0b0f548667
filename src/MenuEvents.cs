/*
 * Lazily created singleton of UniRx subjects for showing, hiding and tracking menus. Plain
 * Subjects keep no value, so subscribers see only later emissions.
 */
using System;
using UnityEngine;
using UniRx;
using uFrame.MVVM.Services;

public class MenuEvents
{
    static MenuEvents _inst;
    public Subject<string>      showMenu = new Subject<string>();
    /// <summary>
    /// Carries two strings and a callback that takes a string.
    /// </summary>
    public Subject<Tuple<string, string, System.Action<string>>> showMenuWithMessage = new Subject<Tuple<string, string, System.Action<string>>>();
    public Subject<Unit>        hideMenu = new Subject<Unit>();
    public Subject<string>      viewingMenuPage = new Subject<string>();
    public Subject<bool>        menuOpenState = new Subject<bool>();


    public static MenuEvents instance { get { if (_inst == null) _inst = new MenuEvents(); return _inst; } }
}

/// <summary>
/// GameEvent that carries an index.
/// </summary>
public class MenuToggleSelectEvent : GameEvent
{
    public int index;
}
