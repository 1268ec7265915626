// One test a job of the game, through the game's own scripts as the host joins them.
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Each test but the paid-ads one starts the host as its own process through Game, then checks
	/// the printed show dumps and the saved PlayerPrefs.json. Fresh starts with no saved data, so
	/// the tutorial runs. Played seeds the tutorial flag as done, so the title comes first.
	/// </summary>
	public class JobTests
	{
		// The logo, then the title (the tutorial done), the game, and the result once an enemy has caught
		// the character, which stays still.
		static readonly string[] ToResult = { "wait 6", "tap StartBtn", "wait 14" };

		[Fact]
		public void Start_ShowsTheLogoThenTheTutorialOverTheTitle()
		{
			var game = Game.Fresh();
			game.Start();
			// Do reads until its own trailing wait 0 is echoed, so logo holds everything printed
			// since start, up to and including the first show, one second in.
			string logo = game.Do("wait 1", "show");
			string screen = game.Do("wait 4", "show");
			game.Stop();

			Assert.Equal("logo", Game.Seen(logo, "MainLogo")?.sprite);
			Assert.Null(Game.Seen(logo, "StartBtn"));
			// Each startup log line only has to appear somewhere in that output, in any order.
			foreach (string line in new[] { "[analytics] エモタグ_And_1.0.0 view エモタグ_And_1.0.0 | StartUp", "[play games] sign-in: no account",
				"[unity ads] initialized", "country_code: JP", "VideoWait: 10", "[adg] banner shown", "[store] initialized with 1 goods" })
				Assert.Contains(line, logo);
			// The tutorial's row must come before the start button's row, which Seen's first-match
			// rule reads as being in front. A missing row gives -1 and fails the check.
			int tutorial = screen.IndexOf("  TutorialScene(Clone) [ttrlBack]"), title = screen.IndexOf("  StartBtn [start]");
			Assert.True(tutorial > 0 && title > tutorial, screen);
			Assert.Equal(-3.88f, Game.Seen(screen, "Button")?.y);
			// Pref throws if a key is absent, so this also checks that a fresh start writes every
			// one of these keys. The tutorial flag is still 0 while the tutorial is on screen.
			Assert.Equal((1, 0, 0, 1, 0), (game.Pref("setClctChr0"), game.Pref("setClctChr99"), game.Pref("setBgmFlag"), game.Pref("setVideoFlag"), game.Pref("setTutorialFlag")));
		}

		[Fact]
		public void Tutorial_WalksRightThenUpWhileHeldAndIsNotShownAgain()
		{
			var game = Game.Fresh();
			game.Start();
			// Value throws if no Chara row is shown, which fails the test before the range checks
			// run.
			var walked = Game.Seen(game.Do("wait 8", "show"), "Chara").Value;
			Assert.InRange(walked.x, 1.4f, 1.6f);
			Assert.InRange(walked.y, -0.3f, 0.3f);
			var waited = Game.Seen(game.Do("wait 1", "show"), "Chara").Value;
			Assert.InRange(waited.y, -0.3f, 0.3f);
			// press holds the point without releasing it. Until reruns show up to 120 times until
			// the good text appears, and at that moment the character must have risen to about 2.
			game.Do("press MovePoint1");
			Assert.InRange(Game.Seen(game.Until("Text [good]", 120, "show"), "Chara").Value.y, 1.7f, 2.3f);
			// Releasing closes the tutorial within four seconds. The flag is read only after Stop
			// has ended the process.
			Assert.Null(Game.Seen(game.Do("release", "wait 4", "show"), "TutorialScene(Clone)"));
			game.Stop();
			Assert.Equal(1, game.Pref("setTutorialFlag"));

			// A second process runs on the same data folder: Run starts it, sends the commands and
			// closes input. The saved flag keeps the tutorial from showing again.
			string next = game.Run("wait 6", "show");
			Assert.Null(Game.Seen(next, "TutorialScene(Clone)"));
			Assert.NotNull(Game.Seen(next, "StartBtn"));
		}

		[Fact]
		public void Title_ShowsBestCoinsAndCharacter_AndTheBackKeyQuits()
		{
			var game = Game.Played(("recBestScr", 123), ("recCoinCnt", 45), ("setNowChr", 5));
			// An empty cached screenshot is planted under the data folder. Starting the title must
			// delete it, which the last assert checks.
			string screenshot = Path.Combine(game.Data, "cache", "screenshotS.png");
			Directory.CreateDirectory(Path.GetDirectoryName(screenshot));
			File.WriteAllText(screenshot, "");
			// back at the title quits the app, so the wait 1 after it is never echoed.
			string output = game.Run("wait 6", "show", "back", "wait 1");

			// Number joins ScrDig0, ScrDig1, … from the last show with the units first. A best of
			// 123 is therefore three rows showing 3, 2 and 1.
			Assert.Equal((123, 45), (Game.Number(output, "ScrDig"), Game.Number(output, "CoinDig")));
			Assert.Equal(-1.6f, Game.Seen(output, "ScrDig0")?.x);
			Assert.Equal("chara5", Game.Seen(output, "TitleChara")?.sprite);
			Assert.Contains("[quit]", output);
			Assert.DoesNotContain("> wait 1", output);
			Assert.False(File.Exists(screenshot));
		}

		[Fact]
		public void Play_StopsWhilePausedAndScoresEachEnemyThatFlees()
		{
			var game = Game.Played();
			game.Start();
			// By 2.5 seconds into play the enemies are chasing.
			game.Do("wait 6", "tap StartBtn", "wait 2.5");
			// The enemies' bob goes on while paused, up to 0.2 of height; their chase stops.
			static float Moved(string from, string to) =>
				new UnityEngine.Vector2(Game.Seen(to, "Enemy").Value.x - Game.Seen(from, "Enemy").Value.x, Game.Seen(to, "Enemy").Value.y - Game.Seen(from, "Enemy").Value.y).magnitude;
			// The two shows, taken two seconds apart while paused, measure how far the first Enemy
			// row moved.
			string paused = game.Do("tap StopBtn", "show");
			string still = game.Do("wait 2", "show");
			Assert.NotNull(Game.Seen(still, "PauseObj"));
			Assert.True(Moved(paused, still) <= 0.2f);
			// Tapping the overlay resumes play, and one second of play must move the enemy more
			// than 0.5.
			string resumed = game.Do("tap PauseObj", "wait 1", "show");
			Assert.Null(Game.Seen(resumed, "PauseObj"));
			Assert.True(Moved(still, resumed) > 0.5f);
			// back toggles the pause: the first press opens the overlay and the second closes it.
			Assert.NotNull(Game.Seen(game.Do("back", "show"), "PauseObj"));
			Assert.Null(Game.Seen(game.Do("back", "show"), "PauseObj"));

			// The drag held far to the right for 20 seconds keeps the character running. With no
			// ScrDig0 row, Number parses an empty string and throws, failing the test.
			string ran = game.Do("press 0 -1", "move 40 0", "wait 20", "show");
			game.Stop();
			Assert.True(Game.Number(ran, "ScrDig") > 0, ran);
		}

		[Fact]
		public void GameOver_SavesAndReportsTheBeatenBestAndShowsTheResult()
		{
			var game = Game.Played(("recBestScr", 1), ("recCoinCnt", 10));
			game.Start();
			// After the run, move 0 0 takes the touch back so the character stands still and an
			// enemy can reach it.
			game.Do("wait 6", "tap StartBtn", "wait 2", "press 0 -1", "move 40 0", "wait 20", "move 0 0");
			// Until waits up to 60 one-second steps for the Enemy sound. Two more seconds let the
			// result screen appear before show.
			string result = game.Until("[sound] Enemy", 60, "wait 1") + game.Do("wait 2", "show");
			game.Stop();

			int best = game.Pref("recBestScr");
			Assert.True(best > 1);
			Assert.Contains("[play games] score " + best + " reported to YOUR_LEADERBOARD_ID", result);
			// The new best must be saved, reported, and shown both as the score and as the best;
			// the coin row must match the saved coins.
			Assert.Equal((best, best, game.Pref("recCoinCnt")), (Game.Number(result, "ScrDig"), Game.Number(result, "BestDig"), Game.Number(result, "CoinDig")));
			Assert.True(game.Pref("recCoinCnt") >= 10);
			// Both rows move 0.2 left for each digit past the first. A best of 123 gives a shift
			// of 0.4, so the units digit sits at 0.2; precision 2 compares to two decimals.
			float shift = 0.2f * (best.ToString().Length - 1);
			Assert.Equal(0.6f - shift, Game.Seen(result, "ScrDig0").Value.x, 2);
			Assert.Equal(0.6f - shift, Game.Seen(result, "BestDig0").Value.x, 2);
			Assert.Equal((0f, 2.8f), (Game.Seen(result, "MainLogo").Value.x, Game.Seen(result, "MainLogo").Value.y));
		}

		[Fact]
		public void ResultMenu_SharesOpensVideosAndLeaderboardAndGoesBackToTheTitle()
		{
			var game = Game.Played(("recBestScr", 5));
			// Run closes input after the last show, so output holds everything from both shows.
			string output = game.Run(ToResult.Concat(new[] { "tap MenuBtn0", "wait 1", "tap StatsObj", "tap MenuBtn2", "tap MenuBtn1", "wait 1", "show", "wait 3", "show" }).ToArray());

			Assert.Contains("[screenshot] screenshotR.png", output);
			// The share text uses score 0, since ToResult gives no input, and the seeded best of
			// 5. The image path lies in the data folder.
			Assert.Contains("[share] Score 0! Best is 5 (/・ω・)/ #EmoTag | http://goo.gl/o5wahm | " + game.Data + "/screenshotR.png", output);
			Assert.Contains("[play games] leaderboard YOUR_LEADERBOARD_ID", output);
			Assert.Contains("[url] https://everyplay.com/emoticon-tag-/videos", output);
			// Cutting at the last show makes Seen read the earlier one, taken one second after
			// MenuBtn1, while the logo shows on the way back to the title.
			string loading = output.Substring(0, output.LastIndexOf("> show"));
			Assert.Equal("logo", Game.Seen(loading, "MainLogo")?.sprite);
			Assert.NotNull(Game.Seen(output, "StartBtn"));
			Assert.Null(Game.Seen(output, "Enemy"));
		}

		[Fact]
		public void FreeCoin_FirstPaysAHundredAndSchedulesAReminder()
		{
			var game = Game.Played(("recCoinCnt", 150));
			game.Start();
			string result = game.Do(ToResult.Append("show").ToArray());
			int before = Game.Number(result, "CoinDig");
			// With 150 coins the gacha button is not shown yet; it must appear after the payment,
			// which the later assert on after checks.
			Assert.DoesNotContain("  Button [gacha]", result);
			// CoinBtn0 opens the coin overlay and tapping BigCoin pays, with GetDig showing the
			// amount.
			string coin = game.Do("tap CoinBtn0", "wait 1", "tap BigCoin", "wait 3", "show");
			string after = game.Do("tap MenuBtn0", "wait 1", "show");
			game.Stop();

			Assert.Equal(100, Game.Number(coin, "GetDig"));
			Assert.Contains("[notify] in 10800 s, id 1: Emoticon Tag / Can Earn Free Coin!", coin);
			// The first free coin also sets setFirstFlag to 1.
			Assert.Equal((before + 100, 1), (game.Pref("recCoinCnt"), game.Pref("setFirstFlag")));
			Assert.Equal(before + 100, Game.Number(after, "CoinDig"));
			Assert.Contains("  Button [gacha]", after);
			Assert.Null(Game.Seen(after, "CoinScene(Clone)"));
		}

		[Fact]
		public void VideoCoin_PaysTwentyAndStartsTheVideoWait()
		{
			var game = Game.Played(("recLastPresent", Game.Now), ("recCoinCnt", 0), ("setVideoWait", 0));
			game.Start();
			int before = Game.Number(game.Do(ToResult.Append("show").ToArray()), "CoinDig");
			string video = game.Do("tap CoinBtn1", "wait 3", "show");
			game.Stop();

			// Either of the two video log lines is accepted, whichever one the app picks.
			Assert.True(video.Contains("[unity ads] video shown") || video.Contains("[chartboost] rewarded video shown"), video);
			Assert.Equal(20, Game.Number(video, "GetDig"));
			// After the video pays, setVideoWait becomes 1.
			Assert.Equal((before + 20, 1), (game.Pref("recCoinCnt"), game.Pref("setVideoWait")));
		}

		[Fact]
		public void Gacha_PaysAHundredUnlocksTheDrawAndDrawsAgainWhileCoinsLast()
		{
			var game = Game.Played(("recLastPresent", Game.Now), ("recCoinCnt", 200));
			game.Start();
			// With 200 coins, CoinBtn2 opens the gacha.
			game.Do(ToResult.Concat(new[] { "tap CoinBtn2", "wait 1" }).ToArray());
			string typed = game.Do("tap KeyBoard", "wait 4", "show");
			string drawn = game.Do("wait 5", "show");
			// The sprite is chara followed by the entry number. Substring(5) drops the five
			// letters, so chara12 gives 12.
			int no = int.Parse(Game.Seen(drawn, "GachaChara").Value.sprite.Substring(5));
			Assert.Contains("  TextEN", typed);
			// The drawn entry's row in ClctDB.data gives the expected rank text (column 4), size
			// (column 2) and, below, name (column 1).
			Assert.Equal("rank" + ClctDB.data[no, 4], Game.Seen(drawn, "RankText")?.sprite);
			Assert.Equal(int.Parse(ClctDB.data[no, 2]), Game.Number(drawn, "SizeDig"));
			Assert.Null(Game.Seen(drawn, "DummyBtn"));
			string shared = game.Do("tap MenuBtn0", "wait 1");
			// Entry 0 gets the Get wording and any other entry the Unlock new wording.
			Assert.Contains("[share] " + (no == 0 ? "Get" : "Unlock new") + " emoticon! " + ClctDB.data[no, 1] + " #EmoTag", shared);

			// MenuBtn2 draws again: the keyboard is back and no TextEN7 row is shown.
			string again = game.Do("tap MenuBtn2", "wait 2.5", "show");
			Assert.NotNull(Game.Seen(again, "KeyBoard"));
			Assert.Null(Game.Seen(again, "TextEN7"));
			string second = game.Do("tap KeyBoard", "wait 9", "show");
			// After the second draw no coins are left, and DummyBtn shows.
			Assert.NotNull(Game.Seen(second, "DummyBtn"));
			string title = game.Do("tap MenuBtn1", "wait 5", "show");
			game.Stop();
			// Two draws at 100 each use up the seeded 200 coins.
			Assert.Equal(0, game.Pref("recCoinCnt"));
			Assert.Equal(1, game.Pref("setClctChr" + no));
			// The title shows whichever character setNowChr now names.
			Assert.Equal("chara" + game.Pref("setNowChr"), Game.Seen(title, "TitleChara")?.sprite);
		}

		[Fact]
		public void Collection_ShowsUnlockedStatsAndLockedMarks_ChoosesAndShares()
		{
			var game = Game.Played(("setNowChr", 6), ("setClctChr6", 1), ("setClctChr9", 1));
			game.Start();
			string opened = game.Do("wait 6", "tap MenuBtn2", "wait 1.5", "show");
			// The current character 6 is shown large at (-1.1, 1.2). Its own list entry Chara6 is
			// hidden, and 7, which is not owned, shows ?.
			Assert.Equal(("chara6", -1.1f, 1.2f), Game.Seen(opened, "ClctChara"));
			Assert.Null(Game.Seen(opened, "Chara6"));
			Assert.Equal("?", Game.Seen(opened, "Chara7")?.sprite);
			// This drag from (2, 0) up to (2, 1.6) lands on a locked entry: the large view and
			// size show ?, DummyBtn0 appears, and Chara6 is listed again.
			string locked = game.Do("press 2 0", "wait 0.3", "move 2 1.6", "wait 0.1", "release", "wait 1", "show");
			Assert.Equal(("?", "?"), (Game.Seen(locked, "ClctChara")?.sprite, Game.Seen(locked, "SizeDig0")?.sprite));
			Assert.NotNull(Game.Seen(locked, "DummyBtn0"));
			Assert.Equal("chara6", Game.Seen(locked, "Chara6")?.sprite);
			// The shorter drag, to 0.8, lands on entry 9, which is owned, so its speed is shown
			// from column 3.
			string unlocked = game.Do("press 2 0", "wait 0.3", "move 2 0.8", "wait 0.1", "release", "wait 1", "show");
			Assert.Equal("chara9", Game.Seen(unlocked, "ClctChara")?.sprite);
			Assert.Equal(int.Parse(ClctDB.data[9, 3]), Game.Number(unlocked, "SpeedDig"));
			Assert.Null(Game.Seen(unlocked, "DummyBtn0"));
			Assert.Contains("[share] " + ClctDB.data[9, 1] + " #EmoTag", game.Do("tap ClctBtn2", "wait 1"));
			// ClctBtn1 chooses the shown entry, saves 9 and closes the collection back to the
			// title.
			string chosen = game.Do("tap ClctBtn1", "wait 2", "show");
			game.Stop();
			Assert.Equal(9, game.Pref("setNowChr"));
			Assert.Equal("chara9", Game.Seen(chosen, "TitleChara")?.sprite);
			Assert.Null(Game.Seen(chosen, "ClctScene(Clone)"));
		}

		[Fact]
		public void Settings_TogglesMusicSoundAndRecordingAndSavesThem()
		{
			var game = Game.Played();
			string output = game.Run("wait 6", "tap MenuBtn0", "wait 1", "tap SettingBtn0", "tap SettingBtn1", "tap SettingBtn2", "show");
			Assert.Contains("[sound] MainBgm paused", output);
			// From the defaults a fresh start writes, setBgmFlag flips from 0 to 1 (the music
			// pauses) and setVideoFlag from 1 to 0.
			Assert.Equal((1, 1, 0), (game.Pref("setBgmFlag"), game.Pref("setSoundFlag"), game.Pref("setVideoFlag")));
			Assert.Equal(1.5f, Game.Seen(output, "On")?.y);

			// A second run on the same data starts with the saved flags: no tap sound plays, and
			// tapping SettingBtn0 again resumes the music and saves 0.
			string next = game.Run("wait 6", "tap MenuBtn0", "wait 1", "show", "tap SettingBtn0", "wait 0.1");
			Assert.Equal(1.5f, Game.Seen(next, "On")?.y);
			Assert.DoesNotContain("[sound] BtnTap", next);
			Assert.Contains("[sound] MainBgm", next.Substring(next.IndexOf("> tap SettingBtn0")));
			Assert.Equal(0, game.Pref("setBgmFlag"));
		}

		[Fact]
		public void RemoveAds_Unpaid_ChangesNothing()
		{
			var game = Game.Played();
			// Language becomes LANG for the process, so the dialog text comes in that language.
			game.Language = "ja_JP.UTF-8";
			string output = game.Run("wait 6", "tap MenuBtn0", "wait 1", "tap SettingBtn3", "answer yes", "wait 1", "show");
			Assert.Contains("[dialog] 広告非表示: すべての広告を非表示にします。", output);
			Assert.Contains("[store] buy emotag_noads: not paid", output);
			Assert.Equal(0, game.Pref("setNoAdsFlag"));
			Assert.DoesNotContain("[adg] banner hidden", output);
			// This row appears only once ads are removed, as the paid test shows.
			Assert.DoesNotContain("  Back1 [backPressed] (0.00, 0.50", output);
		}

		[Fact]
		public void RemoveAds_Paid_SavesTheFlagLocksTheButtonAndEndsTheAds()
		{
			// The one run of the game inside the test process, so that this test's own call can make the
			// store answer paid before the host's loop runs.
			var game = Game.Played();
			// These are the four variables Start gives a child process, set here on this process
			// because the host runs inside it.
			foreach (var (name, value) in new[] { ("GAME_DATA", game.Data), ("GAME_SERVER", Game.Server), ("LANG", "en_US.UTF-8"), ("GAME_SEED", "7") })
				Environment.SetEnvironmentVariable(name, value);
			// paid is a static field, so it stays set for the rest of this test process.
			Soomla.Store.StoreInventory.paid = true;
			TextWriter console = Console.Out;
			var output = new StringWriter();
			// What the host prints is captured; the finally restores the console even if Run
			// throws.
			Console.SetOut(output);
			try
			{
				// The end of the StringReader after wait 14 ends the run, as closed input ends a
				// separate process.
				Host.Program.Run(new StringReader(string.Join("\n", "wait 6", "tap MenuBtn0", "wait 1", "tap SettingBtn3", "answer yes", "wait 1", "show", "tap BackBtn", "wait 1", "tap StartBtn", "wait 14")));
			}
			finally
			{
				Console.SetOut(console);
			}
			string text = output.ToString();
			foreach (string line in new[] { "[dialog] Remove Ads: Remove All Ads.", "[store] buy emotag_noads: paid", "[adg] banner hidden", "[admob] banner removed", "  Back1 [backPressed] (0.00, 0.50", "[sound] Enemy" })
				Assert.Contains(line, text);
			// With ads removed, reaching the result shows no interstitial.
			Assert.DoesNotContain("interstitial shown", text);
			Assert.Equal(1, game.Pref("setNoAdsFlag"));
		}

		[Fact]
		public void HowToPlay_ShowsTheSystemLanguageAndTheBackKeyClosesIt()
		{
			var game = Game.Played();
			game.Language = "ja_JP.UTF-8";
			game.Start();
			string howto = game.Do("wait 6", "tap MenuBtn0", "wait 1", "tap SettingBtn4", "wait 1", "show");
			// back closes only the how-to overlay; the settings overlay stays.
			string closed = game.Do("back", "wait 1", "show");
			game.Stop();
			Assert.Equal("howtoJP", Game.Seen(howto, "TextJp")?.sprite);
			Assert.Null(Game.Seen(howto, "TextEn"));
			Assert.Null(Game.Seen(closed, "HowtoScene(Clone)"));
			Assert.NotNull(Game.Seen(closed, "SettingScene(Clone)"));
		}

		[Fact]
		public void ReviewMoreAppsAndMail_OpenTheirAddresses()
		{
			// Each of the three buttons prints its address, and Run closes input after the last
			// tap.
			string output = Game.Played().Run("wait 6", "tap MenuBtn0", "wait 1", "tap SettingBtn5", "tap SettingBtn6", "tap SettingBtn7");
			Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.example.emotag", output);
			Assert.Contains("[url] http://ad.apps.example/applist/all.php?Name=EmoTag", output);
			Assert.Contains("[url] mailto:support@apps.example?subject=EmoticonTag_1.0.0", output);
		}

		[Fact]
		public void BackKey_ClosesEachOverlayAndLeavesTheResult()
		{
			var game = Game.Played(("recCoinCnt", 100));
			game.Start();
			game.Do("wait 6");
			Assert.Null(Game.Seen(game.Do("tap MenuBtn0", "wait 1", "back", "wait 1", "show"), "SettingScene(Clone)"));
			Assert.Null(Game.Seen(game.Do("tap MenuBtn2", "wait 1.5", "back", "wait 2", "show"), "ClctScene(Clone)"));
			game.Do("tap StartBtn", "wait 14");
			// backing out before tapping BigCoin closes the overlay with nothing paid. The next
			// step then shows 200, the seeded 100 plus the free 100.
			Assert.Null(Game.Seen(game.Do("tap CoinBtn0", "wait 1", "back", "wait 1", "show"), "CoinScene(Clone)"));
			// Back while the tapped coin shrinks waits for its coins; once they are paid it closes.
			Assert.Equal(200, Game.Number(game.Do("tap CoinBtn0", "wait 1", "tap BigCoin", "back", "wait 3", "show"), "CoinDig"));
			// Once the coins are paid, back closes the overlay; back at the result then returns to
			// the title within five seconds.
			Assert.Null(Game.Seen(game.Do("back", "wait 1", "show"), "CoinScene(Clone)"));
			Assert.NotNull(Game.Seen(game.Do("back", "wait 5", "show"), "StartBtn"));
			game.Stop();

			// This second game backs out of the gacha right after opening it, and all 100 coins
			// must stay.
			var gacha = Game.Played(("recLastPresent", Game.Now), ("recCoinCnt", 100));
			gacha.Start();
			gacha.Do(ToResult.Concat(new[] { "tap CoinBtn2", "wait 1" }).ToArray());
			Assert.Null(Game.Seen(gacha.Do("back", "wait 1.5", "show"), "GachaScene(Clone)"));
			gacha.Stop();
			Assert.Equal(100, gacha.Pref("recCoinCnt"));
		}

		[Fact]
		public void ReadTexture_TakesThePngsSize()
		{
			string path = Path.Combine(Directory.CreateTempSubdirectory("png").FullName, "image.png");
			// Only the PNG signature and the IHDR chunk's leading fields are written; the rest
			// stays zero. The read must take the size from that header, not from image data.
			byte[] png = new byte[33];
			new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 1, 44, 0, 0, 0, 200 }.CopyTo(png, 0);
			File.WriteAllBytes(path, png);
			var texture = Functions.ReadTexture(path, 1, 1);
			// The returned texture must also use bilinear filtering.
			Assert.Equal((300, 200, UnityEngine.FilterMode.Bilinear), (texture.width, texture.height, texture.filterMode));
		}
	}
}
