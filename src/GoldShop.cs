/*
 * Builds the gold shop grid by cloning a template for each gold entry, and reuses tiles made by
 * earlier calls. It records the number of three-wide rows for outside layout, and Release destroys
 * every tile.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GoldShop : MonoBehaviour
{
    public Text _titleText;
    public GameObject _goldBoxPrefab;
    int _height;

    List<GoldBox> _boxList = new List<GoldBox>();

    public void SetInfo()
    {
        TextManager.I.SetText(_titleText, TEXT.GOLD);
        // This is a rounding-up division: 7 entries give (7 - 1) / 3 + 1 = 3 rows. Zero entries
        // still give 1, because -1 / 3 truncates to 0.
        _height = (GameInfo.I._goldInfo.Count - 1) / 3 + 1;

        for (int i = 0; i < GameInfo.I._goldInfo.Count; i++)
        {
            GoldBox box;
            if (_boxList.Count > i)
            {
                box = _boxList[i];
            }
            else
            {
                GameObject boxObj = Instantiate(_goldBoxPrefab);
                // Clones join the template's parent so that GoldBox.Init positions them in the
                // same space.
                boxObj.transform.parent = _goldBoxPrefab.transform.parent;
                boxObj.SetActive(true);
                box = boxObj.GetComponent<GoldBox>();
                _boxList.Add(box);
            }
            box.SetInfo(i);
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
        {
            Destroy(_boxList[i].gameObject);
        }

        _boxList.Clear();
    }
}
