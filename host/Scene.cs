// The game's main scene and prefabs, built in code as the editor would have saved
// them: the game's own scripts on plain objects, their public fields wired, blank placeholder sprites.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	public static class Scene
	{
		/// <summary>
		/// W and H are the size of one screen in world units and the default size of Box, so every
		/// full-screen background, overlay and the stage collider share them.
		/// </summary>
		const float W = 6.4f, H = 11.36f;
		/// <summary>
		/// Ten digit sprites, where nums[i] is the sprite named for digit i; every digit row and
		/// every manager's number field share this one array, and each row starts out showing
		/// nums[0].
		/// </summary>
		static readonly Sprite[] nums = Enumerable.Range(0, 10).Select(i => new Sprite(i.ToString(), 0.5f, 0.7f)).ToArray();
		/// <summary>
		/// One hundred character sprites, matching the hundred collection slots built in ClctScene;
		/// ClctDB gets them all, and the tutorial character shows charas[0].
		/// </summary>
		static readonly Sprite[] charas = Enumerable.Range(0, 100).Select(i => new Sprite("chara" + i, 1.2f, 0.6f)).ToArray();
		static readonly Sprite[] ranks = Enumerable.Range(0, 7).Select(i => new Sprite("rank" + i, 1f, 0.5f)).ToArray();
		/// <summary>
		/// question[0] has a character's size (1.2 by 0.6) and fills every collection slot;
		/// question[1] has a digit's size (0.5 by 0.7).
		/// </summary>
		static readonly Sprite[] question = { new Sprite("?", 1.2f, 0.6f), new Sprite("?", 0.5f, 0.7f) };

		// Builds the prefabs and the main scene, and returns the main scene's root objects.
		public static GameObject[] Build()
		{
			// The order follows the arguments: each scene function takes the objects it wires, so
			// coin, gacha, clct and tutorial must exist before result, game and start.
			GameObject coin = CoinScene(), gacha = GachaScene(), clct = ClctScene(), tutorial = TutorialScene();
			// The start scene needs game, game needs result, and result needs this LoadMng's
			// object, so its StartScene can only be filled in after start exists, which happens
			// below.
			LoadMng reload = LoadScene(tutorial);
			GameObject result = ResultScene(reload.gameObject, coin, gacha);
			GameObject game = GameScene(result);
			GameObject start = StartScene(game, SettingScene(HowtoScene()), clct);
			reload.StartScene = start;

			// Program's Show and Press read Camera.main, so this camera must be part of what Build
			// returns.
			var camera = Obj("Main Camera", null, 0, 0, -10);
			camera.AddComponent<Camera>();
			var manager = Obj("GameManager", null, 0, 0, 0);
			var ui = manager.AddComponent<UIMng>();
			camera.AddComponent<CameraSetting>().uiMng = ui;
			// Both objects come from the GmMng fields that GameScene filled in, so GameScene must
			// run before these lines.
			ui.TopObj = new[] { game.GetComponent<GmMng>().StopBtn, game.GetComponent<GmMng>().ScrObj };
			// The result scene's MainMenus is listed here and also set again as ResultMainMenus
			// below.
			ui.MainMenus = new[] { result.GetComponent<RsltMng>().MainMenus, coin.GetComponent<CoinGetMng>().MainMenus, gacha.GetComponent<GachaMng>().MainMenus, clct.GetComponent<ClctMng>().MainMenus };
			ui.StartMainMenus = start.GetComponent<StartMng>().MainMenus;
			ui.ResultMainMenus = result.GetComponent<RsltMng>().MainMenus;
			manager.AddComponent<DataMng>();
			var cmn = manager.AddComponent<CmnMng>();
			var analytics = Obj("GoogleAnalytics", null, 0, 0, 0);
			cmn.GoogleAnalyticsManager = analytics;
			cmn.ga = analytics.AddComponent<CGoogleAnalytics>();
			cmn.ChartboostObj = Obj("Chartboost", null, 0, 0, 0);
			cmn.adMobManager = Obj("AdMobManager", null, 0, 0, 0).AddComponent<AdMobManager>();

			var sound = Obj("SoundMng", null, 0, 0, 0).AddComponent<SoundMng>();
			// Each sound is a child object of SoundMng with its own AudioSource, and BgmObj is
			// simply the object that holds MainBgm.
			AudioSource Audio(string name) => Obj(name, sound.gameObject, 0, 0, 0).AddComponent<AudioSource>();
			sound.MainBgm = Audio("MainBgm");
			sound.BgmObj = sound.MainBgm.gameObject;
			sound.BtnTap = Audio("BtnTap");
			sound.ItemOn = Audio("ItemOn");
			sound.ItemOff = Audio("ItemOff");
			sound.GetCoin = Audio("GetCoin");
			sound.KeyType = Audio("KeyType");

			var db = Obj("ClctDB", null, 0, 0, 0).AddComponent<ClctDB>();
			db.Rank = ranks;
			db.Img = charas;
			var purchase = Obj("PurchaseMng", null, 0, 0, 0).AddComponent<PurchaseMng>();
			// A second, separate LoadMng with its own background and logo. It is this one, not
			// reload, that is among the returned roots; reload is reached only through the result
			// scene's LoadScene field.
			LoadMng loading = LoadScene(tutorial);
			loading.StartScene = start;
			// Only these nine objects are returned. Every other scene root, the enemy, the items
			// and the falling coin and tape are not in the array and are reached through the
			// fields wired above.
			return new[] { camera, manager, analytics, cmn.ChartboostObj, cmn.adMobManager.gameObject, sound.gameObject, db.gameObject, purchase.gameObject, loading.gameObject };
		}

		/// <summary>
		/// Position is set after the parent, as a world position, so children get their parent's x
		/// and y passed in again, as Digits and the menu buttons do. Activity is set last.
		/// </summary>
		static GameObject Obj(string name, GameObject parent, float x, float y, float z, bool active = true)
		{
			var g = new GameObject(name);
			if (parent) g.transform.parent = parent.transform;
			g.transform.position = new Vector3(x, y, z);
			g.SetActive(active);
			return g;
		}

		/// <summary>
		/// A null sprite is allowed, and Program's Show skips any renderer without a sprite or with
		/// enabled false.
		/// </summary>
		static SpriteRenderer Image(GameObject g, Sprite sprite, bool enabled = true)
		{
			var r = g.AddComponent<SpriteRenderer>();
			r.sprite = sprite;
			r.enabled = enabled;
			return r;
		}

		/// <summary>
		/// Each call makes a new sprite of the given size, 1 by 1 if none is given, so no two
		/// objects share one; a null name gives a renderer with no sprite.
		/// </summary>
		static SpriteRenderer Image(string name, GameObject parent, float x, float y, float z, string sprite, float w = 1, float h = 1, bool enabled = true) =>
			Image(Obj(name, parent, x, y, z), sprite == null ? null : new Sprite(sprite, w, h), enabled);

		// An object with a sprite and a collider of the sprite's size.
		static GameObject Box(string name, GameObject parent, float x, float y, float z, string sprite, float w = W, float h = H, bool active = true)
		{
			// The collider is added to an active object, and only afterwards is the object made
			// inactive when active is false.
			GameObject g = Image(name, parent, x, y, z, sprite, w, h).gameObject;
			g.AddComponent<BoxCollider2D>();
			// Example: PauseObj in GameScene is built with active false, so it starts hidden but
			// already has its sprite and collider.
			g.SetActive(active);
			return g;
		}

		// A menu button: a collider, a child "Button" with an image, and Back = two backgrounds (normal, pressed).
		// A button without an image is a sprite with a collider.
		static T Button<T>(string name, GameObject parent, float x, float y, float z, string label, bool colliderOn, Action<T> wire, bool image = true)
			where T : MonoBehaviour, new()
		{
			GameObject b = image ? Obj(name, parent, x, y, z) : Box(name, parent, x, y, z, label, 1.1f, 0.9f);
			if (image) b.AddComponent<BoxCollider2D>().size = new Vector2(1.1f, 0.9f);
			b.collider2D.enabled = colliderOn;
			T menu = b.AddComponent<T>();
			if (image)
			{
				// With an image, the collider is 1.1 by 0.9 on a plain object; without one, the
				// label becomes the Box's own sprite. colliderOn sets whether that collider starts
				// enabled. T must declare public fields named Button and Back, or GetField gives
				// null and SetValue throws. The label sits at z − 0.02, in front of both
				// backgrounds at z − 0.01.
				typeof(T).GetField("Button").SetValue(menu, Image("Button", b, x, y, z - 0.02f, label, 0.9f, 0.7f).gameObject);
				// Back0 starts visible and Back1 starts disabled. Both fields are set before wire
				// runs, so wire can rely on them.
				typeof(T).GetField("Back").SetValue(menu, new[] { Image("Back0", b, x, y, z - 0.01f, "back", 1.1f, 0.9f), Image("Back1", b, x, y, z - 0.01f, "backPressed", 1.1f, 0.9f, false) });
			}
			wire(menu);
			return menu;
		}

		/// <summary>
		/// Digit i stands step × i to the left of x, so index 0 is the rightmost. Example: four
		/// digits at x −2.8 with step 0.6 stand at −2.8, −3.4, −4.0 and −4.6.
		/// </summary>
		static SpriteRenderer[] Digits(string name, GameObject parent, int count, float x, float y, float z, float step) =>
			Enumerable.Range(0, count).Select(i => Image(Obj(name + i, parent, x - step * i, y, z), nums[0])).ToArray();

		/// <summary>
		/// Each call builds a new root, so the two LoadMng objects made in Build share nothing but
		/// the tutorial scene passed in.
		/// </summary>
		static LoadMng LoadScene(GameObject tutorial)
		{
			var root = Obj("LoadScene", null, 0, 0, -15);
			var load = root.AddComponent<LoadMng>();
			load.TutorialScene = tutorial;
			load.Background = Image("Background", root, 0, 0, -15, "background", W, H).gameObject;
			load.MainLogo = Image("MainLogo", root, 0, 8, -15.5f, "logo", 4, 1.5f).gameObject;
			return load;
		}

		static GameObject StartScene(GameObject game, GameObject setting, GameObject clct)
		{
			var root = Obj("StartScene", null, 0, 0, 0);
			var mng = root.AddComponent<StartMng>();
			mng.GameScene = game;
			mng.CmnNums = nums;
			mng.MainLogo = Image("MainLogo", root, 0, 2.8f, -2, "logo", 4, 1.5f).gameObject;
			// The title character has no sprite here and is shown at 1.8 times size.
			mng.Chara = Image("TitleChara", root, 0, 1.2f, -2, null).gameObject;
			mng.Chara.transform.localScale = new Vector3(1.8f, 1.8f, 1);
			mng.BestText = Image("BestText", root, -2.8f, 5.2f, -2, "best", 1, 0.4f);
			mng.ScrObj = Obj("ScrObj", root, -2.8f, 4.6f, -2);
			mng.ScrDigs = Digits("ScrDig", mng.ScrObj, 4, -2.8f, 4.6f, -2, 0.6f);
			mng.CoinObj = Obj("Coins", root, 1.6f, 4.6f, -2);
			mng.CoinObj.transform.localScale = new Vector3(1.3f, 1.3f, 1);
			mng.CoinDigs = Digits("CoinDig", mng.CoinObj, 4, 1.6f, 4.6f, -2, 0.6f);
			// The big start button is a Box whose StartMenu has only StartScene set; its
			// OtherScene stays unset.
			Box("StartBtn", root, 0, -1.5f, -3, "start", 2.4f, 0.9f).AddComponent<StartMenu>().StartScene = root;
			mng.MainMenus = Obj("MainMenus", root, 0, -7, -3);
			GameObject[] scenes = { setting, null, clct, null, null };
			string[] labels = { "settings", "share", "collection", "videos", "ranking" };
			// Buttons stand at x −2.4, −1.2, 0, 1.2 and 2.4. Only settings and collection get
			// another scene. wire runs inside Button, so the lambda reads the loop variable i
			// while it still holds this button's index.
			for (int i = 0; i < 5; i++)
				Button<StartMenu>("MenuBtn" + i, mng.MainMenus, -2.4f + 1.2f * i, -7, -3, labels[i], true, m => { m.StartScene = root; m.OtherScene = scenes[i]; });
			return root;
		}

		static GameObject GameScene(GameObject result)
		{
			var root = Obj("GameScene", null, 0, 0, 0);
			var mng = root.AddComponent<GmMng>();
			mng.ResultScene = result;
			mng.ScrNums = nums;
			// Enemy and Item build objects with no parent, so these prefabs hang from GmMng's
			// fields and are not children of the game scene.
			mng.Enemy = Enemy();
			mng.Coin = Item("CoinObj", "coin");
			mng.SpeedItem = Item("SpeedObj", "speed");
			mng.MiniItem = Item("MiniObj", "mini");

			// The character is a child of CharaBase, both at the origin. Its own renderer gets no
			// sprite, and its dash image is behind it at z + 0.01 and disabled.
			var chara = Obj("Chara", Obj("CharaBase", root, 0, 0, 0), 0, 0, 0);
			var charaMng = chara.AddComponent<CharaMng>();
			charaMng.Chara = chara;
			charaMng.Dash = Image("Dash", chara, -0.6f, 0, 0.01f, "dash", 0.6f, 0.4f, false);
			charaMng.DashObj = charaMng.Dash.gameObject;
			Image(chara, null);
			chara.AddComponent<Rigidbody2D>();
			chara.AddComponent<AudioSource>();
			mng.Chara = chara;

			mng.Stage = Obj("Stage", root, 0, 0, -1);
			// The stage has a collider the size of the screen but no renderer, so Show never lists
			// it.
			mng.Stage.AddComponent<BoxCollider2D>().size = new Vector2(W, H);
			var stage = mng.Stage.AddComponent<StageMng>();
			stage.gmMng = mng;
			stage.charaMng = charaMng;
			stage.TapObj = Image("TapObj", root, 0, 0, -0.1f, "tap", 0.4f, 0.4f, false).gameObject;
			// The pause overlay starts inactive. Only the stop button's GmMenu is given PauseObj;
			// the overlay's own GmMenu has it unset.
			mng.PauseObj = Box("PauseObj", root, 0, 0, -3, "pause", W, H, false);
			mng.PauseObj.AddComponent<GmMenu>();
			mng.StopBtn = Box("StopBtn", root, 2.7f, 5.2f, -2, "stop", 0.8f, 0.8f);
			mng.StopBtn.AddComponent<GmMenu>().PauseObj = mng.PauseObj;
			mng.RecObj = Image("RecObj", root, 2, 5.2f, -0.5f, "rec", 0.4f, 0.4f, false);
			mng.ScrObj = Obj("ScrObj", root, -2.8f, 5.2f, -0.5f);
			mng.ScrDigs = Digits("ScrDig", mng.ScrObj, 4, -2.8f, 5.2f, -0.5f, 0.6f);
			mng.CoinObj = Obj("Coins", root, 1.6f, 5.3f, -0.5f);
			mng.CoinDigs = Digits("CoinDig", mng.CoinObj, 4, 1.6f, 5.3f, -0.5f, 0.6f);
			return root;
		}

		/// <summary>
		/// GmMng.Enemy is the EnemyBase root, not the Enemy child that carries the trigger, the
		/// rigidbody and EnemyMng.
		/// </summary>
		static GameObject Enemy()
		{
			var root = Obj("EnemyBase", null, 0, 0, 0);
			var enemy = Box("Enemy", root, 0, 6.5f, 0, "enemy", 1.2f, 0.6f);
			enemy.collider2D.isTrigger = true;
			enemy.AddComponent<Rigidbody2D>();
			enemy.AddComponent<AudioSource>();
			// The enemy's dash sits at x + 0.6, the opposite side from the character's, which is
			// at x − 0.6, and it starts disabled.
			enemy.AddComponent<EnemyMng>().Dash = Image("Dash", enemy, 0.6f, 6.5f, 0.01f, "enemyDash", 0.6f, 0.4f, false);
			return root;
		}

		/// <summary>
		/// Every kind of item, whether coin, speed or mini, gets the same trigger collider of 0.5
		/// by 0.5 and the same CoinMng.
		/// </summary>
		static GameObject Item(string name, string sprite)
		{
			var item = Box(name, null, 0, 0, -0.1f, sprite, 0.5f, 0.5f);
			item.collider2D.isTrigger = true;
			item.AddComponent<CoinMng>();
			return item;
		}

		static GameObject ResultScene(GameObject load, GameObject coin, GameObject gacha)
		{
			var root = Obj("ResultScene", null, 0, 0, -6);
			var mng = root.AddComponent<RsltMng>();
			mng.LoadScene = load;
			mng.CmnNums = nums;
			mng.MainLogo = Image("MainLogo", root, -6.8f, 2.8f, -6, "logo", 4, 1.5f).gameObject;
			mng.ScrObj = Obj("ScrObj", root, 0.6f, 1, -6.5f);
			mng.ScrDigs = Digits("ScrDig", mng.ScrObj, 4, 0.6f, 1, -6.5f, 0.4f);
			mng.BestObj = Obj("BestObj", root, 0.6f, 0.2f, -6.5f);
			mng.BestDigs = Digits("BestDig", mng.BestObj, 4, 0.6f, 0.2f, -6.5f, 0.4f);
			mng.CoinDigs = Digits("CoinDig", Obj("Coins", root, 1.6f, 4.6f, -6.5f), 4, 1.6f, 4.6f, -6.5f, 0.6f);
			mng.MainMenus = Obj("MainMenus", root, 0, -7, -6.5f);
			// names, labels, xs, ys and others are read by the same index. Example: index 4 gives
			// CoinBtn0, labelled freeCoin, at (0, −7 + 1.2) = (0, −5.8), opening the coin scene.
			string[] names = { "MenuBtn0", "MenuBtn1", "MenuBtn2", "StatsObj", "CoinBtn0", "CoinBtn1", "CoinBtn2" };
			string[] labels = { "share", "title", "videos", "ranking", "freeCoin", "videoCoin", "gacha" };
			float[] xs = { -1.2f, 0, 1.2f, 2.4f, 0, 0, 0 }, ys = { 0, 0, 0, 1.2f, 1.2f, 1.2f, 1.2f };
			GameObject[] others = { null, null, null, null, coin, coin, gacha };
			// Every result button starts with its collider disabled.
			var buttons = Enumerable.Range(0, 7).Select(i => Button<RsltMenu>(names[i], mng.MainMenus, xs[i], -7 + ys[i], -6.5f, labels[i], false, m => { m.ResultScene = root; m.OtherScene = others[i]; }).gameObject).ToArray();
			mng.MenuBtns = buttons.Take(4).ToArray();
			// The first four buttons are the menu buttons, and the last three are the coin
			// buttons, which all share one spot and start inactive.
			mng.CoinBtn = buttons.Skip(4).ToArray();
			foreach (GameObject b in mng.CoinBtn) b.SetActive(false);
			return root;
		}

		static GameObject CoinScene()
		{
			// The root itself is a full-screen Box, so the scene's background and its collider are
			// one object.
			var root = Box("CoinScene", null, 0, 0, -10, "coinBack");
			root.AddComponent<AudioSource>();
			var mng = root.AddComponent<CoinGetMng>();
			mng.CoinNums = nums;
			mng.CoinObj = Image("BigCoin", root, 0, 1, -10.2f, "bigCoin", 2, 2).gameObject;
			// The falling coin has no parent, so it is a separate root and not part of the coin
			// scene.
			mng.FallCoin = Image("FallCoin", null, 0, 6.5f, -10.1f, "fallCoin", 0.4f, 0.4f).gameObject;
			mng.GetCoinObj = Obj("GetCoinObj", root, 0.6f, -0.5f, -10.2f, false);
			mng.CoinDigs = Digits("GetDig", mng.GetCoinObj, 3, 0.6f, -0.5f, -10.2f, 0.6f);
			mng.MainMenus = Obj("MainMenus", root, 0, -7, -10.5f);
			mng.MenuBtns = new[] { Button<CoinGetMenu>("MenuBtn0", mng.MainMenus, 0, -7, -10.5f, "ok", false, m => m.ParentScene = root).gameObject };
			// With image false, the close button is a Box showing "close", with its collider
			// enabled.
			mng.BackBtn = Button<CoinGetMenu>("BackBtn", root, -2.6f, 5, -10.5f, "close", true, m => m.ParentScene = root, false).gameObject;
			return root;
		}

		static GameObject GachaScene()
		{
			var root = Box("GachaScene", null, 0, 0, -10, "gachaBack");
			root.AddComponent<AudioSource>();
			var mng = root.AddComponent<GachaMng>();
			mng.Nums = nums;
			mng.color = new Color32[] { new Color32(255, 255, 255, 255), new Color32(128, 128, 128, 255) };
			mng.Lottery = Obj("Lottery", root, 0, 0, -10.1f);
			mng.KeyBoard = Box("KeyBoard", mng.Lottery, 0, -2.2f, -10.5f, "keyboard", 6, 3);
			mng.KeyBoard.AddComponent<GachaMenu>().ParentScene = root;
			// There are eight EN keys, spaced 0.6 apart from x −2.1 to 2.1, and seven JP keys from
			// −1.8 to 1.8. These counts match the eight EN texts and seven JP texts below.
			mng.KeysEN = Enumerable.Range(0, 8).Select(i => Image("KeyEN" + i, mng.KeyBoard, -2.1f + 0.6f * i, -1.6f, -10.6f, "key", 0.5f, 0.5f)).ToArray();
			mng.KeysJP = Enumerable.Range(0, 7).Select(i => Image("KeyJP" + i, mng.KeyBoard, -1.8f + 0.6f * i, -2.2f, -10.6f, "key", 0.5f, 0.5f)).ToArray();
			mng.Space = Image("Space", mng.KeyBoard, 0, -2.9f, -10.6f, "space", 3, 0.5f);
			mng.TextBar = Image("TextBar", mng.Lottery, 0, 2, -10.3f, "bar", 0.1f, 0.6f).gameObject;
			mng.Texts = Obj("Texts", mng.Lottery, 0, 2, -10.2f);
			mng.TextsEN = Enumerable.Range(0, 8).Select(i => Image("TextEN" + i, mng.Texts, 0, 2, -10.2f, "textEN" + i, 3, 0.6f).gameObject).ToArray();
			mng.TextsJP = Enumerable.Range(0, 7).Select(i => Image("TextJP" + i, mng.Texts, 0, 2, -10.2f, "textJP" + i, 3, 0.6f).gameObject).ToArray();
			// All fifteen texts lie at the same spot and start inactive.
			foreach (GameObject t in mng.TextsEN.Concat(mng.TextsJP)) t.SetActive(false);
			// The two close buttons overlap, and the second starts inactive.
			mng.BackBtn = Enumerable.Range(0, 2).Select(i => Button<GachaMenu>("BackBtn" + i, root, -2.6f, 5, -10.5f, "close", true, m => m.ParentScene = root, false).gameObject).ToArray();
			mng.BackBtn[1].SetActive(false);
			mng.Settle = Obj("Settle", root, 0, 0, -10.2f, false);
			mng.ChrObj = Image("GachaChara", mng.Settle, 0, 1.5f, -10.3f, null).gameObject;
			// A scale of zero gives empty bounds, so Show skips the character until something
			// changes its scale.
			mng.ChrObj.transform.localScale = Vector3.zero;
			mng.NewObj = Image("New", mng.Settle, 1.5f, 2.5f, -10.4f, "new", 0.8f, 0.4f, false);
			mng.RankObj = Obj("RankObj", mng.Settle, 0, 0, -10.3f, false);
			mng.Ranktext = Image("RankText", mng.RankObj, -1.5f, 0, -10.3f, null);
			mng.SizeDigs = Digits("SizeDig", mng.RankObj, 3, 0.8f, -0.5f, -10.3f, 0.4f);
			mng.SpeedDigs = Digits("SpeedDig", mng.RankObj, 3, 0.8f, -1.1f, -10.3f, 0.4f);
			mng.MainMenus = Obj("MainMenus", root, 0, -7, -10.5f);
			string[] labels = { "share", "close", "again" };
			mng.MenuBtns = Enumerable.Range(0, 3).Select(i => Button<GachaMenu>("MenuBtn" + i, mng.MainMenus, -1.2f + 1.2f * i, -7, -10.5f, labels[i], false, m => m.ParentScene = root).gameObject).ToArray();
			// The dummy stands on the same spot as MenuBtn2 (again), in front of it at z −10.7,
			// and starts inactive.
			mng.DummyBtn = Box("DummyBtn", mng.MainMenus, 1.2f, -7, -10.7f, "dummy", 1.1f, 0.9f, false);
			mng.FallTape = Image("FallTape", null, 0, 6.5f, -10.1f, "tape", 0.2f, 0.4f).gameObject;
			mng.FallTape.tag = "Tape";
			// The tape is its own root, tagged "Tape", with three colours for TapeMng.
			mng.FallTape.AddComponent<TapeMng>().color = new Color32[] { new Color32(255, 80, 80, 255), new Color32(80, 200, 80, 255), new Color32(80, 80, 255, 255) };
			return root;
		}

		static GameObject SettingScene(GameObject howto)
		{
			var root = Box("SettingScene", null, 0, 0, -10, "settingBack");
			root.AddComponent<SettingMng>();
			string[] labels = { "bgm", "sound", "recording", "noAds", "howto", "review", "moreApps", "mail" };
			for (int i = 0; i < 8; i++)
			{
				// The buttons run downward from y 3.5 to −3.5, one unit apart.
				float y = 3.5f - i;
				// As in StartScene, wire runs inside Button, so i is still this button's index;
				// only howto, at index 4, gets another scene.
				var menu = Button<SettingMenu>("SettingBtn" + i, root, 0, y, -10.5f, labels[i], true, m => { m.SettingScene = root; m.OtherScene = i == 4 ? howto : null; });
				// For the first three buttons, OtherScene is replaced by an "On" image that
				// belongs to the button itself.
				if (i < 3) menu.OtherScene = Image("On", menu.gameObject, 1, y, -10.6f, "on", 0.4f, 0.4f).gameObject;
				if (i == 3) root.GetComponent<SettingMng>().NoAdsBtn = menu.gameObject;
			}
			Button<SettingMenu>("BackBtn", root, -2.6f, 5, -10.5f, "close", true, m => m.SettingScene = root, false);
			return root;
		}

		static GameObject HowtoScene()
		{
			// At z −12 this root is in front of the settings scene at −10, and both of its texts
			// start inactive.
			var root = Box("HowtoScene", null, 0, 0, -12, "howtoBack");
			var mng = root.AddComponent<HotoMng>();
			mng.TextEn = Image("TextEn", root, 0, 0, -12.1f, "howtoEN", 5, 8).gameObject;
			mng.TextJp = Image("TextJp", root, 0, 0, -12.1f, "howtoJP", 5, 8).gameObject;
			mng.TextEn.SetActive(false);
			mng.TextJp.SetActive(false);
			return root;
		}

		static GameObject ClctScene()
		{
			var root = Box("ClctScene", null, 0, 0, -8, "clctBack");
			var mng = root.AddComponent<ClctMng>();
			mng.Nums = nums;
			mng.Question = question;
			mng.MainMenus = Obj("MainMenus", root, 0, -7, -8.5f);
			string[] labels = { "back", "choose", "share" };
			mng.MenuBtns = Enumerable.Range(0, 3).Select(i => Button<ClctMenu>("ClctBtn" + i, mng.MainMenus, -1.2f + 1.2f * i, -7, -8.5f, labels[i], false, m => m.CollectScene = root).gameObject).ToArray();
			// Range(1, 2) gives i = 1 and 2, so DummyBtn0 and DummyBtn1 stand at x 0 and 1.2, on
			// the spots of ClctBtn1 and ClctBtn2, slightly in front of them, and start inactive.
			mng.DummyBtn = Enumerable.Range(1, 2).Select(i => Box("DummyBtn" + (i - 1), mng.MainMenus, -1.2f + 1.2f * i, -7, -8.6f, "dummy", 1.1f, 0.9f, false)).ToArray();
			mng.ClctList = Obj("CharaList", root, 2, 0, -8.05f, false);
			mng.ClctList.AddComponent<ClctListMove>().ClctScene = root;
			var list = mng.ClctList.AddComponent<BoxCollider2D>();
			list.size = new Vector2(1.4f, 80);
			// With a height of 80 and an offset of −39.6, the list's collider spans from 0.4 above
			// the list to 79.6 below it.
			list.offset = new Vector2(0, -39.6f);
			// All hundred slots start at the same point, (2, 0), showing question[0]; nothing here
			// spreads them out.
			mng.Clcts = Enumerable.Range(0, 100).Select(i => Image(Obj("Chara" + i, mng.ClctList, 2, 0, -8.1f), question[0]).gameObject).ToArray();
			mng.Chara = Image("ClctChara", root, 0, 1.8f, -8.2f, null).gameObject;
			mng.Chara.transform.localScale = new Vector3(1.8f, 1.8f, 1);
			mng.Info = Obj("Info", root, -1.1f, -0.5f, -8.2f, false);
			mng.SizeDigs = Digits("SizeDig", mng.Info, 3, -0.3f, -0.5f, -8.2f, 0.4f);
			mng.SpeedDigs = Digits("SpeedDig", mng.Info, 3, -0.3f, -1.1f, -8.2f, 0.4f);
			mng.Rank = Obj("Rank", root, -1.1f, 0.3f, -8.2f, false);
			mng.RankText = Image("RankText", mng.Rank, -1.1f, 0.3f, -8.2f, null);
			return root;
		}

		static GameObject TutorialScene()
		{
			var root = Box("TutorialScene", null, 0, 0, -9, "ttrlBack");
			var mng = root.AddComponent<TtrlMng>();
			// The Good sprite is attached to no renderer here; TtrlMng only holds it.
			mng.Good = new Sprite("good", 2, 0.6f);
			mng.Text = Image("Text", root, 0, 3, -9.1f, "ttrlText", 5, 0.6f).gameObject;
			mng.CharaObj = Obj("CharaObj", root, -1.5f, 0, -9.1f);
			mng.Chara = Obj("Chara", mng.CharaObj, -1.5f, 0, -9.1f);
			Image(mng.Chara, charas[0]);
			mng.Chara.AddComponent<Rigidbody2D>();
			var chara = mng.Chara.AddComponent<TtrlCharaMng>();
			chara.ttrlMng = mng;
			// The dash stands 0.6 left of the character, at x −1.5, and just behind it, and starts
			// disabled.
			chara.Dash = Image("Dash", mng.Chara, -2.1f, 0, -9.09f, "dash", 0.6f, 0.4f, false);
			chara.DashObj = chara.Dash.gameObject;
			mng.HandObj = Image("Hand", root, 1.8f, 1.6f, -9.6f, "hand", 0.6f, 0.6f).gameObject;
			mng.HandObj.SetActive(false);
			var point = Box("MovePoint1", root, 1.5f, 2, -9.1f, "point", 1, 1);
			// The tap point keeps its sprite but starts with its collider disabled, and its Keep
			// image starts disabled too.
			point.collider2D.enabled = false;
			var tap = point.AddComponent<TtrlTapMng>();
			tap.Chara = mng.Chara;
			tap.Hand = mng.HandObj;
			tap.Keep = Image("Keep", point, 1.5f, 2, -9.12f, "keep", 1, 1, false);
			// MovePoint[0] is a bare object with no sprite or collider; MovePoint[1] is the tap
			// point built above.
			mng.MovePoint = new[] { Obj("MovePoint0", root, 1.5f, 0, -9.1f), point };
			return root;
		}
	}
}
