/*
 * Lazily created singleton of page-flow subjects. The Unit subjects are bare signals, currentPage
 * carries a string, and none of them replays past values.
 */
using UnityEngine;
using UniRx;

public class PageEvents
{
    static PageEvents _inst;

    public Subject<Unit>    pageTurn = new Subject<Unit>();
    public Subject<Unit>    pageStart = new Subject<Unit>();
    public Subject<Unit>    hideUploading = new Subject<Unit>();
    public Subject<Unit>    uploadingShow = new Subject<Unit>();
    public Subject<Unit>    viewingPaidPage = new Subject<Unit>();
    public Subject<string>  currentPage = new Subject<string>();
    public Subject<Unit>    transToTitle = new Subject<Unit>();
    public Subject<Unit>    androidBackBtnHit = new Subject<Unit>();


    public static PageEvents instance { get { if (_inst == null) _inst = new PageEvents(); return _inst; } }
}
