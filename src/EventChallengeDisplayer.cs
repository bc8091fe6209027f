/*
 * Fills in the five challenge rows of the event screen and, inside a level, the matching rows of
 * the pause screen. The constructor caches each row's label and its Complete and InComplete
 * objects by scene path, and collects the pause-screen set only when GameEntryPoint.levelManager
 * is set. Refresh then writes label text and toggles the completion markers. Both of its helpers
 * branch on the same levelManager check, so the pause lists are read only when they were filled,
 * provided that check gives the same answer at construction and at refresh. Outside a level the
 * leaderboard comes from LeaderboardScreenUpdater; inside one it comes from the saved integer.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// A plain class rather than a MonoBehaviour, so it runs Init from its constructor and must be
/// built only once the named objects exist in the scene.
/// </summary>
public class EventChallengeDisplayer
{
    /// <summary>
    /// Complete marker of each row; index n belongs to Challenge{n+1} and pairs with the same index
    /// in CompletionListOFF and ChallengeList.
    /// </summary>
    private List<GameObject> CompletionListON;
    private List<GameObject> CompletionListOFF;
    private List<TextMeshPro> ChallengeList;

    /// <summary>
    /// Pause-screen counterparts of the three lists above; they stay empty unless levelManager was
    /// set when the constructor ran.
    /// </summary>
    private List<GameObject> CompletionListONPause;
    private List<GameObject> CompletionListOFFPause;
    private List<TextMeshProUGUI> ChallengeListPause;

    public EventChallengeDisplayer()
    {
        Init();
    }

    void Init()
    {
        ChallengeList = new List<TextMeshPro>();
        CompletionListON = new List<GameObject>();
        CompletionListOFF = new List<GameObject>();

        ChallengeListPause = new List<TextMeshProUGUI>();
        CompletionListONPause = new List<GameObject>();
        CompletionListOFFPause = new List<GameObject>();

        // Each Find must succeed, since its result is dereferenced directly; five rows are cached,
        // so challenge indexes from the manager must stay below five.
        ChallengeList.Add(GameObject.Find("Challenges/Challenge1/Label").GetComponent<TextMeshPro>());
        ChallengeList.Add(GameObject.Find("Challenges/Challenge2/Label").GetComponent<TextMeshPro>());
        ChallengeList.Add(GameObject.Find("Challenges/Challenge3/Label").GetComponent<TextMeshPro>());
        ChallengeList.Add(GameObject.Find("Challenges/Challenge4/Label").GetComponent<TextMeshPro>());
        ChallengeList.Add(GameObject.Find("Challenges/Challenge5/Label").GetComponent<TextMeshPro>());

        // Find already returns a GameObject, so .gameObject yields that same object.
        CompletionListON.Add(GameObject.Find("Challenges/Challenge1/Complete").gameObject);
        CompletionListON.Add(GameObject.Find("Challenges/Challenge2/Complete").gameObject);
        CompletionListON.Add(GameObject.Find("Challenges/Challenge3/Complete").gameObject);
        CompletionListON.Add(GameObject.Find("Challenges/Challenge4/Complete").gameObject);
        CompletionListON.Add(GameObject.Find("Challenges/Challenge5/Complete").gameObject);

        CompletionListOFF.Add(GameObject.Find("Challenges/Challenge1/InComplete").gameObject);
        CompletionListOFF.Add(GameObject.Find("Challenges/Challenge2/InComplete").gameObject);
        CompletionListOFF.Add(GameObject.Find("Challenges/Challenge3/InComplete").gameObject);
        CompletionListOFF.Add(GameObject.Find("Challenges/Challenge4/InComplete").gameObject);
        CompletionListOFF.Add(GameObject.Find("Challenges/Challenge5/InComplete").gameObject);

        if (GameEntryPoint.levelManager != null) {
            // Pause-screen labels are UI TextMeshProUGUI components, unlike the in-world
            // TextMeshPro labels above.
            ChallengeListPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge1/Label").GetComponent<TextMeshProUGUI>());
            ChallengeListPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge2/Label").GetComponent<TextMeshProUGUI>());
            ChallengeListPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge3/Label").GetComponent<TextMeshProUGUI>());
            ChallengeListPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge4/Label").GetComponent<TextMeshProUGUI>());
            ChallengeListPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge5/Label").GetComponent<TextMeshProUGUI>());

            CompletionListONPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge1/Complete").gameObject);
            CompletionListONPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge2/Complete").gameObject);
            CompletionListONPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge3/Complete").gameObject);
            CompletionListONPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge4/Complete").gameObject);
            CompletionListONPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge5/Complete").gameObject);

            CompletionListOFFPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge1/InComplete").gameObject);
            CompletionListOFFPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge2/InComplete").gameObject);
            CompletionListOFFPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge3/InComplete").gameObject);
            CompletionListOFFPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge4/InComplete").gameObject);
            CompletionListOFFPause.Add(GameObject.Find("ChallengesPauseScreen/Challenge5/InComplete").gameObject);
        }


    }

    public void Refresh(bool isDuringOrAfterEvent)
    {
        // Each step reads the manager on its own, so neither depends on the other's result.
        LoadLabels(isDuringOrAfterEvent);
        LoadChallengesComplete();
    }

    private void LoadLabels(bool isDuringOrAfterEvent)
    {
        int i = 0;
        // No level manager means the menu path, which writes only the main labels, plain, for the
        // leaderboard that LeaderboardScreenUpdater reports.
        if (GameEntryPoint.levelManager == null)
        {
            foreach (string challengeLabel in EventChallengeManager.Instance().GetChallengeDescriptions(LeaderboardScreenUpdater.GetCurrentLeaderboard()))
            {
                ChallengeList[i++].text = challengeLabel;
            }
        }
        else
        {
            // True when an object named TheDarkKnightManager exists in the scene; it changes only
            // the status colour in the main list.
            bool isBeingPlayed = GameObject.Find("TheDarkKnightManager") != null;
            // Statuses are fetched only during or after the event; otherwise the null list sends
            // every row to the plain-label branch.
            List<string> statuses = isDuringOrAfterEvent ? EventChallengeManager.Instance().GetChallengeStatusDescriptions() : null;
            List<bool> challengesCompletion = EventChallengeManager.Instance().GetChallengeCompletionStates((Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM));

            foreach (string challengeLabel in EventChallengeManager.Instance().GetChallengeDescriptions((Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM)))
            {
                if (statuses != null)
                {
                    // A completed challenge shows its label with no status suffix.
                    if (challengesCompletion[i])
                    {
                        ChallengeList[i].text = challengeLabel;
                        ChallengeListPause[i].text = challengeLabel;
                    }
                    else if (isBeingPlayed)
                    {
                        // Status strings are passed through Localization as keys: label L and key
                        // S give "L | " plus the localized S inside a TextMeshPro colour tag,
                        // #3B3B3B in the main list and #808080 on the pause screen.
                        ChallengeList[i].text = challengeLabel + " <color=#3B3B3B>| " + Localization.getString(statuses[i]) + "</color>";
                        ChallengeListPause[i].text = challengeLabel + " <color=#808080>| " + Localization.getString(statuses[i]) + "</color>";
                    }
                    else
                    {
                        // Same text as above, but both lists use #808080.
                        ChallengeList[i].text = challengeLabel + " <color=#808080>| " + Localization.getString(statuses[i]) + "</color>";
                        ChallengeListPause[i].text = challengeLabel + " <color=#808080>| " + Localization.getString(statuses[i]) + "</color>";
                    }
                }
                else
                {
                    ChallengeList[i].text = challengeLabel;
                    ChallengeListPause[i].text = challengeLabel;
                }
                i++;
            }
        }
    }

    private void LoadChallengesComplete()
    {
        int i = 0;
        // Mirrors LoadLabels: the menu path touches only the main markers.
        if (GameEntryPoint.levelManager == null)
        {
            foreach (bool challengecomplete in EventChallengeManager.Instance().GetChallengeCompletionStates(LeaderboardScreenUpdater.GetCurrentLeaderboard()))
            {
                // Complete and InComplete are always set opposite, so each row shows exactly one
                // of them.
                CompletionListON[i].SetActive(challengecomplete);
                CompletionListOFF[i++].SetActive(!challengecomplete);
            }
        }
        else
        {
            foreach (bool challengecomplete in EventChallengeManager.Instance().GetChallengeCompletionStates((Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM)))
            {
                CompletionListON[i].SetActive(challengecomplete);
                CompletionListOFF[i].SetActive(!challengecomplete);

                // The same flag drives the pause-screen pair; i advances only on the last line,
                // after all four lists for the row are set.
                CompletionListONPause[i].SetActive(challengecomplete);
                CompletionListOFFPause[i++].SetActive(!challengecomplete);
            }
        }
    }

}
