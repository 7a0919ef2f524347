using Xunit;

public class SmokeTests
{
	[Fact]
	public void HostStartsInTheCloudScene()
	{
		using (var game = new TestGame())
		{
			game.Start();
			Assert.StartsWith("scene CloudSave", game.Do("show"));
		}
	}
}
