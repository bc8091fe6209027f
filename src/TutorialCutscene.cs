/*
 * Plays the first-run drift tutorial: a figure rises from the ground, the player taps through a
 * list of localized lines, the figure sinks, the touch controls slide in and two instruction texts
 * fade in. Play stores the scene positions as targets, hides the controls, drops the figure 30
 * units and starts FSM. FSM waits on Move, GoThroughText and FadeTextIn in turn, so each step ends
 * before the next begins. isAnimating stays true from Play until FSM finishes, and WorldManager
 * holds off player updates while it is set. SkipCutscene hides the tutorial objects instead.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
public class TutorialCutscene : MonoBehaviour {
	/// <summary>
	/// Lines shown one at a time, filled by InitText; textIndex is the one on screen.
	/// </summary>
	private List<string> textList;
	private int textIndex;
	private Text cutsceneText;

	public GameObject Buddah;
	public ParticleSystem smoke;
	
	private Transform LeftControls;
	private Transform RightControls;
	private Vector3 LeftControlsTargetPosition;
	private Vector3 RightControlsTargetPosition;
	public GameObject PC_Controls_Left;
	public GameObject PC_Controls_Right;
	public GameObject PS4_Controls_Left;
	public GameObject PS4_Controls_Right;
	public GameObject Xbone_Controls_Left;
	public GameObject Xbone_Controls_Right;
	public GameObject Mobile_Controls_Left;
	public GameObject Mobile_Controls_Right;

	private Vector3 BuddahTargetPosition;
	private Vector3 BuddahInitialPosition;

	public TextMesh Instruction1;
	public TextMesh Instruction2;
	
    public bool isAnimating;

    public void Play() {
    	Debug.Log("Play tutorial cutscene");
    	textIndex = 0;
    	cutsceneText = GameObject.Find("CameraAnimationOverlay/SafeRegionScale/Text").GetComponent<Text>();
        InitText();
    	cutsceneText.text = string.Empty;
    	DisplayPlatformSpecificControls();
    	// The targets are read before the controls are pushed aside, so Move can slide them back
    	// to where the scene placed them.
    	LeftControlsTargetPosition = LeftControls.position;	
		RightControlsTargetPosition = RightControls.position;
		// With a touch scheme the left set starts 140 units further left and the right set 140
		// further right; with a controller FSM never shows them again.
		if (TouchControlToggler.scheme != TouchControlToggler.ControlScheme.Controller) {
			LeftControls.position = new Vector3 (LeftControls.position.x - 140, LeftControls.position.y, LeftControls.position.z);					
			RightControls.position = new Vector3 (RightControls.position.x + 140, RightControls.position.y, RightControls.position.z);
		}
		LeftControls.gameObject.SetActive(false);					
		RightControls.gameObject.SetActive(false);
		BuddahTargetPosition = Buddah.transform.position;
		// The figure starts 30 units below its scene position and rises back up to it.
		BuddahInitialPosition = new Vector3(BuddahTargetPosition.x, BuddahTargetPosition.y - 30, BuddahTargetPosition.z);
		Buddah.transform.position = BuddahInitialPosition;
		// Both materials start fully transparent for FadeTextIn, so only the material alpha keeps
		// Instruction1 hidden even though its text colour alpha is set to 1.
		Instruction1.GetComponent<Renderer> ().material.color = new Color(Instruction1.GetComponent<Renderer> ().material.color.r, Instruction1.GetComponent<Renderer> ().material.color.g, Instruction1.GetComponent<Renderer> ().material.color.b, 0);
		Instruction2.GetComponent<Renderer> ().material.color = new Color(Instruction2.GetComponent<Renderer> ().material.color.r, Instruction2.GetComponent<Renderer> ().material.color.g, Instruction2.GetComponent<Renderer> ().material.color.b, 0);
		Instruction1.color = new Color(Instruction1.GetComponent<Renderer> ().material.color.r, Instruction1.GetComponent<Renderer> ().material.color.g, Instruction1.GetComponent<Renderer> ().material.color.b, 1);
		isAnimating = true;
		StartCoroutine(FSM());
    }

    /// <summary>
    /// Picks the mobile sets whatever the platform and hides the PC, PS4 and Xbone sets.
    /// </summary>
    private void DisplayPlatformSpecificControls() {
		LeftControls = Mobile_Controls_Left.transform;
		RightControls = Mobile_Controls_Right.transform;
		PC_Controls_Left.SetActive(false);
		PC_Controls_Right.SetActive(false);
		PS4_Controls_Left.SetActive(false);
		PS4_Controls_Right.SetActive(false);
		Xbone_Controls_Left.SetActive(false);
		Xbone_Controls_Right.SetActive(false);
    }

    private void InitText() {
        textList = new List<string>();
        textList.Add(Localization.getString("txt_Hello1"));
        textList.Add(Localization.getString("txt_You1"));
        textList.Add(Localization.getString("txt_drifting"));
        textList.Add(Localization.getString("txt_let"));
        textList.Add(Localization.getString("txt_drifting1"));
        textList.Add(Localization.getString("txt_by"));
        textList.Add(Localization.getString("txt_who"));
        textList.Add(Localization.getString("txt_so"));
        textList.Add(Localization.getString("txt_becoming"));
        textList.Add(Localization.getString("txt_will"));

        textList.Add(Localization.getString("txt_and"));
        textList.Add(Localization.getString("txt_the18"));
        textList.Add(Localization.getString("txt_you"));
        textList.Add(Localization.getString("txt_now"));
    }

    /// <summary>
    /// The fixed waits add up to 0.9, 0.3 and 0.2 s before a 5 s rise; the text step waits on input
    /// with no time limit.
    /// </summary>
    IEnumerator FSM()
    {
    	cutsceneText.enabled = true;
    	WorldManager.playerManager.UpdatePaused();
        GameObject.Find("CameraAnimationOverlay").GetComponent<LetterboxingAnimation>().Show();
    	yield return new WaitForSeconds (0.9f);
    	ControlSchemeSelector.i.hide();
    	WorldManager.playerManager.MuteAllAudioSources();
    	smoke.Play();
    	yield return new WaitForSeconds (0.3f);
    	AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_TUTORIAL_STONE_GRIND);
    	yield return new WaitForSeconds (0.2f);
    	yield return StartCoroutine(Move(Buddah.transform, BuddahTargetPosition, 5.0f));
        cutsceneText.text = Localization.getString (textList [textIndex]);
    	WorldManager.playerManager.MuteAllAudioSources();
        yield return StartCoroutine(GoThroughText());
        AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_TUTORIAL_OVER_STINGER);
    	smoke.Play();
        // The sink ends before the 2.7 s wait starts, so there is a pause before the figure is
        // disabled.
        yield return StartCoroutine(Move(Buddah.transform, BuddahInitialPosition, 2.5f));
        yield return new WaitForSeconds (2.7f);
        Buddah.SetActive (false);

        // Only access if Touch controls enabled 
		if (TouchControlToggler.scheme != TouchControlToggler.ControlScheme.Controller) {
			LeftControls.gameObject.SetActive(true);
			RightControls.gameObject.SetActive(true);
	    	// The two sets slide in one after the other, 0.8 s each, with a sound after each
	    	// lands.
	    	yield return StartCoroutine(Move(LeftControls, LeftControlsTargetPosition));
	    	AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BOOM);
	    	yield return StartCoroutine(Move(RightControls, RightControlsTargetPosition));
	    	AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_BOOM);
		}

    	yield return new WaitForSeconds(1.0f);
    	// FadeTextIn counts frames rather than seconds, so 70 means about 70 frames per text.
    	yield return StartCoroutine(FadeTextIn(Instruction1, 70));
    	yield return new WaitForSeconds(0.2f);
    	yield return StartCoroutine(FadeTextIn(Instruction2, 70));
        GameObject.Find("CameraAnimationOverlay").GetComponent<LetterboxingAnimation>().Hide();
    	yield return new WaitForSeconds (0.35f);
    	cutsceneText.enabled = false;
    	ControlSchemeSelector.i.show();
    	isAnimating = false;
		WorldManager.playerManager.UnMuteAllAudioSources();   	
    }

    IEnumerator GoThroughText() {
        while (true) {
            // anyKeyDown and GetAnyButtonDown are true only on the frame of the press, and the
            // loop checks once per frame, so one press advances one line.
            if (Input.anyKeyDown || ReInput.players.GetPlayer(0).GetAnyButtonDown()) {
                textIndex++;
                AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_GUI_TAP);
                // With 14 entries, the first line is shown before the loop; presses 1 to 13 show
                // indices 1 to 13, and press 14 makes textIndex 14, which clears the text and ends
                // the loop before any read past the end.
                if (textIndex == textList.Count) {
                    print ("finished");
                    cutsceneText.text = string.Empty;
                    break;
                }
                cutsceneText.text =  Localization.getString(textList [textIndex]);
            }
            yield return null;
        }
    }

    IEnumerator FadeTextIn(TextMesh textmesh, float time)  {
		float alpha = 0.0f;
		// rate is added once per frame: time 70 gives steps of about 0.0143.
		float rate = 1.0f / time;
		while (alpha <= 1.0f) {
			alpha += rate;
			textmesh.GetComponent<Renderer> ().material.color = new Color(textmesh.GetComponent<Renderer> ().material.color.r, textmesh.GetComponent<Renderer> ().material.color.g, textmesh.GetComponent<Renderer> ().material.color.b, alpha);
			yield return null;
		}
	}

    /// <summary>
    /// Same as the timed Move below, with the time fixed at 0.8 s.
    /// </summary>
    public IEnumerator Move(Transform objectTransform, Vector3 target)
    {
        float time = 0.8f;
        float t = 0.0f;
        Vector3 startpos = objectTransform.position;
        while (t <= 1.0)
        {
            // t grows by frame time over duration, e.g. 0.004 per 0.02 s frame when time is 5;
            // SmoothStep clamps t to 0 to 1 and eases both ends, so the last frame lands exactly
            // on target from the start read once.
            t += Time.deltaTime / time;
            objectTransform.position = Vector3.Lerp(startpos, target, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return 0;
        }
    }
    public IEnumerator Move(Transform objectTransform, Vector3 target, float time) {
        float t = 0.0f;
        Vector3 startpos = objectTransform.position;
        while (t <= 1.0)
        {
            t += Time.deltaTime / time;
            objectTransform.position = Vector3.Lerp(startpos, target, Mathf.SmoothStep(0.0f, 1.0f, t));
            yield return 0;
        }
    }

    /// <summary>
    /// Hides the figure, texts and every control set without starting FSM or setting isAnimating.
    /// </summary>
    public void SkipCutscene() {
    	Buddah.gameObject.SetActive(false);
    	Instruction1.gameObject.SetActive(false);
    	Instruction2.gameObject.SetActive(false);
    	Mobile_Controls_Left.SetActive(false);
		Mobile_Controls_Right.SetActive(false);
		PC_Controls_Left.SetActive(false);
		PC_Controls_Right.SetActive(false);
		PS4_Controls_Left.SetActive(false);
		PS4_Controls_Right.SetActive(false);
		Xbone_Controls_Left.SetActive(false);
		Xbone_Controls_Right.SetActive(false);
    }
}
