/*
 * Reskins the stage background from one city entry: the city's area, sky and city types are
 * lowercased and joined into sprite names. Those names are set on the fence, road, curve, sky and
 * ground tile sprites, and each line object can be switched off by index.
 */
using UnityEngine;

public class BGManager : MonoBehaviour 
{
    public tk2dTiledSprite[] _fenceSideSprite;
    public tk2dTiledSprite[] _fenceFrontSprite;
    public tk2dTiledSprite _fenceBackSprite;
    public tk2dTiledSprite _tileSprite;
    public tk2dSlicedSprite _skySprite;
    public tk2dTiledSprite[] _waySprite;
    public tk2dSprite[] _curveSprite;
    public GameObject[] _lineObj;
    
    /// <summary>
    /// cityIndex indexes GameInfo.I._cityInfo directly. Names are built from the enum text, so an
    /// area type A with sky type B gives "a_b_fence_side", "a_b_fence_front" and "a_b_fence_back",
    /// and the sky sprite becomes "sky_b".
    /// </summary>
    public void SetBG(int cityIndex)
    {
        CITY_TYPE cityType = GameInfo.I._cityInfo[cityIndex].cityType;
        AREA_TYPE areaType = GameInfo.I._cityInfo[cityIndex].areaType;
        SKY_TYPE skyType = GameInfo.I._cityInfo[cityIndex].skyType;

        for (int i = 0; i < _fenceSideSprite.Length; i++ ) 
        {
            _fenceSideSprite[i].SetSprite(areaType.ToString().ToLower() + "_" + skyType.ToString().ToLower() + "_fence_side");
        }

        for (int i = 0; i < _fenceFrontSprite.Length; i++)
        {
            _fenceFrontSprite[i].SetSprite(areaType.ToString().ToLower() + "_" + skyType.ToString().ToLower() + "_fence_front");
        }

        for (int i = 0; i < _waySprite.Length; i++ )
        {
            _waySprite[i].SetSprite(cityType.ToString().ToLower() + "_way");
        }

        for (int i = 0; i < _curveSprite.Length; i++)
        {
            _curveSprite[i].SetSprite(cityType.ToString().ToLower() + "_curve");
        }

        _fenceBackSprite.SetSprite(areaType.ToString().ToLower() + "_" + skyType.ToString().ToLower() + "_fence_back");
        _skySprite.SetSprite("sky_" + skyType.ToString().ToLower());
        _tileSprite.SetSprite(cityType.ToString().ToLower() + "_" + skyType.ToString().ToLower() + "_tile");
    }

    public void HideLine(int index)
    {
        // Only deactivates the object; nothing in this class turns a hidden line back on.
        _lineObj[index].SetActive(false);
    }
}
