/*
 * Forwards pointer down and pointer enter on a lock button to LatticePuzzleFirst, passing this
 * button's GameObject. Pointer up does nothing here; the puzzle's Update handles the release.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventListener : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler
{
    public LatticePuzzleFirst puzzleFirst;
    
    [System.ObsoleteAttribute]
    public void OnPointerEnter(PointerEventData eventData)
    {
        puzzleFirst.whenMouseEnter(gameObject);
    }

    [System.ObsoleteAttribute]
    public void OnPointerDown(PointerEventData eventData)
    {
        puzzleFirst.whenMouseDown(gameObject);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }
}
