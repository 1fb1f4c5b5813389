/*
 * Shows a loading screen for a fixed three seconds and then loads the game scene. Start registers
 * the screen with PopupManager, records the start time and fills either the normal or the infinite
 * info panel, depending on whether infiniteLevel is -1. Each frame, Update animates trailing dots
 * on the ready text and checks the elapsed time. Once three seconds have passed, it clears the
 * popups and loads "Game" or "InfiniteGame", using the same -1 test.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLoad : MonoBehaviour, PREFAB
{
    private const float _viewTime = 3f;

    public NormalGameLoad _normalGameLoad;
    public InfiniteGameLoad _infiniteGameLoad;
    public Text _readyText;

    private float _startTime;
    private float _dotTime;

    /// <summary>
    /// Every 0.2 seconds the dot count steps 1, 2, 3, 0, and that many dots are appended to text
    /// 803.
    /// </summary>
    private float _dotDelay = 0.2f;
    private int _dotCount;

    void Start()
    {
        System.GC.Collect();
        PopupManager.I.SetPrefab(this);
        _dotTime = _startTime = Time.time;
        TextManager.I.SetText(_readyText, 803);
        if (GameSetting.I.infiniteLevel.Get() == -1)
            _normalGameLoad.SetInfo();
        else
            _infiniteGameLoad.SetInfo();
    }
    void Update()
    {
        SetDot();
        CheckPrefabChange();
    }
    private void SetDot()
    {
        if (Time.time - _dotTime >= _dotDelay)
        {
            _dotTime = Time.time;
            _dotCount++;
            if (_dotCount > 3)
                _dotCount = 0;

            string text = TextInfo.I.GetText(803);
            for (int i = 0; i < _dotCount; i++)
                text += ".";
            TextManager.I.SetText(_readyText, text);
        }
    }
    private void CheckPrefabChange()
    {
        if (_startTime == 0f)
            return;

        if (Time.time - _startTime >= _viewTime)
        {
            // Zeroing _startTime makes the early return above skip later frames, so the scene load
            // is requested only once.
            _startTime = 0f;
            PopupManager.I.Clear();
            if (GameSetting.I.infiniteLevel.Get() == -1)
                SceneManager.LoadScene("Game");
            else
                SceneManager.LoadScene("InfiniteGame");
        }
    }
    public void Escape()
    {

    }
}
