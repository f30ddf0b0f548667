/*
 * Gives a horizontal row of grid pages drag-to-scroll paging. While the left button is held, the
 * RectTransform follows the mouse horizontally within clamped bounds. On release, a target page is
 * picked from the drag distance. When no drag is active, the row eases toward that page's
 * position, and moveToIndex switches on the matching PageToggle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ScrollPageIcons : MonoBehaviour {

  float originalposX;
  RectTransform rect;
  int currentIndex;
  int divisions = 4;
  bool mouseDown;
  Vector3 originalMousePosition;
  Vector3 lastMousePosition;
  Vector3 indexPosition;
  float divisionWidth;
  float spacing;
  float totalWidth;
  public List<PageToggle> toggles = new List<PageToggle>();
  
  void Awake() {
    rect = GetComponent<RectTransform>();
    originalposX = rect.anchoredPosition.x;
    indexPosition = rect.anchoredPosition;
    spacing = GetComponent<HorizontalLayoutGroup>().spacing;
    // Each child counts as one page, so the default of 4 is always replaced here.
    divisions = rect.childCount;
    
    float childWidth = 0;
    GridLayoutGroup componentInChildren = transform.GetComponentInChildren<GridLayoutGroup>();
    // Every page is taken to be as wide as the first grid found: columns times cell width plus the
    // gaps between them. For example, a cell width of 100, 3 columns and a gap of 10 give 320;
    // with a layout spacing of 20, divisionWidth is 340.
    childWidth = (componentInChildren.cellSize.x * componentInChildren.constraintCount) + (componentInChildren.spacing.x * (componentInChildren.constraintCount - 1)); //calculate width of grid
    Debug.Log("child " + childWidth);
    divisionWidth = childWidth + spacing;
    totalWidth = divisionWidth * divisions;
  }

  void Update() {
    if(!mouseDown) {
      if(Input.GetMouseButton(0)) {
        mouseDown = true;
        originalMousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        lastMousePosition = originalMousePosition;
      }else {
        // This easing toward indexPosition runs only while no drag is active.
        rect.anchoredPosition = MathHelper.CapLerp2(rect.anchoredPosition, indexPosition, 5f, 25f);
      }
      // On the press frame only the start point is recorded, so dragging takes effect from the
      // next frame.
      return;
    }
    if(mouseDown) {
      if(Input.GetMouseButton(0)) {
        var mousePosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
        var diff = mousePosition - lastMousePosition;

        // The world-space mouse delta is scaled by 16 to give anchored-position units.
        diff *= 16;
        float xPos = rect.anchoredPosition.x + diff.x;
        // The row can move right by at most one spacing past its start and left to roughly the
        // last page.
        xPos = Mathf.Clamp(xPos, (originalposX - totalWidth) + (spacing * 3), originalposX+spacing);
        rect.anchoredPosition = new Vector2(xPos, rect.anchoredPosition.y); ;
        lastMousePosition = mousePosition;
      } else {
        mouseDown = false;
        // A drag longer than 20 world units snaps to the nearest page. A drag of 5 to 20 units
        // steps one page against its direction, so dragging left goes to the next index. Anything
        // shorter keeps the current page.
        var directionChange = lastMousePosition - originalMousePosition;
        //load to closest index
        if(Mathf.Abs(directionChange.x) > 20 ) {
          var ind = FindClosestIndexToPosition(rect.anchoredPosition);
          moveToIndex(ind);
          
        }else if(directionChange.x < -5) {
          if(currentIndex < divisions - 1) {
            moveToIndex(currentIndex + 1);
          }
        }else if(directionChange.x > 5) {
          if(currentIndex > 0) {
            moveToIndex(currentIndex - 1);
          }
        }
      }
    }
  }

  public void moveToIndex(int index) {
    currentIndex = index;
    indexPosition = GetIndexPosition(currentIndex);
    // Only toggles with a matching index are switched on here; the others are left untouched.
    foreach (PageToggle toggle in toggles) {
      if(toggle.index == index) {
        toggle.GetComponent<Toggle>().isOn = true;
      }
    }
  }

  Vector2 GetIndexPosition(int index) {
    // Page i sits i page widths left of the start, so a higher index shifts the content left; y
    // keeps its current value.
    Vector2 node = new Vector2(originalposX-(divisionWidth * index), rect.anchoredPosition.y);
    return node;
  }

  public int FindClosestIndexToPosition(Vector2 position) {
    int ind = 0;
    // A position more than 100000 units from every page returns index 0.
    float closestDis = 100000;
    for(int i = 0; i < divisions; i ++) {
      float distanceH = Vector2.Distance(GetIndexPosition(i), position);
      if(distanceH < closestDis) {
        ind = i;
        closestDis = distanceH;
      }
    }
    return ind;
  }
}
