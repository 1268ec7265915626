// The rules that the jobs rest on, related cases grouped.
using System;
using System.Linq;
using Xunit;

namespace Tests
{
	public class RuleTests
	{
		// Plays games in one start of the app and returns what each result printed.
		static string[] Results(Game game, int count, params string[] atResult)
		{
			// The 6-second wait runs once per app start and is left out of every per-game output,
			// so each element of the result holds only its own game.
			game.Start();
			game.Do("wait 6");
			string[] results = Enumerable.Range(0, count)
				.Select(_ => game.Do(new[] { "tap StartBtn", "wait 14", "show" }.Concat(atResult).Concat(new[] { "tap MenuBtn1", "wait 5" }).ToArray())).ToArray();
			game.Stop();
			return results;
		}

		[Fact]
		public void VideoOffer_ComesBackOnlyAfterItsCountOfResults()
		{
			// With setVideoWait at 9, the videoCoin button must be missing on the first two
			// results and present on the third, and the pref must read 0 afterwards.
			var game = Game.Played(("recLastPresent", Game.Now), ("setVideoWait", 9));
			string[] results = Results(game, 3);
			Assert.Equal(new[] { false, false, true }, results.Select(r => r.Contains("  Button [videoCoin]")));
			Assert.Equal(0, game.Pref("setVideoWait"));
		}

		[Fact]
		public void Interstitials_InJapanOnTheFirstResultOfThree_ElsewhereImageImageVideo()
		{
			string[] japan = Results(Game.Played(), 4);
			// Four results give true, false, false, true: an interstitial on the first result and
			// again three results later.
			Assert.Equal(new[] { true, false, false, true }, japan.Select(r => r.Contains("[adg] interstitial shown")));

			var game = Game.Played();
			game.ServerBase = Game.ServerAnswering("{\"country_code\": \"US\"}", "180");
			string[] elsewhere = Results(game, 3);
			// Each result's text after the chartboost marker is cut to its first five characters,
			// which is enough to read the kind "Image" or "Video".
			Assert.Equal(new[] { "Image", "Image", "Video" }, elsewhere.Select(r => r.Split("[chartboost] interstitial shown at ")[1].Substring(0, 5)));
		}

		[Fact]
		public void BestScore_EqualledIsNotReported()
		{
			// A best score of 0 means a game lost at once, confirmed by the Enemy sound, only
			// equals it: nothing is reported and the pref stays 0.
			var game = Game.Played(("recBestScr", 0));
			string result = Results(game, 1)[0];
			Assert.Contains("[sound] Enemy", result);
			Assert.DoesNotContain("reported to", result);
			Assert.Equal(0, game.Pref("recBestScr"));
		}

		[Fact]
		public void FreeCoin_AfterTheFirstPaysAnyOfFourAmounts()
		{
			var game = Game.Played();
			game.ServerBase = Game.ServerAnswering("{\"country_code\": \"JP\"}", "0");
			int[] paid = Results(game, 4, "tap CoinBtn0", "wait 1", "tap BigCoin", "wait 3", "show", "tap MenuBtn0", "wait 1")
				.Select(r => Game.Number(r, "GetDig")).ToArray();
			Assert.Equal(100, paid[0]);
			Assert.All(paid, p => Assert.Contains(p, new[] { 25, 50, 75, 100 }));
			// At least one of the three later payments must differ from 100, or the draw among the
			// four amounts would go unproven.
			Assert.Contains(paid.Skip(1), p => p != 100);
		}

		[Fact]
		public void Offline_OrUnreadable_StartFallsBackToTheDefaults()
		{
			var game = Game.Played();
			// A null ServerBase leaves the start with no server to ask.
			game.ServerBase = null;
			string output = game.Run("wait 6", "show", "tap MenuBtn3");
			Assert.Contains("AdChecker Failed", output);
			Assert.Contains("AdMob: False  UnityAdsRatio: 50%  ChartboostRatio: 50%  VideoWait: 10", output);
			Assert.Contains("[url] https://everyplay.com/emoticon-tag-/videos", output);
			// The expected layout depends on the host time zone: at UTC+9 a banner shows and the
			// Button sits at y -3.88, elsewhere at -4.68.
			bool japan = System.TimeZoneInfo.Local.BaseUtcOffset.TotalHours == 9;
			Assert.Equal(japan ? -3.88f : -4.68f, Game.Seen(output, "Button")?.y);
			Assert.Equal(japan, output.Contains("[adg] banner shown"));

			game = Game.Played();
			game.ServerBase = Game.ServerAnswering("not json", "soon");
			string unreadable = game.Run("wait 6", "show");
			Assert.DoesNotContain("[exception]", unreadable);
			Assert.Contains("LanguageSetting: ", unreadable);
			Assert.Contains("UnityAdsRatio: 50%  ChartboostRatio: 50%  VideoWait: 10", unreadable);
			Assert.Equal(japan, unreadable.Contains("[adg] banner shown"));
		}

		[Fact]
		public void Items_CoinAddsOne_SpeedItemIsOneAndAHalf_MiniItemEnds()
		{
			// A seeded game: the character waits beyond the enemies' reach until the three items lie on the
			// stage, fetches each, and runs off again.
			var game = Game.Played();
			// Seeding makes the item draws repeat from run to run.
			game.Seed = "1";
			game.Start();
			game.Do("wait 6", "tap StartBtn", "wait 2", "press 0 -1", "move 16 0");
			string[] items = { "CoinObj(Clone)", "MiniObj(Clone)", "SpeedObj(Clone)" };
			string screen = "", fetched = "";
			// The screen starts empty so Seen finds nothing, and the loop polls once a second for
			// up to 120 seconds until all three items are on stage.
			for (int i = 0; i < 120 && items.Any(n => Game.Seen(screen, n) == null); i++) screen = game.Do("wait 1", "show");
			foreach (string name in items)
			{
				var item = Game.Seen(screen, name);
				// Invariant formatting keeps a '.' decimal point whatever the host culture.
				fetched += game.Do(FormattableString.Invariant($"move {item.Value.x} {item.Value.y}"));
				// Polls up to 6 seconds until the item is gone or its seen entry changes.
				for (int i = 0; i < 60 && Game.Seen(screen, name) == item; i++) fetched += screen = game.Do("wait 0.1", "show");
			}
			var chara = Game.Seen(screen, "Chara").Value;
			var from = Game.Seen(game.Do(FormattableString.Invariant($"move {chara.x + 30} {chara.y}"), "wait 0.2", "show"), "Chara").Value;
			// 26 frames from one `show` to the next: its own, the sync's, and 24 of waiting.
			var to = Game.Seen(game.Do("wait 0.4", "show"), "Chara").Value;
			string later = game.Do("wait 6", "show");
			game.Stop();

			// Splitting on the GetCoin sound gives one more piece than there are sounds, so each
			// coin fetched must add exactly one to CoinDig.
			Assert.Equal(fetched.Split("[sound] GetCoin").Length - 1, Game.Number(later, "CoinDig"));
			Assert.True(Game.Number(later, "CoinDig") > 0);
			// The distance over 26 frames, divided by their time, must lie between 2.1 and 2.4.
			Assert.InRange((to.x - from.x) / (26 * UnityEngine.Engine.FrameTime), 2.1f, 2.4f);
			Assert.Contains("[sound] ItemOn", fetched);
			Assert.Contains("[sound] ItemOff", later);
			Assert.DoesNotContain("[sound] Enemy", later);
		}

		[Fact]
		public void Items_StillComeAfterALongPause()
		{
			// The item draws go on while paused, and a draw won then places nothing.
			var game = Game.Played();
			game.Start();
			// The game is stopped for 60 seconds before PauseObj is tapped and the character is
			// dragged away.
			game.Do("wait 6", "tap StartBtn", "wait 2", "tap StopBtn", "wait 60", "tap PauseObj", "press 0 -1", "move 16 0");
			game.Until("  SpeedObj(Clone)", 60, "wait 1", "show");
			game.Until("  MiniObj(Clone)", 60, "wait 1", "show");
			game.Stop();
		}

		[Fact]
		public void PressEndedOverAnotherButton_ResetsBothAndActsOnNeither()
		{
			var game = Game.Played(("recLastPresent", Game.Now), ("recCoinCnt", 100));
			game.Start();
			string settings = game.Do("wait 6", "tap MenuBtn0", "wait 1", "press SettingBtn5", "move 0 -2.5", "wait 0.2", "release", "wait 0.2", "show");
			string result = game.Do("tap BackBtn", "wait 1", "tap StartBtn", "wait 14", "press MenuBtn0", "move 0 -3.88", "wait 0.2", "release", "wait 0.6", "show");
			string gacha = game.Do("tap CoinBtn2", "wait 1", "tap KeyBoard", "wait 9", "press MenuBtn0", "move 0 -3.88", "wait 0.2", "release", "wait 0.6", "show");
			game.Stop();
			foreach (string output in new[] { settings, result, gacha })
			{
				Assert.DoesNotContain("[exception]", output);
				Assert.DoesNotContain("[url]", output);
				Assert.DoesNotContain("[screenshot]", output);
			}
			// The "(0.00, -" prefix narrows the check to a pressed-back Back1 at x 0 and below the
			// centre.
			Assert.DoesNotContain("  Back1 [backPressed] (0.00, -", settings);
			Assert.DoesNotContain("  Back1", result);
			Assert.DoesNotContain("  Back1", gacha);
			// GachaScene still being present shows that the release over MenuBtn0 did not leave
			// the screen.
			Assert.NotNull(Game.Seen(gacha, "GachaScene(Clone)"));
		}
	}
}
