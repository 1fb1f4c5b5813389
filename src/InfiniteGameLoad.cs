/*
 * Activates the infinite-mode loading panel and fills its title and message with text entries 60
 * and 63.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfiniteGameLoad : MonoBehaviour
{
    public Text _titleText;
    public TextMesh _msgText;

    public void SetInfo()
    {
        gameObject.SetActive(true);
        TextManager.I.SetText(_titleText, 60);
        TextManager.I.SetText(_msgText, 63);
    }
}
