using System.Collections.Generic;
using Xunit;

// MiniJSON through MomoJson, in the game's encrypted text.
public class PluginTests
{
	public class Sample
	{
		public int level;
		public float rate;
		public string name;
		public bool owned;
		public List<int> counts;
		public List<ProductPrice> prices;
	}

	[Fact]
	public void MomoJsonRoundTripsThroughEncryptedText()
	{
		Sample sample = new Sample { level = 7, rate = 1.5f, name = "may", owned = true, counts = new List<int> { 3, 0, 12 },
			prices = new List<ProductPrice> { new ProductPrice { productId = "ruby_1", price = "$0.99" } } };

		// Decrypt hands back its whole buffer, '\0's after the JSON included.
		string json = MomoJson.Stringify(sample), secret = O2Util.Encrypt("GAMEDATA", json);
		string text = O2Util.Decrypt("GAMEDATA", secret);
		Sample back = MomoJson.ParseJSONObject<Sample>(MiniJSON.Json.Deserialize(text));

		Assert.NotEqual(json, secret);
		Assert.EndsWith("\0", text);
		Assert.Equal(MomoJson.Stringify(sample), MomoJson.Stringify(back));
	}
}
