/*
 * Main menu controller whose button handlers move the shared CameraMover between menu screens or
 * fade to the overworld scene. A static flag limits per-frame cheat polling to the top menu. Start
 * jumps straight to leaderboards when UIStateCache asks to return there after a replay.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuNavigation : MonoBehaviour {

	private CameraMover cameraMover;	
	/// <summary>
	/// Static, so it outlives this component across scene loads. Every screen handler except
	/// sign-in and overworld clears it, and only GoToMainMenu sets it back.
	/// </summary>
	public static bool IsInTopMainMenu = true;
	
	void Start () {
		// Cached before the leaderboard check below because GoToLeaderboards uses cameraMover.
		cameraMover = GameObject.Find ("Camera").GetComponent<CameraMover> ();
		CheatManager.ResetMainMenuCheats();
		if (UIStateCache.ReturnToMainMenuLeaderboardsAfterReplay) {
			GoToLeaderboards ();
		}
		SignedInCheck ();
	}
	
	void TaskOnClick() {
		print ("LANSAZO button?");
	}
	
	void Update() {
		if (IsInTopMainMenu) {
			CheatManager.UpdateMainMenuCheats();			
		}
	}

	void SignedInCheck() {}
	
	public void GoToOverworld() {
		print("LANSAZO - anything");
		SignedInCheck ();
		// Cleared so that a later Start of this component does not jump to leaderboards.
		UIStateCache.ReturnToMainMenuLeaderboardsAfterReplay = false;
		AutoFade.LoadLevel (6, 0.9f, 1, Color.white);
	}
	
	public void GoToLeaderboards() {
		// Set so that, when this scene starts again, Start reopens leaderboards.
		UIStateCache.ReturnToMainMenuLeaderboardsAfterReplay=true;
		cameraMover.MoveToLeaderboards ();
        LeaderboardScreenUpdater.Instance(true).OnEnterScreen();
        IsInTopMainMenu = false;
    }
	
	public void GoToSelectEvent() {
		SignedInCheck ();
		cameraMover.MoveToSelectEvent ();
		IsInTopMainMenu = false;
	}
	
	public void GoToGarage() {
		SignedInCheck ();
		cameraMover.MoveToSelectCar ();
		IsInTopMainMenu = false;
	}
	
	public void GoToSettings() {
		SignedInCheck ();
		cameraMover.MoveToSettings ();
		IsInTopMainMenu = false;
	}
	
	public void GoToControls() {
		SignedInCheck ();
		cameraMover.MoveToControls ();
		IsInTopMainMenu = false;
	}

	public void GoToCredits() {
		cameraMover.MoveToCredits ();
		IsInTopMainMenu = false;
	}

    public void GoToSignIn()
    {
        Platform.Get().SignIn();
    }

	public void GoToMainMenu() {
		cameraMover.MoveToMainMenu ();
		IsInTopMainMenu = true;
	}
	
	public void ExitGame() {
		Noodle.NoodleSingleton<Noodle.NoodleSocial>.Instance.ShowAchievements();
	}
}
