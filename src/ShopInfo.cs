using UnityEngine;

/// <summary>
/// Per-slot shop offer; refreshTime is kept as a string.
/// </summary>
public class ShopInfo
{
    public EncodeInt heroIndex;
    public EncodeInt buyCount; //0 구매가능상태 1 구매된상태
    public string refreshTime; //리프레시 시간
}
