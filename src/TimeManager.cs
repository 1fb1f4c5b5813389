/*
 * Adds each frame's elapsed time to the stored play time and saves it to disk at most once per
 * second.
 */
using UnityEngine;

public class TimeManager : MonoBehaviour {
    private float _curTime = 0;
    private float _saveDelay = 1;

    void Update() {
        SetPlayTime();
        TimeSave();
    }

    void TimeSave() {
        // With _curTime starting at 0, the first save happens once Time.time reaches one second.
        if (Time.time - _curTime < _saveDelay)
            return;

        _curTime = Time.time;

        TimeInfo.Save();
    }

    void SetPlayTime() {
        TimeInfo.I._playTime += Time.deltaTime;
    }
}
