/*
 * Builds the ticket section of the shop with one box per ticket product, and reports its row count
 * so the scene can stack the sections.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TicketShop : MonoBehaviour
{
	public Text _titleText;
    public GameObject _ticketBoxPrefab;
    List<TicketBox> _boxList = new List<TicketBox>();
    int _height;

    public void SetInfo()
    {
        TextManager.I.SetText(_titleText, 219);

        // Rows of three, rounded up: e.g. 7 products give (7-1)/3+1 = 3 rows. With 0 products it
        // is -1/3+1 = 1, because integer division truncates toward zero.
        _height = (GameInfo.I._ticketInfo.Count - 1) / 3 + 1;

        for (int i = 0; i < GameInfo.I._ticketInfo.Count; i++)
        {
            TicketBox box;
            // Existing boxes are reused and missing ones are cloned from the prefab under the same
            // parent, so repeated SetInfo calls add no duplicates.
            if (_boxList.Count > i)
                box = _boxList[i];
            else
            {
                GameObject boxObj = GameObject.Instantiate(_ticketBoxPrefab);
                boxObj.transform.parent = _ticketBoxPrefab.transform.parent;
                boxObj.SetActive(true);

                box = boxObj.GetComponent<TicketBox>();
                _boxList.Add(box);
            }

            box.SetInfo(i, null);
        }
    }

    public void SetPos(Vector3 pos)
    {
        transform.localPosition = pos;
    }

    public int GetHeight()
    {
        return _height;
    }

    public void Release()
    {
        for (int i = 0; i < _boxList.Count; i++)
            GameObject.Destroy(_boxList[i].gameObject);

        // Clearing the list makes the next SetInfo create fresh boxes.
        _boxList.Clear();
    }
}
