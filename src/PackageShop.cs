/*
 * Builds one PackageBox per package entry. Boxes from earlier calls are reused, and new ones are
 * cloned from the prefab under the prefab's parent. _height gives the row count at three per row,
 * and Release destroys every box.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PackageShop : MonoBehaviour
{
    public Text _titleText;

    public GameObject _packageBoxPrefab;

    int _height;
    List<PackageBox> _boxList = new List<PackageBox>();

    public void SetInfo()
    {
        TextManager.I.SetText(_titleText, 430);

        // Rounds up count / 3. For example, 4 packages give 3 / 3 + 1 = 2 rows, and 0 packages
        // give 1, because -1 / 3 truncates to 0.
        _height = (GameInfo.I._packageInfo.Count - 1) / 3 + 1;

        for(int i=0;i<GameInfo.I._packageInfo.Count;i++)
        {
            PackageBox box;

            // Boxes created by an earlier SetInfo are reused instead of cloned again.
            if(_boxList.Count > i)
            {
                box = _boxList[i];
            }
            else
            {
                GameObject boxObj = Object.Instantiate(_packageBoxPrefab);
                boxObj.transform.parent = _packageBoxPrefab.transform.parent;
                boxObj.SetActive(true);

                box = boxObj.GetComponent<PackageBox>();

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
        for(int i=0;i<_boxList.Count;i++)
        {
            Object.Destroy(_boxList[i].gameObject);
        }
        // The list is cleared so the next SetInfo clones fresh boxes.
        _boxList.Clear();
    }
}
