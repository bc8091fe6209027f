/*
 * Drives a leaderboard screen. It downloads entries for the current board and filter through
 * Platform.Get() and writes up to eight of them into scene rows, each of which has both a Selected
 * and a DeSelected set of widgets. Instance() finds or spawns the one component, and static
 * callbacks route platform replies back to it, dropping replies whose board or filter no longer
 * match. The entries last shown are cached, so re-entering the screen redraws without downloading,
 * while filter changes, new best scores and ghost uploads discard the cache. Separate static
 * arrays keep the player's rank, entry count and best score for each board.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;
using Rewired;

public class LeaderboardScreenUpdater : MonoBehaviour
{
    /// <summary>
    /// Static, so the chosen board and filter outlive any single component. Init overwrites the
    /// board from saved settings and resets the filter to AroundUser.
    /// </summary>
    static Leaderboard m_eCurrentLeaderboard = Leaderboard.Drift_Tutorial_1;
    static LeaderboardTypes.LeaderboardFilter m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.AroundUser;

    /// <summary>
    /// These three arrays are indexed by the Leaderboard enum cast to int, so every enum value used
    /// must be below 33. A 0 in a slot means unknown and makes UpdateRankAndLeaderboardCountInfo
    /// download again.
    /// </summary>
    static int[] m_KnownRankPerLeaderboard = new int[33];
    static int[] m_KnownCountPerLeaderboard = new int[33];
    static int[] m_KnownBestScoresPerLeaderboard = new int[33];

    /// <summary>
    /// Number of Row1..RowN objects looked up in the scene, and the most rows a download fills.
    /// Every RowN up to this count must exist, or Init throws.
    /// </summary>
    int NUM_ENTRIES = 8;
    /// <summary>
    /// The entries last drawn, together with the board and filter they were fetched for; null means
    /// nothing valid is cached. Because it is static, it outlives any one instance.
    /// </summary>
    private static LeaderboardEntryCache m_EntryCache;

    private string StatusString;
    /// <summary>
    /// The Selected and DeSelected lists run in parallel: item i in each list belongs to scene
    /// object Row(i+1). Every update writes both sets, so whichever one is visible shows current
    /// data.
    /// </summary>
    List<Text> RankTextSelected;
    List<Text> NameTextSelected;
    List<Text> CarTextSelected;
    List<Text> ScoreTextSelected;

    List<Text> RankTextDeSelected;
    List<Text> NameTextDeSelected;
    List<Text> CarTextDeSelected;
    List<Text> ScoreTextDeSelected;

    /// <summary>
    /// One replay icon pair per row and state. The Enabled and Disabled images are always toggled
    /// opposite each other, so exactly one of them shows.
    /// </summary>
    List<Image> ReplayEnabledSelected;
    List<Image> ReplayDisabledSelected;
    List<Image> ReplayEnabledDeSelected;
    List<Image> ReplayDisabledDeSelected;

    GameObject entriesParent;
    GameObject statusParent;
    Text statusUIText;
    int index;

    /// <summary>
    /// Keeps Init from running twice, because both Instance (for a spawned object) and Start call
    /// it.
    /// </summary>
    bool initialized = false;

    /// <summary>
    /// Records which board and filter one download belonged to, so CacheOutOfDate can tell whether
    /// the stored entries still apply.
    /// </summary>
    private class LeaderboardEntryCache
    {
        public Leaderboard forLeaderboard;
        public LeaderboardTypes.LeaderboardFilter filterType;
        public LeaderboardTypes.LeaderboardEntry[] m_Entries;
    }


    // singleton
    static LeaderboardScreenUpdater mInstance = null;

    /// <summary>
    /// Set by OnEnterScreen and OnExitScreen. It decides whether uploads force a visible refresh
    /// and whether a finished replay download may start playback, and InactivityWatcher reads it
    /// before leaving the scene.
    /// </summary>
    public static bool LeaderboardScreenIsActive = false;

	/// <summary>
	/// Returns the stored instance if there is one, otherwise searches the scene. With
	/// spawnIfNeeded it creates a "LeaderboardManager" object and runs Init on it, which needs the
	/// Row, StatusPanel, ErrorLabel/Text and WatchReplayFromLeaderboard objects to exist. With
	/// false it may return null, and the static callbacks use that to skip work. Unity's null check
	/// also treats a destroyed component as null, so a stale reference is looked up again.
	/// </summary>
	public static LeaderboardScreenUpdater Instance(bool spawnIfNeeded = true)
    {
        if (mInstance == null)
        {
            mInstance = FindObjectOfType<LeaderboardScreenUpdater>();
            if (mInstance == null && spawnIfNeeded)
            {
                GameObject o = new GameObject("LeaderboardManager");
                mInstance = o.AddComponent<LeaderboardScreenUpdater>();
                mInstance.Init();
            }
        }

        return mInstance;
    }

    /// <summary>
    /// Destroys the whole host object at once and clears the reference, so the next Instance call
    /// finds or spawns a fresh component.
    /// </summary>
    public static void DestroyMe()
    {
        if (mInstance != null)
        {
            DestroyImmediate(mInstance.gameObject);
            mInstance = null;
        }
    }

    void OnEnable()
    {
        
    }

    public static Leaderboard GetCurrentLeaderboard()
    {
        return m_eCurrentLeaderboard;
    }

    /// <summary>
    /// Zeroes rank, count and best score for every board, so the next
    /// UpdateRankAndLeaderboardCountInfo call for any board downloads again.
    /// </summary>
    public static void ClearCache()
    {
        for (int i = 0; i < 33; i++)
        {
            m_KnownRankPerLeaderboard[i] = 0;
            m_KnownCountPerLeaderboard[i] = 0;
            m_KnownBestScoresPerLeaderboard[i] = 0;
        }
    }

    void Start()
    {
        Init();
    }

    /// <summary>
    /// Order matters here. The lists are created before InitText and InitReplayImages fill them,
    /// and the status objects are found before SetStatusString(null) uses them, which shows the
    /// rows and hides the status panel.
    /// </summary>
    void Init()
    {
        if (initialized == false)
        {
            RankTextSelected = new List<Text>();
            NameTextSelected = new List<Text>();
            CarTextSelected = new List<Text>();
            ScoreTextSelected = new List<Text>();

            RankTextDeSelected = new List<Text>();
            NameTextDeSelected = new List<Text>();
            CarTextDeSelected = new List<Text>();
            ScoreTextDeSelected = new List<Text>();

            ReplayEnabledSelected = new List<Image>();
            ReplayDisabledSelected = new List<Image>();
            ReplayEnabledDeSelected = new List<Image>();
            ReplayDisabledDeSelected = new List<Image>();

            InitText();
            InitReplayImages();

            // Restores the last board from saved settings, falling back to enum value 0 when
            // nothing is stored.
            m_eCurrentLeaderboard = (Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0);
            m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.AroundUser;
            // find entries parent
            entriesParent = GameObject.FindObjectOfType<WatchReplayFromLeaderboard>().gameObject;
            statusParent = GameObject.Find("StatusPanel");
            statusUIText = GameObject.Find("ErrorLabel/Text").GetComponent<Text>();

            SetStatusString(null);
            initialized = true;
        }
    }

    /// <summary>
    /// Marks the screen as active, then redraws from the cache if it still matches the board and
    /// filter, or starts a download if not.
    /// </summary>
    public void OnEnterScreen()
    {
        LeaderboardScreenIsActive = true;
        RefreshBoard();
    }

    public void OnExitScreen()
    {
        LeaderboardScreenIsActive = false;
    }

    /// <summary>
    /// forceUpdate skips the cache check. The cache path only runs when CacheOutOfDate is false,
    /// which guarantees m_EntryCache is not null there.
    /// </summary>
    private void RefreshBoard(bool forceUpdate = false)
    {
        if (CacheOutOfDate() || forceUpdate)
        {
            StateChanged();
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Updating leaderboard from entry cache");
            }
            UpdateLeaderboardFromEntries(m_EntryCache.m_Entries);
        }
    }

    /// <summary>
    /// Every Find searches the whole scene, and a missing row or child path throws before the lists
    /// are complete.
    /// </summary>
    void InitText()
    {
        for (int i = 1; i <= NUM_ENTRIES; i++)
        {
            RankTextSelected.Add(GameObject.Find("Row" + i).transform.Find("Selected/Rank").GetComponent<Text>());

            NameTextSelected.Add(GameObject.Find("Row" + i).transform.Find("Selected/Name").GetComponent<Text>());

            CarTextSelected.Add(GameObject.Find("Row" + i).transform.Find("Selected/Car").GetComponent<Text>());

            ScoreTextSelected.Add(GameObject.Find("Row" + i).transform.Find("Selected/Score").GetComponent<Text>());

            RankTextDeSelected.Add(GameObject.Find("Row" + i).transform.Find("DeSelected/Rank").GetComponent<Text>());

            NameTextDeSelected.Add(GameObject.Find("Row" + i).transform.Find("DeSelected/Name").GetComponent<Text>());

            CarTextDeSelected.Add(GameObject.Find("Row" + i).transform.Find("DeSelected/Car").GetComponent<Text>());

            ScoreTextDeSelected.Add(GameObject.Find("Row" + i).transform.Find("DeSelected/Score").GetComponent<Text>());
        }
    }

    void InitReplayImages()
    {
        for (int i = 1; i <= NUM_ENTRIES; i++)
        {
            ReplayEnabledSelected.Add(GameObject.Find("Row" + i).transform.Find("Selected/ReplayEnabled").GetComponent<Image>());

            ReplayDisabledSelected.Add(GameObject.Find("Row" + i).transform.Find("Selected/ReplayDisabled").GetComponent<Image>());

            ReplayEnabledDeSelected.Add(GameObject.Find("Row" + i).transform.Find("DeSelected/ReplayEnabled").GetComponent<Image>());

            ReplayDisabledDeSelected.Add(GameObject.Find("Row" + i).transform.Find("DeSelected/ReplayDisabled").GetComponent<Image>());
        }
    }

    /// <summary>
    /// Cuts text to maxLength characters and appends an ellipsis, so the result can be maxLength +
    /// 3 long. For example, a 20-character name with limit 16 shows its first 16 characters
    /// followed by "...". A null text throws.
    /// </summary>
    string LimitTextLength(string text, int maxLength)
    {
        if (text.Length > maxLength)
        {
            text = text.Substring(0, maxLength);
            text += "...";
        }

        return text;
    }

    /// <summary>
    /// Puts a dash in every cell of all rows and shows the no-replay icon on each, for both the
    /// Selected and DeSelected sets.
    /// </summary>
    public void ClearLeaderboard()
    {
        for (int i = 0; i < NUM_ENTRIES; i++)
        {
            RankTextSelected[i].text = "-";
            NameTextSelected[i].text = "-";
            CarTextSelected[i].text = "-";
            ScoreTextSelected[i].text = "-";

            RankTextDeSelected[i].text = "-";
            NameTextDeSelected[i].text = "-";
            CarTextDeSelected[i].text = "-";
            ScoreTextDeSelected[i].text = "-";

            ReplayEnabledSelected[i].enabled = false;
            ReplayDisabledSelected[i].enabled = true;
            ReplayEnabledDeSelected[i].enabled = false;
            ReplayDisabledDeSelected[i].enabled = true;
        }
    }

    /// <summary>
    /// Dropping the cache as well makes the next RefreshBoard download again instead of redrawing
    /// the old entries.
    /// </summary>
    public void ResetLeaderboard()
    {
        m_EntryCache = null;
        ClearLeaderboard();
    }

    /// <summary>
    /// Returns 0 until a count download for that board has finished.
    /// </summary>
    public int GetKnownLeaderboardNumEntries(Leaderboard forLeaderboard)
    {
        return m_KnownCountPerLeaderboard[(int)forLeaderboard];
    }


    /// <summary>
    /// Static, so the platform layer can call it after the screen object is gone. Instance(false)
    /// avoids spawning a component just to show an error; a non-empty message also hides the rows.
    /// </summary>
    private static void OnScoresDownloadFailed(string error)
    {
        Debug.Log("Leaderboard download failed: " + error);
        if (Instance(false))
        {
            Instance().SetStatusString("error retrieving leaderboard: \n" + error);
        }
    }

    /// <summary>
    /// Forwards to the live instance only if one exists. Results that arrive with no instance are
    /// discarded and are not cached.
    /// </summary>
    private static void OnScoresDownloaded(LeaderboardTypes.LeaderboardEntry[] entries, Leaderboard forLeaderboard, LeaderboardTypes.LeaderboardFilter forFilter)
    {
        if (Instance(false))
        {
            Instance().OnScoresDownloaded_Internal(entries, forLeaderboard, forFilter);
        }
    }

    private void OnScoresDownloaded_Internal(LeaderboardTypes.LeaderboardEntry[] entries, Leaderboard forLeaderboard, LeaderboardTypes.LeaderboardFilter forFilter)
    {
        // Replies whose board or filter differs from the current ones are ignored, so the rows
        // only ever show data for the current selection.
        if (forLeaderboard == m_eCurrentLeaderboard && forFilter == m_CurrentFilter)
        {
            UpdateLeaderboardFromEntries(entries);
        }
        else if (Debug.isDebugBuild)
        {
            Debug.LogFormat("Ignoring leaderboard entries for {0} ({1}) that don't belong to current leaderboard: {2}({3}).", forLeaderboard, forFilter, m_eCurrentLeaderboard, m_CurrentFilter);
        }
    }

    /// <summary>
    /// Null or empty input shows "No results to display." and clears both the rows and the cache.
    /// Otherwise the array becomes the cache for the current board and filter, and the first min(8,
    /// length) rows are filled. For example, with 3 entries rows 1 to 3 are written and rows 4 to 8
    /// keep whatever they showed before, since nothing here clears them.
    /// </summary>
    private void UpdateLeaderboardFromEntries(LeaderboardTypes.LeaderboardEntry[] entries)
    {
        if (entries == null || entries.Length == 0)
        {
            SetStatusString("No results to display.");
            m_EntryCache = null;
            ClearLeaderboard();
        }
        else
        {
            SetStatusString(null);
            
            if (m_EntryCache == null)
                m_EntryCache = new LeaderboardEntryCache();

            m_EntryCache.filterType = m_CurrentFilter;
            m_EntryCache.forLeaderboard = m_eCurrentLeaderboard;
            m_EntryCache.m_Entries = entries;
            
            int count = Math.Min(NUM_ENTRIES, m_EntryCache.m_Entries.Length);
            for (int i = 0; i < count; i++)
            {
                LeaderboardTypes.LeaderboardEntry entry = m_EntryCache.m_Entries[i];
	            
                if (entry.Equals(null) || RankTextSelected == null || NameTextSelected == null || CarTextSelected == null || ScoreTextSelected == null)
                {
                    print("NULL ERROR");
                    break;
                }

                // "#,#" adds group separators, so 1234567 becomes "1,234,567", which the
                // 7-character limit shows as "1,234,5...".
                RankTextSelected[i].text = "" + LimitTextLength(entry.rank.ToString("#,#"), 7);
                NameTextSelected[i].text = "" + LimitTextLength(entry.platformUserName, 16);
                // The car label is looked up through PlayerManager from the entry's score details
                // and localized before it is cut to 16 characters.
                CarTextSelected[i].text = "" + LimitTextLength(Localization.getString(PlayerManager.GetCurrentCarString(entry.scoreDetails)), 16);
                // The "#,#" format prints nothing at all for 0, so a zero score is written out
                // directly.
                if (entry.score == 0)
                {
                    ScoreTextSelected[i].text = "0 pts";
                }
                else
                {
                    ScoreTextSelected[i].text = "" + LimitTextLength(entry.score.ToString("#,#"), 11) + " pts";
                }

                RankTextDeSelected[i].text = "" + LimitTextLength(entry.rank.ToString("#,#"), 7);
                NameTextDeSelected[i].text = "" + LimitTextLength(entry.platformUserName, 16);
                CarTextDeSelected[i].text = "" + LimitTextLength(Localization.getString(PlayerManager.GetCurrentCarString(entry.scoreDetails)), 16);
                if (entry.score == 0)
                {
                    ScoreTextDeSelected[i].text = "0 pts";
                }
                else
                {
                    ScoreTextDeSelected[i].text = "" + LimitTextLength(entry.score.ToString("#,#"), 11) + " pts";
                }

                // EntryHasReplay reads the cache that was just set to these entries, so index i
                // refers to the same entry being drawn.
                if (EntryHasReplay(i))
                {
                    ReplayEnabledSelected[i].enabled = true;
                    ReplayDisabledSelected[i].enabled = false;
                    ReplayEnabledDeSelected[i].enabled = true;
                    ReplayDisabledDeSelected[i].enabled = false;
                }
                else
                {
                    ReplayEnabledSelected[i].enabled = false;
                    ReplayDisabledSelected[i].enabled = true;
                    ReplayEnabledDeSelected[i].enabled = false;
                    ReplayDisabledDeSelected[i].enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Only a new best changes anything. The cache is dropped, the board reloads if the screen is
    /// visible, and the player's high score, rank and count are always downloaded again for the
    /// current board.
    /// </summary>
    public void OnScoreUploaded(bool newBestScore)
    {
        if (newBestScore)
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("New score uploaded, refreshing rank/score data...");
            }

            SetScoreOutOfDate();

            if (LeaderboardScreenIsActive)
            {
                RefreshBoard(true);
            }

            UpdateRankAndLeaderboardCountInfo(m_eCurrentLeaderboard, true);
        }
    }

    /// <summary>
    /// Unity's overloaded equality makes this true for a destroyed component still referenced by a
    /// pending callback, so work on a dead object is skipped.
    /// </summary>
    public void OnGhostUploaded()
    {
        if (this == null)
        {
            Debug.Log("OnGhostUploaded called on null LeaderoardScreenUpdator!");
            return;
        }
        Debug.Log("Ghost uploaded to leaderboard");
        GameMessageDisplay.AddMessage("Replay uploaded to Leaderboard.");
        // Dropping the cache and forcing a reload lets the refreshed rows show the newly uploaded
        // replay.
        SetScoreOutOfDate();

        if (LeaderboardScreenIsActive)
        {
            RefreshBoard(true);
        }

        //Tell other screens that the ghost has been uploaded.
        if (GameEntryPoint.levelManager != null && GameEntryPoint.levelManager.screenManager != null && GameEntryPoint.levelManager.screenManager.pregameScreen != null)
        {
            GameEntryPoint.levelManager.screenManager.pregameScreen.NotifyGhostUploaded();
        }
        else
        {
            Debug.Log("Couldn't update pre-game screen ghost!");
        }

    }

    public void OnGhostUploadFailed(string error)
    {
        Debug.Log("Ghost upload failed:" + error);
    }

    /// <summary>
    /// Only stores the board. Nothing is drawn until RefreshBoard or StateChanged runs.
    /// </summary>
    public void SetCurrentLeaderboardByName(Leaderboard leaderboardEnum)
    {
        m_eCurrentLeaderboard = leaderboardEnum;
    }

    /// <summary>
    /// Maps index 0, 1 and 2 to AroundUser, Friends and Global. Any other index leaves the filter
    /// as it was, yet a new download still starts. The index picks the filter, not the method name.
    /// </summary>
    public void DecrementLeaderboardRequestType(int index)
    {
        if (index == 0)
        {
            m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.AroundUser;
        }
        else if (index == 1)
        {
            m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.Friends;
        }
        else if (index == 2)
        {
            m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.Global;
        }
        print(m_CurrentFilter);
        StateChanged();
    }

    /// <summary>
    /// Behaves exactly like DecrementLeaderboardRequestType: same mapping from index to filter, and
    /// then a download.
    /// </summary>
    public void IncrementLeaderboardRequestType(int index)
    {
        if (index == 0)
        {
            m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.AroundUser;
        }
        else if (index == 1)
        {
            m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.Friends;
        }
        else if (index == 2)
        {
            m_CurrentFilter = LeaderboardTypes.LeaderboardFilter.Global;
        }
        print(m_CurrentFilter);
        StateChanged();
    }
    /// <summary>
    /// A replayDataID of 0 means there is no replay. A missing cache or an index beyond the cached
    /// entries also gives false.
    /// </summary>
    public bool EntryHasReplay(int entryIndex)
    {
        // Search thru list for Entries for the one with the index specified
        if (m_EntryCache != null && m_EntryCache.m_Entries.Length > entryIndex)
        {
            return m_EntryCache.m_Entries[entryIndex].replayDataID != 0;
            
        }
        return false;
    }

    /// <summary>
    /// Returns the platform user ID of a cached entry, or an empty string when there is no cache or
    /// the index is out of range.
    /// </summary>
    public string GetEntryForIndex(int index)
    {
        if (m_EntryCache != null && m_EntryCache.m_Entries.Length > index)
        {
            return m_EntryCache.m_Entries[index].platformUserID;
        }
        return string.Empty;
    }

    /// <summary>
    /// Starts the download only when the cached entry has a replay, and returns whether it did;
    /// WatchReplayFromLeaderboard picks its sound from that result. The status text hides the rows
    /// while the download runs.
    /// </summary>
    public bool TryDownloadAndPlayReplay(int replayIndex)
    {
        if (m_EntryCache != null && m_EntryCache.m_Entries.Length > replayIndex)
        {
            ulong replayID = m_EntryCache.m_Entries[replayIndex].replayDataID;
            if (replayID != 0)
            {
                StartCoroutine(DownloadAndPlayReplay(m_EntryCache.m_Entries[replayIndex]));
                SetStatusString("Downloading Replay...");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The local flags are shared with both callbacks. Each frame the loop checks UICancel on
    /// Rewired player 0. Cancelling ends the wait but does not stop the platform request, so a
    /// reply that arrives later sees cancelled and does not start the replay. Leaving the screen
    /// has the same effect through LeaderboardScreenIsActive.
    /// </summary>
    IEnumerator DownloadAndPlayReplay(LeaderboardTypes.LeaderboardEntry entry)
    {
        bool finished = false;
        bool cancelled = false;
        LeaderboardReplayDownloaded OnFetch = delegate(byte[] replayDataCompressed)
        {
            if (LeaderboardScreenIsActive && !cancelled)
            {
                // A null result means the compressed buffer could not be turned into replay data;
                // this is reported to the player and the rows are shown again.
                ReplayManager.ReplayData replayData = ReplayManager.GetReplayDataFromCompressedBuffer(replayDataCompressed);
                if (replayData != null)
                {
                    ReplayManager.Instance().StartReplayFromReplayData(replayData);
                }
                else
                {
                    GameMessageDisplay.AddMessage("Replay data was corrupt, couldn't start replay.");
                    SetStatusString(null);
                }
            }
            finished = true;
        };

        PlatformAPIFailed OnFail = delegate(string failMsg)
        {
            Debug.Log("Couldn't start replay. Reason: " + failMsg);
            GameMessageDisplay.AddMessage("Couldn't load replay:\n" + failMsg);
            SetStatusString(null);
            finished = true;
        };

        Platform.Get().DownloadReplayForLeaderboardEntry(m_eCurrentLeaderboard, entry, OnFetch, OnFail);

        while (!finished && !cancelled)
        {
            yield return null;
            if (ReInput.players.GetPlayer(0).GetButtonDown("UICancel"))
            {
                Debug.Log("Cancelling replay download..");
                cancelled = true;
                SetStatusString(null);
            }
        }

    }

    /// <summary>
    /// True when nothing is cached, or when the cache belongs to a different board or filter than
    /// the current ones.
    /// </summary>
    public bool CacheOutOfDate()
    {
        return m_EntryCache == null || m_EntryCache.forLeaderboard != m_eCurrentLeaderboard || m_EntryCache.filterType != m_CurrentFilter;
    }

    public void SetScoreOutOfDate()
    {
        m_EntryCache = null;
    }

    /// <summary>
    /// Clears the rows and the cache first and shows "loading..." (which hides the rows), then asks
    /// the platform. The reply arrives through the static OnScoresDownloaded or
    /// OnScoresDownloadFailed.
    /// </summary>
    public void StateChanged()
    {
        // board or filter changed, re-download
        if (Debug.isDebugBuild)
        {
            Debug.Log("Updating Leaderboard screen from platform download");
        }

        ClearLeaderboard();
        m_EntryCache = null;
        SetStatusString("loading...");
        Debug.LogFormat("LeaderboardScreenUpdater: Fetching scores: {0}({1})", m_eCurrentLeaderboard, m_CurrentFilter);
        Platform.Get().GetLeaderboardEntries(m_eCurrentLeaderboard, m_CurrentFilter, OnScoresDownloaded, OnScoresDownloadFailed);
    }

    /// <summary>
    /// A null or empty status shows the rows and hides the status panel, and any other text does
    /// the reverse; for example, "loading..." leaves only the panel visible.
    /// </summary>
    private void SetStatusString(string status)
    {
        bool displayEntries = string.IsNullOrEmpty(status);
        statusParent.SetActive(displayEntries == false);
        entriesParent.SetActive(displayEntries);
        statusUIText.text = status;   
    }

    /// <summary>
    /// Requests are chained: the player's high score comes first, and only if that succeeds are
    /// rank and entry count requested, each written to its own slot. A download happens when
    /// forced, or when rank or count for this board is still 0. A failed high-score request shows a
    /// message to the player, while failed rank or count requests change nothing.
    /// </summary>
    public void UpdateRankAndLeaderboardCountInfo(Leaderboard forLeaderboard, bool forceDownload = false)
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("UpdateRankAndLeaderboardCountInfo. forceDownload: " + forceDownload);
        }
		// Copied into a local so the callbacks below write to the slot of the board asked for now,
		// even if the current board changes before the replies arrive.
		int boardIDX = (int)forLeaderboard;

		PlatformAPISuccessWithResult<int> onFetchedNumEntries = delegate(int entries) {
            m_KnownCountPerLeaderboard[boardIDX] = entries;
        };

        PlatformAPIFailed failedCount = delegate(String erroMsg) {
        };

        PlatformAPISuccessWithResult<int> onFetchedRank = delegate(int rank) {
            m_KnownRankPerLeaderboard[boardIDX] = rank;
        };

        PlatformAPIFailed failedRank = delegate(String errorMsg) {
        };

        PlatformAPISuccessWithResult<int> onHighScore = delegate(int myScore) {
            // fire off other requests and forget. We don't really care for now
            m_KnownBestScoresPerLeaderboard[boardIDX] = myScore;
            Platform.Get().GetPlayerRank(forLeaderboard, onFetchedRank, failedRank);
            Platform.Get().GetNumberOfEntriesInLeaderboard(forLeaderboard, onFetchedNumEntries, failedCount);
        };

        PlatformAPIFailed onFailed = delegate(string error) {
            Debug.Log("Couldn't update rank from leaderboard: " + error);
            GameMessageDisplay.AddMessage("Couldn't update rank:\n" + error);
        };

        if (forceDownload || m_KnownRankPerLeaderboard[boardIDX] == 0 || m_KnownCountPerLeaderboard[boardIDX] == 0)
        {
            Platform.Get().GetPlayerHighScore(forLeaderboard, onHighScore, onFailed);
        }

    }

    /// <summary>
    /// This and the two getters below return 0 until a download has filled the slot, and again
    /// after ClearCache.
    /// </summary>
    public int GetRank(Leaderboard forLeaderboard)
    {
        return m_KnownRankPerLeaderboard[(int)forLeaderboard];
    }

    public int GetLeaderboardCount(Leaderboard forLeaderboard)
    {
        return m_KnownCountPerLeaderboard[(int)forLeaderboard];
    }

    public int GetBestScore(Leaderboard forLeaderboard)
    {
        return m_KnownBestScoresPerLeaderboard[(int)forLeaderboard];
    }
}
