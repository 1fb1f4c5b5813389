/*
 * Touch overlay: way2 holds highlight objects, and at most one of them is shown, tracked by
 * _curTargetIndex. way1 entries are turned off one at a time by index.
 */
using UnityEngine;

public class TouchLayer : MonoBehaviour
{
    public GameObject[] way1;
    public GameObject[] way2;
    /// <summary>
    /// -1 means no way2 highlight is shown.
    /// </summary>
    private int _curTargetIndex = -1;

    public void View()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        HideTarget();
        gameObject.SetActive(false);
    }

    public void ViewTarget(int index)
    {
        // Asking for the highlight already shown does nothing. Otherwise the previous highlight is
        // hidden before the new one is shown.
        if (_curTargetIndex == index) return;

        if (_curTargetIndex >= 0)
        {
            way2[_curTargetIndex].SetActive(false);
        }

        way2[index].SetActive(true);
        _curTargetIndex = index;
    }

    public void HideTarget()
    {
        if (_curTargetIndex >= 0)
        {
            way2[_curTargetIndex].SetActive(false);
        }

        _curTargetIndex = -1;
    }

    public void SetHideLayer(int index)
    {
        way1[index].SetActive(false);
    }
}
