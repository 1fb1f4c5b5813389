using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class O2UtilTests
{
	[Fact]
	public void DecryptGivesBackWhatEncryptMade()
	{
		string secret = O2Util.Encrypt("CHANGEME", "{\"a\":1}");
		Assert.NotEqual("{\"a\":1}", secret);
		Assert.Equal("{\"a\":1}", O2Util.Decrypt("CHANGEME", secret).TrimEnd('\0'));
	}
}
