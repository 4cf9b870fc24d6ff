/*
 * Runs a PlatformServer on a free loopback port with a temporary folder for files, starts the game
 * with "Gamestick" and that address, and checks highscores, score submission, service calls
 * through ZaldaVoServices and downloads. Serving starts the server and returns the fixture so
 * Rival can be chained, and Dispose stops the server if one was started. Rival and Get talk to the
 * server over plain HTTP the way another device would, so the game sees data it did not write.
 * Service results arrive as events on ZaldaVoServices.events, so tests subscribe, make the call,
 * then poll with host.Until until a handler has fired.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using LanreTro;
using Play;
using UnityEngine;
using Xunit;

public class PlatformTests : System.IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own port and folder.
	/// </summary>
	readonly int port = FreePort();
	readonly string folder = Directory.CreateTempSubdirectory("platform").FullName;
	PlatformServer.Server server;
	string Address { get { return "127.0.0.1:" + port; } }

	/// <summary>
	/// Binding to port 0 lets the operating system pick an unused port, which is read back and
	/// released for the server to take.
	/// </summary>
	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int free = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return free;
	}

	PlatformTests Serving()
	{
		// The folder is handed to the server, which serves the files written into it.
		server = PlatformServer.Server.Start(port, folder);
		return this;
	}

	public void Dispose() { if (server != null) server.Stop(); }

	/// <summary>
	/// Blocks on the result, as the tests are synchronous.
	/// </summary>
	string Get(string path) { return new HttpClient().GetStringAsync("http://" + Address + path).Result; }

	/// <summary>Another device connects and keeps a score, as its own game would.</summary>
	void Rival(int score)
	{
		// The connect reply is JSON whose "sid" is the session id used by the next request.
		string sid = (string)LitJson.JsonMapper.ToObject(Get("/api/rest/connect/stick/stick/rival/view.json?uiversion=1"))["sid"];
		// The session id travels as a jsessionid path parameter, not a query value.
		Get("/api/rest/game/climber/save-score/" + score + "/extend/view.json;jsessionid=" + sid + "?data=0");
	}

	[Fact]
	public void GamestickHighscorePanelShowsTheTop50AndSwitchesAndScrolls()
	{
		// The rival's score of 300 is stored before the game starts, so it must appear as the top
		// row.
		Serving().Rival(300);
		Host host = Game.AtMainMenu("Gamestick", Address);
		host.Run("hover main_menu_btn/highscore");
		// The list loads asynchronously, so polling waits for the first row; the extra 0.1 s lets
		// the loading indicator go away.
		host.Until(() => host.Show().Contains("row 1"));
		host.Wait(0.1f);
		Assert.Contains("label HighscoreHeadline: Top 50", host.Screen());
		Assert.Contains("row 1 rival 300m", host.Screen());
		Assert.DoesNotContain("loadingIndicatorLabel", host.Screen());
		host.Run("click HighscorePanel/right");
		// Right opens NearestPanel on top of the highscore panel rather than replacing it.
		Assert.Equal(new[] { "MainMenuPanel", "HighscorePanel", "NearestPanel" }, host.Panels());
		Assert.Contains("label HighscoreHeadline: Near you", host.Screen());
		// Left returns to Top 50, and holding the right stick up must scroll the list.
		host.Run("click HighscorePanel/left", "axis RightStickY 1", "wait 0.1");
		Assert.Contains("label HighscoreHeadline: Top 50", host.Screen());
		Assert.True(host.GM.HighscoreScrollbar.scrollValue > 0);
	}

	[Fact]
	public void PcHighscorePanelSpinsThenShowsTheConnectionErrorAfterTheTimeout()
	{
		Host host = Game.AtMainMenu();
		// Without Gamestick settings, at 9.5 s the spinner has turned and no error is shown yet;
		// by 10.1 s the error appears, so the timeout falls between the two.
		host.Run("hover main_menu_btn/highscore", "wait 9.5");
		Assert.NotEqual(Quaternion.identity.w, host.GM.loadingIndicator1.transform.localRotation.w);
		Assert.DoesNotContain("HighscorePanelConnectionError", host.Screen());
		host.Wait(0.6f);
		Assert.Contains("label HighscorePanelConnectionError: No connection to the server.", host.Screen());
	}

	[Fact]
	public void UnreachablePlatformReachesOnDatabaseFailedAndTheConnectionError()
	{
		// Serving is not called, so nothing listens on the address.
		Host host = Game.New("Gamestick", Address);
		var failures = new List<string>();
		// Subscribed before startup so failures from the first requests are counted.
		ZaldaVoServices.events.OnDatabaseFailed += failures.Add;
		host.Run("key space", "wait 0.2", "key space", "wait 0.2", "key a", "hover main_menu_btn/highscore");
		// Two failed database calls are expected before the menu can show its error.
		host.Until(() => failures.Count == 2);
		Assert.Equal(2, failures.Count);
		host.Wait(10);
		Assert.Contains("label HighscorePanelConnectionError", host.Screen());
	}

	[Fact]
	public void ANewBestHeightIsSubmittedToTheLeaderboardOnASinglePlayerDeath()
	{
		Serving().Rival(10);
		Host host = Game.Climbing(0, Game.AtMainMenu("Gamestick", Address));
		host.Run("wait 1", "hit electro");
		// Waits until no WWW request is still pending so the score has reached the server.
		host.Until(() => WWW.Pending == 0);
		string top = Get("/api/rest/game/climber/leadrboard/top50/view.json");
		// The player's device id is listed with the stored localHighscore.
		Assert.Contains("\"userPlayTag\":\"" + host.GM.GameStickObject.DeviceID + "\",\"score\":" + PlayerPrefs.GetInt("localHighscore"), top);
		// The rival's 10 drops to position 2, so the submitted height must be higher.
		Assert.Contains("\"position\":2,\"userPlayTag\":\"rival\"", top);
	}

	[Fact]
	public void ConnectGivesTheSessionAndAchievementsStateAndEventsGoThroughTheService()
	{
		Serving();
		var heard = new List<string>();
		// Attached before the host starts; the expected list has no entry for it, so handlers from
		// before the game starts must not fire.
		ZaldaVoServices.events.OnAchievementGetAllAchievementsSuccess += a => heard.Add("an earlier game's handler");
		Host host = Game.AtMainMenu("Gamestick", Address);
		// The session id must be 32 upper-case hex characters.
		Assert.Matches("^[0-9A-F]{32}$", host.GM.GameStickObject.SessionID);
		ZaldaVoServices.events.OnAchievementSetAchievementCompleteSuccess += r => heard.Add("completed");
		ZaldaVoServices.events.OnAchievementGetAllAchievementsSuccess += a => heard.Add("owned " + a.body[0]["id"]);
		ZaldaVoServices.events.OnGameSaveStateSuccess += r => heard.Add("saved");
		ZaldaVoServices.events.OnGameLoadStateSuccess += s => heard.Add("loaded " + s.body);
		ZaldaVoServices.events.OnAnalyticsGameEventSuccess += r => heard.Add("event");
		foreach (var (call, args) in new[] { (ServiceCalls.Achievement_SetAchievementComplete, new object[] { "7" }), (ServiceCalls.Achievement_GetAllAchievements, null),
			(ServiceCalls.Game_SaveState, new object[] { "level-3" }), (ServiceCalls.Game_LoadState, null), (ServiceCalls.Analytics_GameEvent, new object[] { "height=120", "climb" }) })
		{
			// Waiting for one more entry after each call keeps the calls in order, so the final
			// list checks both results and order.
			int before = heard.Count;
			ZaldaVoServices.Service.Call(call, args);
			host.Until(() => heard.Count > before);
		}
		Assert.Equal(new[] { "completed", "owned 7", "saved", "loaded level-3", "event" }, heard);
		// The server records the game event with its key=value argument as a map.
		Assert.Contains("climb HashMap{height=120}", server.GameEvents);
	}

	[Fact]
	public void InAppItemsAreNoneAndAPurchaseIsAnsweredUnpaid()
	{
		Serving();
		Host host = Game.AtMainMenu("Gamestick", Address);
		var heard = new List<string>();
		ZaldaVoServices.events.OnInAppPurchaseGetItemsForPurchaseSuccess += i => heard.Add("for sale " + i.body.Count);
		ZaldaVoServices.events.OnInAppPurchaseGetPurchasedItemsSuccess += i => heard.Add("owned " + i.body.Count);
		ZaldaVoServices.events.OnInAppPurchasePurchaseItemSuccess += paid => heard.Add("paid " + paid);
		ZaldaVoServices.events.OnDatabaseFailed += f => heard.Add("failed " + f);
		foreach (string call in new[] { ServiceCalls.InAppPurchase_GetItemsForPurchase, ServiceCalls.InAppPurchase_GetPurchasedItems, ServiceCalls.InAppPurchase_PurchaseItem, ServiceCalls.InAppPurchase_GetPurchasedItemURL })
		{
			int before = heard.Count;
			ZaldaVoServices.Service.Call(call, "gems");
			host.Until(() => heard.Count > before);
		}
		// Item lists come back empty, the purchase is answered as not paid, and the URL request
		// fails with 404.
		Assert.Equal(new[] { "for sale 0", "owned 0", "paid False", "failed 404 Not Found" }, heard);
	}

	[Fact]
	public void DownloadsAreSavedUnderThePersistentDataPath()
	{
		Serving();
		// Files put in the served folder become downloadable at the same name.
		File.WriteAllBytes(Path.Combine(folder, "level.pack"), new byte[] { 1, 2, 3 });
		File.WriteAllText(Path.Combine(folder, "notes.txt"), "hello");
		Host host = Game.AtMainMenu("Gamestick", Address);
		var saved = new List<string>();
		ZaldaVoServices.events.OnDownloadSuccess += (url, path) => saved.Add(path);
		ZaldaVoServices.Service.Call(ServiceCalls.DownloadPackage, "http://" + Address + "/level.pack");
		ZaldaVoServices.Service.Call(ServiceCalls.DownloadResource, "http://" + Address + "/notes.txt");
		host.Until(() => saved.Count == 2);
		Assert.Empty(Engine.Errors);
		Assert.Equal(new[] { "level.pack", "notes.txt" }, saved.Select(Path.GetFileName).OrderBy(n => n));
		// Both downloads go straight into persistentDataPath, not a subfolder.
		Assert.All(saved, path => Assert.Equal(Application.persistentDataPath, Path.GetDirectoryName(path)));
		Assert.Equal("hello", File.ReadAllText(saved.Single(p => p.EndsWith(".txt"))));
	}

	[Fact]
	public void ADownloadThatIsMissingOrCannotBeWrittenIsReportedAsFailed()
	{
		Serving();
		string data = Directory.CreateTempSubdirectory("data").FullName;
		File.WriteAllText(Path.Combine(folder, "taken.pack"), "level");
		// A directory with the download's name blocks the file from being written there.
		Directory.CreateDirectory(Path.Combine(data, "taken.pack"));
		Host host = Game.AtMainMenu("Gamestick", Address, data);
		var heard = new List<string>();
		ZaldaVoServices.events.OnDownloadSuccess += (url, path) => heard.Add("saved " + path);
		ZaldaVoServices.events.OnDownloadFailed += (url, message) => heard.Add("failed " + message);
		ZaldaVoServices.Service.Call(ServiceCalls.DownloadResource, "http://" + Address + "/missing.pack");
		host.Until(() => heard.Count == 1);
		ZaldaVoServices.Service.Call(ServiceCalls.DownloadPackage, "http://" + Address + "/taken.pack");
		host.Until(() => heard.Count == 2);
		// A missing file reports the HTTP status; a write failure reports the target path.
		Assert.Equal(new[] { "failed 404 Not Found", "failed " + Path.Combine(data, "taken.pack") }, heard);
		// A failed download must leave no file behind.
		Assert.False(File.Exists(Path.Combine(data, "missing.pack")));
	}
}
