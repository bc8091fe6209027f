/*
 * On Awake, disables the default control map and enables the UI map. The free-roam button, Rewired
 * cancel or Escape sets the platform presence, plays the select sound and fades to level 6 through
 * AutoFade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Rewired;

public class GarageMenuNavigation : MonoBehaviour
{
    void Awake()
    {
        ControlSchemeManager.EnableDefaultMap(false);
		ControlSchemeManager.EnableUIMap(true);
    }

    public void GoToFreeRoam()
    {
        Platform.Get().SetPresence("Free Roam");
        AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_GUI_SELECT);
        AutoFade.LoadLevel(6, 0.9F, 1F, Color.white);
    }

    private void Update(){
        if (ReInput.players.GetPlayer(0).GetButtonDown("UICancel") || Input.GetKeyDown(KeyCode.Escape))
        {
            GoToFreeRoam();
        }
    }
}
