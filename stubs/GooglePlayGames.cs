// Stand-in for Google Play Games (a sign-in service and a game's real-time server, not rebuilt).
// Sign-in succeeds. A room asked for is set up by the stand-in server a second of game time later,
// not inside the call: it fills the room with stand-in opponents, then calls OnRoomSetupProgress and
// OnRoomConnected(true). IsRoomConnected answers whether the client is in a room. Messages sent are
// kept; the server's side delivers invitations and peers' messages and makes peers join and leave.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesClientConfiguration
	{
		internal Action<Invitation, bool> invitationDelegate;

		public class Builder
		{
			readonly PlayGamesClientConfiguration config = new PlayGamesClientConfiguration();

			/// <summary>
			/// The saved-games option is dropped in this stub, unlike the plug-in, where it enables
			/// saved games for the client.
			/// </summary>
			public Builder EnableSavedGames() { return this; }

			public Builder WithInvitationDelegate(Action<Invitation, bool> invitationDelegate)
			{
				config.invitationDelegate = invitationDelegate;
				return this;
			}

			public PlayGamesClientConfiguration Build() { return config; }
		}
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Participant
	{
		public string ParticipantId { get; private set; }
		public string DisplayName { get; private set; }

		public Participant(string participantId, string displayName)
		{
			ParticipantId = participantId;
			DisplayName = displayName;
		}
	}

	public class Invitation
	{
		public string InvitationId { get; private set; }
		public Participant Inviter { get; private set; }

		public Invitation(string invitationId, Participant inviter)
		{
			InvitationId = invitationId;
			Inviter = inviter;
		}
	}

	public interface RealTimeMultiplayerListener
	{
		void OnRoomSetupProgress(float percent);
		void OnRoomConnected(bool success);
		void OnLeftRoom();
		void OnParticipantLeft(Participant participant);
		void OnPeersConnected(string[] participantIds);
		void OnPeersDisconnected(string[] participantIds);
		void OnRealTimeMessageReceived(bool isReliable, string senderId, byte[] data);
	}

	public class RealTimeClient
	{
		// Drives the server from the player loop, as the plug-in's own helper object does.
		class Server : MonoBehaviour
		{
			void Update() { PlayGamesPlatform.Instance.RealTime.SetUp(); }
		}

		readonly Participant self = new Participant("me", "You");
		readonly List<Participant> peers = new List<Participant>();
		RealTimeMultiplayerListener listener;
		bool inRoom, connected;
		float readyAt;
		Server server;
		internal Invitation invitation;

		// The server's side: rooms never fill while holdRooms is set; what was sent, and declined.
		public bool holdRooms;
		public readonly List<byte[]> sent = new List<byte[]>();
		public string declined;

		void Join(RealTimeMultiplayerListener roomListener, Participant[] opponents)
		{
			listener = roomListener;
			peers.Clear();
			peers.AddRange(opponents);
			inRoom = true;
			connected = false;
			readyAt = Time.time + 1;
			if (server == null)
			{
				server = new GameObject("PlayGamesServer").AddComponent<Server>();
				UnityEngine.Object.DontDestroyOnLoad(server);
			}
		}

		void SetUp()
		{
			if (inRoom && !connected && !holdRooms && Time.time >= readyAt)
			{
				connected = true;
				listener.OnRoomSetupProgress(100);
				listener.OnRoomConnected(true);
			}
		}

		static Participant[] Opponents(int count)
		{
			Participant[] found = new Participant[Math.Max(count, 1)];
			for (int i = 0; i < found.Length; i++)
				found[i] = new Participant("p" + (i + 1), "Opponent " + (i + 1));
			return found;
		}

		/// <summary>
		/// maxOpponents and variant are ignored in this stub, unlike the plug-in, which uses them
		/// to match players; the room gets minOpponents opponents, and at least one.
		/// </summary>
		public void CreateQuickGame(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener)
		{
			Join(listener, Opponents(minOpponents));
		}

		/// <summary>
		/// No invitation screen appears in this stub, unlike the plug-in, where the player picks
		/// whom to invite; the room is joined at once.
		/// </summary>
		public void CreateWithInvitationScreen(int minOpponents, int maxOpponents, int variant, RealTimeMultiplayerListener listener)
		{
			Join(listener, Opponents(minOpponents));
		}

		public void AcceptInvitation(string invitationId, RealTimeMultiplayerListener listener)
		{
			Participant inviter = invitation != null && invitation.InvitationId == invitationId ? invitation.Inviter : null;
			Join(listener, inviter == null ? Opponents(1) : new[] { inviter });
			invitation = null;
		}

		/// <summary>
		/// No inbox opens in this stub, unlike the plug-in, which shows the invitations to pick
		/// from; the invitation held is accepted, and nothing happens when there is none.
		/// </summary>
		public void AcceptFromInbox(RealTimeMultiplayerListener listener)
		{
			if (invitation != null)
				AcceptInvitation(invitation.InvitationId, listener);
		}

		public void DeclineInvitation(string invitationId)
		{
			declined = invitationId;
			invitation = null;
		}

		public void LeaveRoom()
		{
			if (!inRoom)
				return;
			inRoom = connected = false;
			peers.Clear();
			listener.OnLeftRoom();
		}

		public bool IsRoomConnected() { return inRoom; }

		public void SendMessageToAll(bool reliable, byte[] data)
		{
			if (connected)
				sent.Add(data);
		}

		public List<Participant> GetConnectedParticipants()
		{
			List<Participant> all = new List<Participant>();
			if (connected)
			{
				all.Add(self);
				all.AddRange(peers);
			}
			return all;
		}

		public Participant GetSelf() { return self; }

		public Participant GetParticipant(string participantId)
		{
			return participantId == self.ParticipantId ? self : peers.Find(p => p.ParticipantId == participantId);
		}

		// The server's side: a peer's message, a peer joining, and a peer disconnecting or (left) leaving the room.
		public void DeliverMessage(string senderId, byte[] data) { listener.OnRealTimeMessageReceived(true, senderId, data); }

		public void PeerJoins(string participantId, string displayName)
		{
			peers.Add(new Participant(participantId, displayName));
			listener.OnPeersConnected(new[] { participantId });
		}

		public void PeerLeaves(string participantId, bool left = false)
		{
			Participant peer = GetParticipant(participantId);
			peers.Remove(peer);
			if (left)
				listener.OnParticipantLeft(peer);
			else
				listener.OnPeersDisconnected(new[] { participantId });
		}
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform instance;
		PlayGamesClientConfiguration config;
		bool signedIn;

		public static bool DebugLogEnabled;

		// The service's side: what was reported, and which board was last shown.
		public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		public string shownUI;

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public RealTimeClient RealTime { get; private set; } = new RealTimeClient();

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
			instance.config = configuration;
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public bool IsAuthenticated() { return signedIn; }

		public void SignOut() { signedIn = false; }

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return signedIn; } }

		public void Authenticate(Action<bool> callback)
		{
			signedIn = true;
			callback(true);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
				scores[board] = score;
			callback(signedIn);
		}

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			if (signedIn)
				progress[achievementID] = value;
			callback(signedIn);
		}

		public void ShowLeaderboardUI() { shownUI = "leaderboards"; }

		public void ShowAchievementsUI() { shownUI = "achievements"; }

		// The server's side: an invitation arrives.
		public void DeliverInvitation(Invitation invitation, bool shouldAutoAccept)
		{
			RealTime.invitation = invitation;
			if (config != null && config.invitationDelegate != null)
				config.invitationDelegate(invitation, shouldAutoAccept);
		}
	}
}
