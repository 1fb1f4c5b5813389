/*
 * Places one language button on a three-column grid and labels it; index 4 lands at column 1, row
 * 1, position (0, -16).
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
    public tk2dSprite _flagSprite;
    public UnityEngine.UI.Text _nationText;

    public void SetInfo(int index)
    {
        GetComponent<tk2dButton>().messageIndex = index;
        int x = index % 3;
        int y = index / 3;

        transform.localPosition = new Vector3(-195 + 195 * x, 82 - 98 * y, -1f);
        TextManager.I.SetText(_nationText, TEXT.LANGUAGE_KR + index);
    }
}
