/*
 * Calls the game's rules directly instead of scripting input: the score coroutine stepped by hand,
 * the per-level meter table and the padding of the game-over labels. GameManager keeps score,
 * multiplier and chain in static fields, so the first test sets them to known values and routes
 * Engine.Output into a list before use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The rules that the run rests on, called directly: the score pool, the thresholds, the padding.</summary>
	public class RulesTests
	{
		[Fact]
		public void TheScorePoolPaysChainTimesBonusAndTheChainEndsWithPowerDown()
		{
			var lines = new List<string>();
			Engine.Output = lines.Add;
			// These statics outlive other tests, so they are set to known starting values first.
			GameManager.multiplier = 1; GameManager.score = 0; GameManager.scoreChain = 1; GameManager.scoreChainTime = -1;
			var game = new GameObject("GameManager").AddComponent<GameManager>();
			// CountScore returns an enumerator that the test advances with MoveNext in place of a
			// running frame loop.
			var payout = game.CountScore();
			game.AddScore();
			payout.MoveNext();
			// One pickup then one step raises the score from 0 to 102; a second pickup makes the
			// chain 2, and the next step adds 108.
			Assert.Equal(102, GameManager.score);
			game.AddScore();
			Assert.Equal(2, GameManager.scoreChain);
			payout.MoveNext();
			Assert.Equal(210, GameManager.score);
			// Forty more steps pay out the rest, reaching 378, and end the chain with the single
			// PowerDown sound.
			for (int tick = 0; tick < 40; tick++) payout.MoveNext();
			Assert.Equal(378, GameManager.score);
			Assert.Equal(1, GameManager.scoreChain);
			Assert.Equal(new[] { "Sound: PowerDown" }, lines);
		}

		[Fact]
		public void EachLevelNeedsMoreMeterAndNineFallsBack()
		{
			// The index is the level; the requirement rises from 4 to 7 by level eight and drops
			// to 3 at level nine.
			Assert.Equal(new[] { 4f, 5f, 5.2f, 5.4f, 5.6f, 5.8f, 6f, 6.5f, 7f, 3f },
				Enumerable.Range(0, 10).Select(MultiplierMeter.NextRequiredMeter));
		}

		[Theory]
		[InlineData(7, "0007")]
		[InlineData(42, "0042")]
		[InlineData(999, "0999")]
		[InlineData(12345, "12345")]
		public void GameOverScoresArePaddedToFourDigits(int value, string shown)
		{
			var holder = new GameObject("GameOver");
			holder.SetActive(false);
			var labels = new[] { holder.AddComponent<UILabel>(), holder.AddComponent<UILabel>() };
			holder.AddComponent<GameOverManager>().SetScoreLabels(labels[0], labels[1], value);
			Assert.Equal(shown, labels[0].text);
			// The background label repeats zeros to the same length, such as "00000" under 12345.
			Assert.Equal(new string('0', shown.Length), labels[1].text);
		}
	}
}
