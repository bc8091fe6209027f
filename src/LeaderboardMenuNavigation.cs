/*
 * Button handlers for the leaderboard area. Most forward to the CameraMover found on the object
 * named Camera. GoToLeaderboards instead has the Noodle social singleton show the leaderboard
 * chosen in the assigned LeaderboardSelectOptions.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Noodle;

public class LeaderboardMenuNavigation : MonoBehaviour
{
    private CameraMover cameraMover;

    public LeaderboardSelectOptions lso;

    void Start()
    {
        cameraMover = GameObject.Find("Camera").GetComponent<CameraMover>();
    }

    public void GoToMainMenu()
    {
        cameraMover.MoveToMainMenu();
    }

    public void GoToChallenges()
    {
        cameraMover.MoveToChallenges();
    }

    public void GoToLeaderboards()
    {
        NoodleSingleton<NoodleSocial>.Instance.ShowLeaderboards(lso.getLeaderboard());
    }

    public void GoToSelectEvent()
    {
        cameraMover.MoveToSelectEvent();
    }

    public void GoToSelectCar()
    {
        cameraMover.MoveToSelectCar();
    }
}
