using System.Collections.Generic;
using System.Globalization;
using Xunit;

// MiniJSON through MomoJson, in the game's encrypted text.
public class PluginTests
{
	public class Sample
	{
		public int level;
		public float rate;
		public string name;
		public string note;
		public bool owned;
		public List<int> counts;
		public int[] slots;
		public List<ProductPrice> prices;
		public ProductPrice best;
	}

	// Under a comma-decimal culture: a name with quotes, a backslash and a line break, a null string and object,
	// an array; Decrypt gives back the text alone.
	[Fact]
	public void MomoJsonRoundTripsThroughEncryptedText()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
		comma.NumberFormat.NumberDecimalSeparator = ",";
		CultureInfo.CurrentCulture = comma;
		try
		{
			Sample sample = new Sample { level = 7, rate = 1.5f, name = "Jo \"Ace\" C:\\\n2", owned = true, counts = new List<int> { 3, 0, 12 },
				slots = new[] { 4, 5 }, prices = new List<ProductPrice> { new ProductPrice { productId = "ruby_1", price = "$0.99" } } };

			string json = MomoJson.Stringify(sample), secret = O2Util.Encrypt("GAMEDATA", json);
			string text = O2Util.Decrypt("GAMEDATA", secret);
			Sample back = MomoJson.ParseJSONObject<Sample>(MiniJSON.Json.Deserialize(text));

			Assert.NotEqual(json, secret);
			Assert.Equal(json, text);
			Assert.Equal((1.5f, sample.name, null, null), (back.rate, back.name, back.note, back.best));
			Assert.Equal(new[] { 4, 5 }, back.slots);
			Assert.Equal(MomoJson.Stringify(sample), MomoJson.Stringify(back));
			Assert.Equal(new List<int> { 3, 0, 12 }, MomoJson.ParseJSONList<int>(MiniJSON.Json.Deserialize("[3, 0, 12]")));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
