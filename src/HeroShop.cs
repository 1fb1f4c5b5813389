/*
 * Sets the shop title and initializes each ShopHeroBox with its array position as its slot index,
 * passing no close callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeroShop : MonoBehaviour 
{
	public Text _titleText;
	public ShopHeroBox[] _shopHeroBox;

	public void SetInfo()
	{
		TextManager.I.SetText(_titleText, 402);
		for(int i=0; i<_shopHeroBox.Length; i++) 
		{
			_shopHeroBox[i].SetInfo(i, null);
		}
	}
}
