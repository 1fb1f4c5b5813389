/// <summary>
/// Plain data: an int index and three enum codes; no logic.
/// </summary>
public class CityInfo
{
	public int index;
	public CITY_TYPE cityType;
	public AREA_TYPE areaType;
	public SKY_TYPE skyType;
}
