/*
 * Pools components of type T cloned from one prefab. Init fills a queue of idle instances; Get
 * hands out a queued one, or clones a new one when the queue is empty, and records it as in use;
 * Store deactivates an item and queues it again. StoreAll returns every in-use item, and Clear
 * destroys every queued and in-use object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Storage<T> where T : Component
{
    public delegate void InitDelegateHandler(T item);

    private GameObject _prefab = null;
    private Queue<T> _storageQueue = null;
    private List<T> _enableList = null;
    private InitDelegateHandler _OnInit = null;

    public Storage()
    {
        _storageQueue = new Queue<T>();
        _enableList = new List<T>();
    }

    /// <summary>
    /// Init must run before any Get, since Generate clones _prefab; a DEFAULT_COUNT of 5 creates
    /// five idle instances up front.
    /// </summary>
    public void Init( GameObject prefab, int DEFAULT_COUNT, InitDelegateHandler OnInit = null)
    {
        _prefab = prefab;
        _OnInit = OnInit;
        for (int i = 0; i < DEFAULT_COUNT; ++i)
        {
            T item = Generate();
            _storageQueue.Enqueue(item);
        }
    }

    T Generate()
    {
        GameObject go = GameObject.Instantiate(_prefab);
        // Clones get the prefab's parent, so pooled objects sit beside the prefab in the
        // hierarchy; the init callback runs once per clone at creation, not on each Get.
        go.transform.parent = _prefab.transform.parent;
        T com = go.GetComponent<T>();
        if (_OnInit != null)
        {
            _OnInit(com);
        }

        return com;
    }


    /// <summary>
    /// 스토리지에 있는 객체 반환
    /// </summary>
    /// <returns></returns>
    public T Get()
    {
        T item;
        if (_storageQueue.Count > 0) {
            item = _storageQueue.Dequeue();
        } else {
            item = Generate();
        }

        _enableList.Add(item);
        item.gameObject.SetActive( true );
        return item;
    }

    /// <summary>
    /// 스토리지에 객체 저장
    /// </summary>
    /// <param name="item"></param>
    public void Store(T item)
    {
        // An item missing from the in-use list is still deactivated and queued; Remove simply
        // finds nothing.
        if( item == null )
            return;
        
        item.gameObject.SetActive( false );
        _enableList.Remove(item);
        _storageQueue.Enqueue( item );
    }

    public void StoreAll()
    {
        // Items are copied out first so the in-use list is not changed while it is being walked.
        List<T> removeList = new List<T>();

        for( int i=0; i<_enableList.Count; ++i)
        {
            removeList.Add( _enableList[i] );
        }

        for (int i = 0; i < removeList.Count; ++i)
        {
            removeList[i].gameObject.SetActive(false);
            _enableList.Remove(removeList[i]);
            _storageQueue.Enqueue(removeList[i]);
        }

        removeList.Clear();
    }

    //사용중인 컴포넌트 수
    public int GetEnableCount()
    {
        return _enableList.Count;
    }

    //사용중인 컴포넌트 리턴
    public T GetEnableItem( int index )
    {
        // The index follows the in-use list, which keeps the order items were handed out minus any
        // stored since.
        return _enableList[ index ];
    }

    /// <summary>
    /// 생성된 객체를 모두 제거한다
    /// </summary>
    public void Clear()
    {
        // The count is read once before the loop because each Dequeue shrinks the queue.
        int count = _storageQueue.Count;
        for (int i = 0; i < count; ++i) {
            GameObject.Destroy(_storageQueue.Dequeue().gameObject);
        }

        count = _enableList.Count;
        for (int i = 0; i < count; ++i) {
            GameObject.Destroy(_enableList[ i ].gameObject);
        }

        _storageQueue.Clear();
        _enableList.Clear();
    }
}
