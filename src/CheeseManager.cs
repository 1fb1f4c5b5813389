/*
 * Decides once per game whether a cheese appears, shows it when play time reaches its slot, and
 * turns clicks on it into gold.
 */
using UnityEngine;

public class CheeseManager : MonoBehaviour
{
    public Cheese _cheese;

    private int _genIndex;
    private bool _isCheese;

    private RaycastHit _hit;

    public void Init()
    {
        // The roll is 0–99, and a roll at or above cheeseProb means no cheese, so cheeseProb works
        // as a percent chance. Otherwise the cheese is due in slot 3.
        if (Random.Range(0, 100) >= GameInfo.I._baseValueInfo.cheeseProb.Get()) _genIndex = 0;
        else _genIndex = 3;
    }

    public void CheckCheeseTime(float time)
    {
        if (_genIndex == 0) return;
        // Truncated tens of seconds, so slot 3 covers 30 to under 40 seconds of play. _genIndex is
        // zeroed after showing, so the cheese is shown only once.
        int index = (int)(time / 10);

        if (_genIndex == index) 
        {
            _isCheese = true;
            _cheese.Show();
            _genIndex = 0;
        }
    }

    private void Update()
    {
        if (!_isCheese) return;
        if (GameSetting.I.isGameOver) return;

        // A click that hits the "Cheese" collider plays the hit animation and spawns gold at the
        // hit point.
        if (Input.GetMouseButtonDown(0) && GameSetting.I.CheckCollision(ref _hit, "Cheese"))
        {
            _cheese.PlayHitAni();
            GoldManager.I.GenerateCheeseGold(_hit.point);
        }
    }
}
