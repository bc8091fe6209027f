/*
 * Shows up to five event challenges in the world for the drift tutorial, each as a TextMeshPro
 * label paired with a TextMesh progress line found by scene path. Start caches the pairs and fills
 * them once. After that, Update polls EventChallengeManager every frame and rewrites the progress
 * text of open challenges, while completed ones fade out. A single list index ties each
 * description, completion flag, status string and cached pair together, so the manager's lists
 * must share one order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using TMPro;

public class DriftTutorialEventChallengeDisplayer : MonoBehaviour
{

    /// <summary>
    /// Index n holds the label under ChallengeDisplayInWorld/Challenge{n+1}; it is null until Init
    /// runs from Start.
    /// </summary>
    private List<TextMeshPro> ChallengeLabelList;
	private List<TextMesh> ChallengeProgressList;

    public DriftTutorialEventChallengeDisplayer()
    {
    }

    void Start()
    {
        // Init must come first, because Refresh indexes the lists it fills.
        Init();
        Refresh();
    }

    // Use this for initialization
    void Init()
    {

        ChallengeLabelList = new List<TextMeshPro>();
		ChallengeProgressList = new List<TextMesh>();

        
        // Each Find must succeed, since GetComponent is called directly on its result; five pairs
        // are cached, so every challenge index from the manager must stay below five.
        ChallengeLabelList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge1/Label").GetComponent<TextMeshPro>());
		ChallengeProgressList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge1/Progress").GetComponent<TextMesh>());

        ChallengeLabelList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge2/Label").GetComponent<TextMeshPro>());
        ChallengeProgressList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge2/Progress").GetComponent<TextMesh>());

        ChallengeLabelList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge3/Label").GetComponent<TextMeshPro>());
        ChallengeProgressList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge3/Progress").GetComponent<TextMesh>());

        ChallengeLabelList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge4/Label").GetComponent<TextMeshPro>());
        ChallengeProgressList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge4/Progress").GetComponent<TextMesh>());

        ChallengeLabelList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge5/Label").GetComponent<TextMeshPro>());
        ChallengeProgressList.Add(GameObject.Find("ChallengeDisplayInWorld/Challenge5/Progress").GetComponent<TextMesh>());
       
               
    }

    public void Refresh()
    {
        LoadLabels();
    }

    private void LoadLabels()
    {
        int i = 0;
		// The leaderboard is the saved integer cast to the Leaderboard enum; flags and
		// descriptions are read for it, while statuses are read with no leaderboard argument.
		var statuses = EventChallengeManager.Instance().GetChallengeStatusDescriptions();
        var challengesCompletion = EventChallengeManager.Instance().GetChallengeCompletionStates((Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM));
        foreach (string challengeLabel in EventChallengeManager.Instance().GetChallengeDescriptions((Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM)))
        {
            // With no statuses, only the label is written and completion is not consulted.
            if (statuses != null) {
                // A completed challenge is hidden at once here, whereas Update fades it out
                // instead.
                if (challengesCompletion[i]) {
                    ChallengeLabelList[i].gameObject.SetActive(false);
                    ChallengeProgressList[i].gameObject.SetActive(false);
                    
                    print("finished" + challengeLabel);
                } else {
                    ChallengeLabelList[i].text = challengeLabel;
                    ChallengeProgressList[i].text = statuses[i];
                }
            } else {
                ChallengeLabelList[i].text = challengeLabel;
            }
            i++;
        }
    }

	void Update() {
		// Reread every frame so progress text follows the manager's current statuses.
		List<string> statuses = EventChallengeManager.Instance().GetChallengeStatusDescriptions();
        List<bool> challengesCompletion = EventChallengeManager.Instance().GetChallengeCompletionStates((Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM));
        List<string> challenges = EventChallengeManager.Instance().GetChallengeDescriptions((Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM));

        for (int i = 0; i < challenges.Count; ++i)
        {
            if (statuses != null) {
                if (challengesCompletion[i]) {
                    // Started every frame while the challenge stays complete; FadeTextOut exits at
                    // once for any text whose alpha has left 1, so only the first call per object
                    // runs a fade.
                    StartCoroutine(FadeTextOut(ChallengeLabelList[i].gameObject, 70));
                    StartCoroutine(FadeTextOut(ChallengeProgressList[i].gameObject, 70));
                } else {
                    ChallengeProgressList[i].text = statuses[i];
                }
            } 
        }
    }

     System.Collections.IEnumerator FadeTextOut(GameObject textmesh, float time)
    {   
        // Guard that stops later calls from restarting a fade that is under way or finished.
        if (textmesh.GetComponent<Renderer>().material.color.a != 1 ) 
        {
            yield break;
        }
        float alpha = 1;
        // time counts frames, not seconds: with 70 the alpha drops by 1/70 per frame, is about
        // 1/70 after 69 steps and about 0 after the 70th, which ends the loop.
        float rate = 1 / time;

        while (alpha >= 0.01f)
        {
            alpha -= rate;
            // Only alpha changes; red, green and blue are copied from the current material colour.
            textmesh.GetComponent<Renderer>().material.color = new Color(textmesh.GetComponent<Renderer>().material.color.r, textmesh.GetComponent<Renderer>().material.color.g, textmesh.GetComponent<Renderer>().material.color.b, alpha);

            yield return null;
        }
    }
}
