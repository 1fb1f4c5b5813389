/*
 * Tracks gold earned in a stage. The generate methods draw pooled gold pieces and raise the real
 * total _gold at once. The displayed counter _textGold only rises as each piece returns through
 * its destroy callback, and each return replays the counter animation. Init sets up the pool, so
 * it must run before any generate call.
 */
using UnityEngine;

public class GoldManager : MonoBehaviour
{
    public GameObject _goldPrefab;
    public Animation _goldAnimation;
    public UnityEngine.UI.Text _goldText;

    private int _textGold;

    private int _gold;

    private Storage<Gold> _goldStorage = new Storage<Gold>();

    private static GoldManager instance = null;

    public static GoldManager I
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<GoldManager>();
                if (instance == null)
                {
                    Debug.LogError("Nothing" + instance);
                    return null;
                }
            }
            return instance;
        }
    }

    public void Init()
    {
        _textGold = _gold = 0;
        SetGoldText();
        _goldStorage.Init(_goldPrefab, 100, OnGoldInit);
    }

    private void OnGoldInit(Gold gold)
    {
        gold.Init(OnGoldDestroy);
    }

    private void OnGoldDestroy(GameObject obj)
    {
        _goldStorage.Store(obj.GetComponent<Gold>());
        _textGold++;
        SetGoldText();
    }

    private void SetGoldText()
    {
        // Stop before Play restarts the animation from the beginning even if it is still running.
        _goldAnimation.Stop();
        _goldAnimation.Play();
        _goldText.text = _textGold.ToString();
    }

    public void GenerateCheeseGold(Vector3 pos)
    {
        // No gold is given during the tutorial or in infinite mode, where infiniteLevel is 0 or
        // more.
        if (GameTutorial.I.Check() || GameSetting.I.infiniteLevel.Get() >= 0) return;

        // The integer Random.Range excludes its upper bound, so this gives 1 to 3 pieces.
        int count = 1 + Random.Range(0, 3);
        SfxAudio.I.Play(19);
        for (int i = 0; i < count; i++)
        {
            Gold gold = _goldStorage.Get();
            _gold++;
            gold.Show(pos);
        }
    }

    public void GenerateChizGold(Vector3 pos)
    {
        if (GameTutorial.I.Check() || GameSetting.I.infiniteLevel.Get() >= 0) return;

        // The roll is 0–99, so chizGoldProb works as a percent chance; a value of 25 pays out on
        // 25 of 100 rolls.
        if (Random.Range(0, 100) < GameInfo.I._baseValueInfo.chizGoldProb.Get())
        {
            SfxAudio.I.Play(19);
            Gold gold = _goldStorage.Get();
            _gold++;
            gold.Show(pos);
        }   
    }

    /// <summary>
    /// Returns the awarded total, which can be ahead of the shown text while pieces have not yet
    /// returned.
    /// </summary>
    public int GetGold() 
    {
        return _gold;
    }

    public void Release() 
    {
        _goldStorage.Clear();
    }
}
