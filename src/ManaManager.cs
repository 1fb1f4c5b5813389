/*
 * Holds the mana pool, refills it once per game-time second up to a maximum, and draws it as a
 * number and a gauge bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManaManager : MonoBehaviour
{
    private const float _chargeDelay = 1.0f;

    public tk2dSlicedSprite _manaGageSprite;
    public Text _manaText;


    private float _chargeTime;
    private int _maxMana;

    private float _mana;
    private float _chargeMana;
    
    public void Init()
    {
        int originMana = GameInfo.I._baseValueInfo.maxMana.Get();
        // Max mana is raised by a weapon percentage and truncated, so a base of 100 with 15
        // percent gives 115.
        int maxMana = (int)(originMana + originMana * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.MAX_MANA) / 100.0f);
        _mana = _maxMana = maxMana;

        if(GameSetting.I.infiniteInfo != null)
        {
            // A saved infinite-mode value replaces the full starting mana.
            _mana = GameSetting.I.infiniteInfo.mana;
        }

        _chargeMana = GameInfo.I._baseValueInfo.manaCharge.Get();

        // 버프
        if(GameSetting.I.isBuff == true)
        {
            // The buff and infinite bonuses compound, so a charge of 10 with 20 and then 50
            // percent becomes 12 and then 18.
            _chargeMana += _chargeMana * GameInfo.I.GetBuffValue(2) / 100.0f;
        }

        if (GameSetting.I.infiniteLevel.Get() >= 0)
        {
            _chargeMana += _chargeMana * GameInfo.I.GetWeaponAbility(ABILITY_TARGET_TYPE.INFINITE_MANA_CHARGE) / 100.0f;   
        }
        
        SetManaUI();
    }

    void SetManaUI()
    {
        TextManager.I.SetText(_manaText, ((int)_mana).ToString());

        float per = _mana / _maxMana;
        float width = 602 * per;
        // The bar is 602 wide when full, so half mana gives 301, and it is never narrower than 6.
        width = width < 6 ? 6 : width;

        _manaGageSprite.dimensions = new Vector2(width, 24);
    }

    void Update()
    {
        ChargeMana();
    }


    void ChargeMana()
    {
        if (_mana >= _maxMana)
            return;

        // At most one charge is added per frame, and the result is clamped to the maximum.
        if(GameTimeMgr.I.time - _chargeTime >= _chargeDelay)
        {
            _chargeTime = GameTimeMgr.I.time;
            
            _mana += _chargeMana;

            if(_mana >= _maxMana)
            {
                _mana = _maxMana;
            }

            SetManaUI();
        }
        
    }


    public int GetMana()
    {
        // Truncated, so 12.9 mana reads as 12.
        return (int)_mana;
    }

    public void UseMana(int useValue)
    {
        _mana -= useValue;

        SetManaUI();
    }


}
