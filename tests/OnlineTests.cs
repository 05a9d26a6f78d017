/*
 * Exercises the online side: Play Games sign-in, leaderboards and achievements, invitations,
 * matchmaking through MultiplayerLoading, and the World03 match run by GoogleRealTime. The test
 * acts as the remote side through PlayGamesPlatform.Instance and its RealTime client.
 * DeliverMessage, DeliverInvitation, PeerJoins and PeerLeaves inject events, and the client's sent
 * list records what the game sent. Message lays out a packet as a two-byte char type followed by
 * the raw bytes of each value, so the asserts read fields back with BitConverter at fixed offsets.
 * Match is the shared start of every match test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class OnlineTests : GameTest
{
	/// <summary>
	/// This is a property rather than a field, so each use sees the client the platform holds at
	/// that moment. Tests that check a room after leaving it keep their own reference first.
	/// </summary>
	static RealTimeClient Server { get { return PlayGamesPlatform.Instance.RealTime; } }

	static GooglePlayManager Manager()
	{
		Game.Start();
		return Game.Find<GooglePlayManager>();
	}

	/// <summary>
	/// BitConverter gives 2 bytes for the char, 4 for each int or float and 1 for a bool. For
	/// example, Message('S', 4, 1) is 2 + 4 + 4 = 10 bytes. A value of any other type fails the
	/// bool cast.
	/// </summary>
	static byte[] Message(char type, params object[] values)
	{
		List<byte> data = new List<byte>(BitConverter.GetBytes(type));
		foreach (object v in values)
			data.AddRange(v is int i ? BitConverter.GetBytes(i) : v is float f ? BitConverter.GetBytes(f) : BitConverter.GetBytes((bool)v));
		return data.ToArray();
	}

	// Into World03 through the quick game, with opponent p1 on the given car, up to the start.
	static GoogleRealTime Match(int peerCar = 2)
	{
		// The room needs 1.1 seconds to carry the player into World03. Then opponent p1 sends its
		// car id, and ten more seconds pass before the match is checked.
		Manager().QuickGameButton();
		Scenes.Run(1.1f);
		Server.DeliverMessage("p1", Message('I', peerCar));
		Scenes.Run(10);
		return Game.Find<GoogleRealTime>();
	}

	/// <summary>
	/// Each row is a name and a score out of 10. The tie test shows the rows are reordered, with
	/// the leader in row 0.
	/// </summary>
	static string Row(int i) { return GoogleRealTime.playerNamesTextArr[i].text + " " + GoogleRealTime.playerScoresTextArr[i].text; }

	[Fact]
	public void SignedInAtStartTheButtonsLogOutAndInAndShowTheBoards()
	{
		// Start leaves the player signed in, with the Play Games platform installed as
		// Social.Active. The login button toggles between signing out and signing in and relabels
		// itself each time.
		GooglePlayManager manager = Manager();
		PlayGamesPlatform games = PlayGamesPlatform.Instance;
		Assert.True(games.IsAuthenticated());
		Assert.Same(games, Social.Active);
		manager.LoginButton();
		Assert.Equal((false, "login"), (games.IsAuthenticated(), manager.loginButton.text));
		manager.LoginButton();
		Assert.Equal((true, "logout"), (games.IsAuthenticated(), manager.loginButton.text));
		manager.LeaderBoardButton();
		Assert.Equal("leaderboards", games.shownUI);
		manager.AchievementsButton();
		Assert.Equal("achievements", games.shownUI);
		// The score and the achievement increment are recorded under their ids. The progress value
		// is read back as a double, so it is compared with 4.0.
		GooglePlayManager.ReportMultiplayerToLeaderboard(3);
		GooglePlayManager.IncrementAchievement("ACHIEVEMENT_ID_TUNER", 4);
		Assert.Equal((3, 4.0), (games.scores["LEADERBOARD_BEST_MULTIPLAYER_POINTS_ID"], games.progress["ACHIEVEMENT_ID_TUNER"]));
	}

	[Fact]
	public void NotSignedInTheMatchButtonsShowTheErrorAndCancelHidesIt()
	{
		GooglePlayManager manager = Manager();
		PlayGamesPlatform.Instance.SignOut();
		// The error is hidden before each tap, so each of the three buttons must show it on its
		// own. None of them loads a scene or connects a room.
		foreach (Action tap in new Action[] { manager.QuickGameButton, manager.InviteButton, manager.SeeInvitationsButton })
		{
			manager.notLoggedInError.SetActive(false);
			tap();
			Program.Settle();
			Assert.True(manager.notLoggedInError.activeSelf);
		}
		Assert.Equal(("CarSelectionScene", false), (Application.loadedLevelName, Server.IsRoomConnected()));
		manager.CancelErrorButton();
		Assert.False(manager.notLoggedInError.activeSelf);
	}

	[Fact]
	public void AnAcceptedInvitationJoinsThroughMultiplayerLoading()
	{
		GooglePlayManager manager = Manager();
		// The second argument of DeliverInvitation is false here, which leaves the choice to the
		// player; the auto-accept test passes true.
		PlayGamesPlatform.Instance.DeliverInvitation(new Invitation("inv1", new Participant("p9", "Ann")), false);
		Assert.True(manager.invitationCanvas.activeSelf);
		Assert.Equal("Ann", manager.invitationSender.text);
		manager.AcceptInvitationButton();
		Program.Settle();
		Assert.Equal("MultiplayerLoading", Application.loadedLevelName);
		Assert.False(manager.invitationCanvas.activeSelf);
		Scenes.Run(1.1f);
		Assert.Equal("World03", Application.loadedLevelName);
		// Once in World03, the room holds the local participant "me" and the inviter, in that
		// order.
		Assert.Equal(new[] { "me", "p9" }, Server.GetConnectedParticipants().Select(p => p.ParticipantId));
	}

	[Fact]
	public void InvitationsAutoAcceptNameSomeoneDeclineAndComeFromTheInbox()
	{
		GooglePlayManager manager = Manager();
		// An inviter with no display name, or no inviter at all, is shown as "Someone". Ignoring
		// the invitation declines it by its id and connects nothing.
		PlayGamesPlatform.Instance.DeliverInvitation(new Invitation("inv1", new Participant("p9", null)), false);
		Assert.Equal("Someone", manager.invitationSender.text);
		manager.IgnoreInvitationButton();
		Assert.Equal(("inv1", false, false), (Server.declined, manager.invitationCanvas.activeSelf, Server.IsRoomConnected()));

		PlayGamesPlatform.Instance.DeliverInvitation(new Invitation("inv2", null), false);
		Assert.Equal("Someone", manager.invitationSender.text);
		// Opening the invitation inbox connects a room.
		manager.SeeInvitationsButton();
		Assert.True(Server.IsRoomConnected());

		manager = Manager();
		// An auto-accepted invitation never shows the canvas and still reaches World03 after 1.1
		// seconds.
		PlayGamesPlatform.Instance.DeliverInvitation(new Invitation("inv3", new Participant("p9", "Ann")), true);
		Assert.False(manager.invitationCanvas.activeSelf);
		Scenes.Run(1.1f);
		Assert.Equal("World03", Application.loadedLevelName);
	}

	[Fact]
	public void QuickGameLoadsMultiplayerLoadingThenTheRoomConnectsToWorld03()
	{
		GooglePlayManager manager = Manager();
		// Car 1 is chosen before the quick game, but the game is expected to go in with car 0. The
		// match is played on map 10, World03.
		CurrentPlay.selectedCar = 1;
		manager.QuickGameButton();
		Program.Settle();
		Assert.Equal("MultiplayerLoading", Application.loadedLevelName);
		Assert.True(Game.Find<MultiplayerLoading>().joiningCanvas.activeSelf);
		Assert.Equal(0, CurrentPlay.selectedCar);
		Scenes.Run(1.1f);
		Assert.Equal(("World03", 10), (Application.loadedLevelName, CurrentPlay.selectedMap));
	}

	[Fact]
	public void CancelOrTwentyFiveSecondsFailsLeavesTheRoomAndGoesBack()
	{
		Manager().InviteButton();
		RealTimeClient server = Server;
		// holdRooms keeps the room from connecting, so the loading scene waits. It is set before
		// Settle runs any frame.
		server.holdRooms = true;
		Program.Settle();
		MultiplayerLoading loading = Game.Find<MultiplayerLoading>();
		// Cancel swaps the joining canvas for the failed one. About two seconds later the room is
		// left and car selection is loaded.
		loading.CancelButton();
		Assert.True(loading.failedCanvas.activeSelf && !loading.joiningCanvas.activeSelf);
		Scenes.Run(2.1f);
		Assert.Equal(("CarSelectionScene", false), (Application.loadedLevelName, server.IsRoomConnected()));

		Manager().QuickGameButton();
		server = Server;
		server.holdRooms = true;
		// The timeout falls between 24.9 and 25.1 seconds. After it, the failed canvas leads back
		// within two seconds, as Cancel does.
		Scenes.Run(24.9f);
		Assert.False(Game.Find<MultiplayerLoading>().failedCanvas.activeSelf);
		Scenes.Run(0.2f);
		Assert.True(Game.Find<MultiplayerLoading>().failedCanvas.activeSelf);
		Scenes.Run(2);
		Assert.Equal(("CarSelectionScene", false), (Application.loadedLevelName, server.IsRoomConnected()));
	}

	[Fact]
	public void TheMatchSendsCarIdsSpawnsCarsSendsControlsAndScoresAtTheCone()
	{
		GoogleRealTime match = Match();
		// The first packet is the player's own car id, 'I' with car 0.
		Assert.Equal(Message('I', 0), Server.sent[0]);
		Assert.Equal("Car0(Clone)", CurrentPlay.currentCarTransform.name);
		Assert.Equal(match.respawnPoints[0].position, CurrentPlay.currentCarTransform.position);
		GameObject peer = GoogleRealTime.multiplayerCars.Single();
		// Peer car id 2 spawns OnlineCar2, whose input system is bound to participant p1.
		Assert.Equal(("OnlineCar2(Clone)", "p1"), (peer.name, peer.GetComponent<OnlineCarEngine>().onlineInputSystem.id));
		Assert.Equal(new[] { "You 0/10", "Opponent 1 0/10" }, new[] { Row(0), Row(1) });

		int sent = Server.sent.Count;
		Game.Find<GlobalInput>().touchInputGo();
		Host.Frame(Scenes.frame);
		byte[] controls = Server.sent.Last();
		// One frame with the throttle down sends one 'U' packet of 35 bytes. The float at offset
		// 2, right after the type, is the throttle, 1.
		Assert.Equal((sent + 1, 35, 'U', 1f), (Server.sent.Count, controls.Length, BitConverter.ToChar(controls, 0), BitConverter.ToSingle(controls, 2)));

		DriftConeTrigger cone = GoogleRealTime.driftCone.GetComponent<DriftConeTrigger>();
		Vector3 at = cone.transform.position;
		// A peer wheel entering the cone sends nothing, leaves the cone in place and does not
		// change the player's score.
		cone.OnTriggerEnter(peer.GetComponent<OnlineCarEngine>().wheelColFL);
		Assert.Equal((sent + 1, at, "You 0/10"), (Server.sent.Count, cone.transform.position, Row(0)));
		cone.OnTriggerEnter(Game.Hull());
		byte[] scored = Server.sent.Last();
		// An 'S' packet holds the new score as an int at offset 2 and the cone's new point index
		// at offset 6, and the cone is moved to that point.
		int newPos = BitConverter.ToInt32(scored, 6);
		Assert.Equal(('S', 1), (BitConverter.ToChar(scored, 0), BitConverter.ToInt32(scored, 2)));
		Assert.Equal(cone.conePoints[newPos].position, cone.transform.position);
		Assert.Equal("You 1/10", Row(0));
	}

	[Fact]
	public void AnUnknownCarIdGetsTheFirstOnlineCar()
	{
		// Car id 9 matches no online car, so the first one is used.
		Match(9);
		Assert.Equal("OnlineCar0(Clone)", GoogleRealTime.multiplayerCars.Single().name);
	}

	[Fact]
	public void ReachingTheGoalWinsTheMatchEvenOnATie()
	{
		GoogleRealTime match = Match();
		// The peer's 'S' packet of score 10 and point 2 moves the local cone to point 2 and puts
		// the opponent, at 10/10, in row 0.
		Server.DeliverMessage("p1", Message('S', 10, 2));
		Assert.Equal(match.m_driftCone.GetComponent<DriftConeTrigger>().conePoints[2].position, match.m_driftCone.transform.position);
		Assert.Equal("Opponent 1 10/10", Row(0));
		// With the score set to 9, one cone makes 10, a tie with the peer, and that still counts
		// as a win. The game sends 'F' with 10 and saves and reports one multiplayer point.
		GoogleRealTime.score = 9;
		GoogleRealTime.driftCone.GetComponent<DriftConeTrigger>().OnTriggerEnter(Game.Hull());
		Assert.Equal(("YOU WIN!", "YouWon the match"), (match.gameOverMsg.text, match.winnerName.text));
		Assert.True(match.gameOverCanvas.activeSelf && !match.playerCanvas.activeSelf);
		Assert.Equal(('F', 10), (BitConverter.ToChar(Server.sent.Last(), 0), BitConverter.ToInt32(Server.sent.Last(), 2)));
		Assert.Equal((1, 1L), (PlayerPrefs.GetInt("multiplayerPoints"), PlayGamesPlatform.Instance.scores["LEADERBOARD_BEST_MULTIPLAYER_POINTS_ID"]));
	}

	[Fact]
	public void APeersFinishWithAHigherScoreLosesTheMatch()
	{
		GoogleRealTime match = Match();
		// The peer scores 5 and finishes while the player still has 0, so the player loses and no
		// point is saved.
		Server.DeliverMessage("p1", Message('S', 5, 1));
		Server.DeliverMessage("p1", Message('F', 5));
		Assert.Equal(("YOU LOSE!", "Opponent 1Won the match"), (match.gameOverMsg.text, match.winnerName.text));
		Assert.Equal(0, PlayerPrefs.GetInt("multiplayerPoints"));
	}

	[Fact]
	public void APeerJoiningGetsACarAndLeavingEitherWayRemovesItAndLeaveRoomGoesBackAfterAVideo()
	{
		Match();
		GameObject peer = GoogleRealTime.multiplayerCars.Single();
		// A peer that joins after the start gets an input system and a car of its own. Each
		// departure is followed by a frame, after which both lists are empty and p1's car is
		// destroyed.
		Server.PeerJoins("p2", "Opponent 2");
		Assert.Equal(new[] { "p1", "p2" }, GoogleRealTime.inputSystems.Select(i => i.id));
		Assert.Equal(2, GoogleRealTime.multiplayerCars.Count);
		Server.PeerLeaves("p2", true);
		Host.Frame(Scenes.frame);
		Server.PeerLeaves("p1");
		Host.Frame(Scenes.frame);
		Assert.True(peer == null);
		Assert.Empty(GoogleRealTime.multiplayerCars);
		Assert.Empty(GoogleRealTime.inputSystems);

		RealTimeClient server = Server;
		int videos = Advertisement.shown;
		// Leaving the room shows one video and returns to car selection.
		Game.Find<GoogleRealTime>().LeaveRoomButton();
		Program.Settle();
		Assert.Equal((false, videos + 1, "CarSelectionScene"), (server.IsRoomConnected(), Advertisement.shown, Application.loadedLevelName));
	}

	[Fact]
	public void ShortMessagesAndAnOutOfRangeTankAreDropped()
	{
		Match();
		OnlineInputSystem input = GoogleRealTime.inputSystems.Single();
		// Each of the first three packets is shorter than its full form (35, 10 and 6 bytes), and
		// the 'G' packet names tank 7. All four are expected to be dropped, so the peer's
		// throttle, score and car id keep their values: car 2 from Match.
		Server.DeliverMessage("p1", Message('U', 1f, 1f, true, 1f, 2f, 3f, 4f, 5f).Take(34).ToArray());
		Server.DeliverMessage("p1", Message('S', 4, 1).Take(9).ToArray());
		Server.DeliverMessage("p1", Message('I', 1).Take(5).ToArray());
		Server.DeliverMessage("p1", Message('G', 7, 1));
		Assert.Equal((0f, 0, 2), (input.go, input.score, input.carIndex));
		// The full 6-byte 'I' packet is applied.
		Server.DeliverMessage("p1", Message('I', 1));
		Assert.Equal(1, input.carIndex);
	}

	[Fact]
	public void TheRemoteCarIsPulledToItsPoseAndFollowsItsInput()
	{
		Match(0);
		OnlineCarEngine peer = GoogleRealTime.multiplayerCars.Single().GetComponent<OnlineCarEngine>();
		// The asserts on torque, wheel angle and rear brake show that the first two floats are
		// throttle and steering and the bool is the hand brake. The first pose places the car at x
		// = 30 with a yaw of 90.
		Server.DeliverMessage("p1", Message('U', 1f, 1f, true, 30f, 0f, 0f, 0f, 90f, 0f, 0f));
		Host.Frame(Scenes.frame);
		Assert.Equal(new Vector3(30, 0, 0), peer.transform.position);
		Assert.Equal(90, peer.transform.rotation.eulerAngles.y, 2);
		// A pose 3 units further on moves the car by only 0.3 in one frame, so a pose pulls the
		// car toward it rather than setting it again.
		Server.DeliverMessage("p1", Message('U', 1f, 1f, true, 33f, 0f, 0f, 0f, 90f, 0f, 0f));
		Host.Frame(Scenes.frame);
		Assert.Equal(30.3f, peer.transform.position.x, 3);

		Assert.True(peer.wheelColFL.motorTorque > 0);
		// Car 0 drives its front wheels, so each front wheel gets half of drivenGear. The hand
		// brake puts 30000 on the rear wheels only.
		Assert.Equal((peer.drivenGear / 2, 0f), (peer.wheelColFL.motorTorque, peer.wheelColRL.motorTorque));
		Assert.Equal((0f, 30000f), (peer.wheelColFL.brakeTorque, peer.wheelColRR.brakeTorque));
		Scenes.Run(1);
		// After a second of full steering, the front wheel collider has turned to a yaw of 45.
		Assert.Equal(45, peer.wheelColFL.transform.localRotation.eulerAngles.y, 0);
		Server.DeliverMessage("p1", Message('U', -1f, 1f, true, 33f, 0f, 0f, 0f, 90f, 0f, 0f));
		Host.Frame(Scenes.frame);
		Assert.True(peer.wheelColFL.motorTorque < 0);
	}

	[Fact]
	public void AGasTankFillsTheCarMovesAndTellsThePeersAndFollowsAPeersMove()
	{
		GoogleRealTime match = Match();
		// The car is nearly empty before it takes tank 1, so the refill to fuelCapacity can be
		// seen.
		NewCarEngine car = CurrentPlay.currentCarTransform.GetComponent<NewCarEngine>();
		car.fuel = 0.1f;
		OnlineFuelTank tank = GoogleRealTime.gasTanks[1].GetComponent<OnlineFuelTank>();
		tank.OnTriggerEnter(Game.Hull());
		byte[] used = Server.sent.Last();
		int newPos = BitConverter.ToInt32(used, 6);
		// The 'G' packet holds the tank index at offset 2 and the tank's new point index at offset
		// 6, and the tank moves to that point.
		Assert.Equal((car.fuelCapacity, 1, 'G', 1), (car.fuel, CurrentPlay.gasTanks, BitConverter.ToChar(used, 0), BitConverter.ToInt32(used, 2)));
		Assert.NotEqual(0, newPos);
		Assert.Equal(tank.gasPoints[newPos].position, tank.transform.position);

		// A peer's 'G' packet moves the same tank to the point it names, here point 2.
		Server.DeliverMessage("p1", Message('G', 1, 2));
		Assert.Equal(tank.gasPoints[2].position, tank.transform.position);
	}
}
