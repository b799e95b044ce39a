using Xunit;

/// <summary>
/// One test a job of shared/JOBS.md, played as a player would.
/// </summary>
public class JobTests : Play {

	[Fact]
	public void status_view_shows_a_new_pet() {
		start();
		string s = screen();
		Assert.Contains("NameText: 你的象儿子", s);
		Assert.Contains("DaysText: 第1天", s);
		Assert.Contains("SizeText: 1500.0000kg", s);
		Assert.Contains("FullnessText: 50%", s);
		Assert.Contains("CleanessText: 90%", s);
	}

}
