/*
 * Adds extension methods over MiniJSON; the two parse methods cast the result directly, so JSON
 * whose top level is the other kind throws InvalidCastException.
 */
using System.Collections.Generic;
using MiniJSON;
public static class MiniJsonExtensions {
	public static string toJson( this Dictionary<string, object> obj )
	{
		return MiniJSON.Json.Serialize(obj);
	}
	
	
	public static List<object> listFromJson(this string json)
	{
		return (List<object>)MiniJSON.Json.Deserialize(json);
	}
	
	
	public static Dictionary<string,object> dictionaryFromJson(this string json)
	{
		return (Dictionary<string,object>)MiniJSON.Json.Deserialize(json);
	}
}
