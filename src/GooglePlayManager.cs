/*
 * Sets up Google Play Games in Start with saved games and an invitation handler, then tries to
 * sign in and ignores the result. Menu buttons start quick or invited real-time matches; while
 * signed out they show an error panel instead. Other buttons accept, decline or browse invitations
 * and toggle sign-in. Static helpers post scores and achievement progress through Unity's Social
 * API and discard the success flag.
 */
using UnityEngine;
using GooglePlayGames;
using UnityEngine.UI;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;


public class GooglePlayManager : MonoBehaviour {

	public Text loginButton;

	/// <summary>
	/// Passed as the minimum and maximum opponent counts to the invitation screen.
	/// </summary>
	const int MinOppenents = 1, MaxOppenents = 3;
	const int GameVariant = 0;

 
    /// <summary>
    /// Holds the latest invitation that was not auto-accepted, so the Accept and Ignore buttons act
    /// on it. A newer invitation replaces it.
    /// </summary>
    Invitation mIncomingInvitation;
    public GameObject invitationCanvas;
    public Text invitationSender;
    public RealTimeListener listener;

    public GameObject notLoggedInError;




    void Start () {
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.WithInvitationDelegate(OnInvitationRecieved)
			.Build();

		// The configuration must be set before Activate, which makes this platform the one behind
		// the Social calls.
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();

		Social.localUser.Authenticate ((bool success) => {
		});
	}


	public void OnInvitationRecieved(Invitation invitation, bool shouldAutoAccept){
		// An auto-accepted invitation joins at once without showing the canvas. Otherwise the
		// invitation is stored and the canvas shows the inviter's display name, or "Someone" if
		// there is none.
		if (shouldAutoAccept){
			PlayGamesPlatform.Instance.RealTime.AcceptInvitation(invitation.InvitationId, listener);
		}
		else{
			mIncomingInvitation = invitation;
            invitationSender.text = ((mIncomingInvitation.Inviter != null) && (mIncomingInvitation.Inviter.DisplayName != null))? mIncomingInvitation.Inviter.DisplayName : "Someone";
            invitationCanvas.SetActive(true);
		}
	}

	public void QuickGameButton(){

		if (PlayGamesPlatform.Instance.IsAuthenticated()) { 
            MultiplayerLoading.gameMode = 1;
            Application.LoadLevel("MultiplayerLoading");
            // Asks for automatching with 1 to 3 opponents in variant 0, and the listener receives
            // the room events.
            PlayGamesPlatform.Instance.RealTime.CreateQuickGame(1, 3, GameVariant, listener);
		} else {
            notLoggedInError.SetActive(true);
        }

	}

	public void InviteButton(){
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        { 
            MultiplayerLoading.gameMode = 2;
            Application.LoadLevel("MultiplayerLoading");
            PlayGamesPlatform.Instance.RealTime.CreateWithInvitationScreen(MinOppenents, MaxOppenents, GameVariant, listener);
		} else {
            notLoggedInError.SetActive(true);
        }
	}

	public void AcceptInvitationButton(){

		PlayGamesPlatform.Instance.RealTime.AcceptInvitation(mIncomingInvitation.InvitationId, listener);
		Application.LoadLevel("MultiplayerLoading");
		invitationCanvas.SetActive(false);
	}

	public void SeeInvitationsButton(){

		if (PlayGamesPlatform.Instance.IsAuthenticated()){
			PlayGamesPlatform.Instance.RealTime.AcceptFromInbox(listener);

		} else {
            notLoggedInError.SetActive(true);
        }
	}

    public void CancelErrorButton() {
        notLoggedInError.SetActive(false);
    }

	public void IgnoreInvitationButton(){
		PlayGamesPlatform.Instance.RealTime.DeclineInvitation(mIncomingInvitation.InvitationId);
		invitationCanvas.SetActive(false);
	}


	public void LoginButton(){		
		// Signing in changes the label only on success, while signing out changes it at once.
		if (!Social.Active.localUser.authenticated) {
			Social.localUser.Authenticate ((bool success) => {
				if(success){
					loginButton.text = "logout";
				}
			});

		} else {
			PlayGamesPlatform.Instance.SignOut();
			loginButton.text = "login";
		}
	}

	public void LeaderBoardButton(){
		Social.Active.ShowLeaderboardUI ();
	}

	public void AchievementsButton(){
		Social.Active.ShowAchievementsUI ();
	}

	/// <summary>
	/// These helpers are static so any script can call them. Each callback ignores success, so a
	/// failed report goes unnoticed.
	/// </summary>
	public static void ReportScoreToLeaderboard(int driftScore){		
		Social.ReportScore (driftScore, "LEADERBOARD_BEST_DRIFT_SCORE_ID", (bool success) => {
		});
	}

	public static void ReportGoldToLeaderboard(int gold){		
		Social.ReportScore (gold, "LEADERBOARD_BEST_RICH_ID", (bool success) => {
		});
	}

	public static void ReportMultiplayerToLeaderboard(int points){		
		Social.ReportScore (points, "LEADERBOARD_BEST_MULTIPLAYER_POINTS_ID", (bool success) => {
		});
	}


	public static void IncrementAchievement(string id,int value){
		Social.ReportProgress (id, value, (bool success) => {
		});

	}

	public static void UnlockAchievement(string id){
		// A progress value of 100.0 marks the achievement as complete.
		Social.ReportProgress (id, 100.0, (bool success) => {
		});
	
	}


}
