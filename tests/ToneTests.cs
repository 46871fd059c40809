using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ToneTests
{
	[Fact]
	public void T2_a_chakra_button_plays_its_binaural_pair()
	{
		Game.Load(0);
		Game.Click("chakraButtons0");
		Game.Frames(2);
		Assert.Equal(194.18, Game.Get<Z_ToneGenerator>("leftear").frequency, 2);
		Assert.Equal(200.25, Game.Get<Z_ToneGenerator>("rightear").frequency, 2);
		Game.Frames(4);
		var left = Game.Output("leftear", 0);
		Assert.Equal(194.18, Game.Frequency(left), 0);
		Assert.Equal(0.3, left.Max(), 2);
		Assert.All(Game.Output("leftear", 1), s => Assert.Equal(0, s));
	}
}
