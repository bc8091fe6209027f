/*
 * Connects the game to Steam for stats, achievements, leaderboards, replay downloads and a
 * cloud-stored save file, and is reached through Platform.Get() or the static accessors.
 * Initialize must run first: it checks the native binaries, adds the stats and leaderboard
 * components, routes their results back into handlers here, starts the Steam API, and then
 * converts and loads the save. Update pumps Steam callbacks every frame, and that is how
 * leaderboard and download results arrive. Leaderboard reads run one at a time: the
 * pendingScoreDownloadRequest flag and a single pair of stored callbacks are set per read, and the
 * download handlers invoke and clear them. Save keys live in the static cloudSaveKeys dictionary,
 * are read back with a PlayerPrefs fallback, and are written out only by SaveLocal.
 */
using UnityEngine;
using System.Collections;
using Steamworks;
using System.Collections.Generic;

/// <summary>
/// Handles Steam service and implements the IPlatform interface.
/// </summary>
public class PlatformSteam : MonoBehaviour, IPlatform
{
	/// <summary>
	/// Seconds a leaderboard read may wait behind the previous one before debug builds log a
	/// warning; the wait itself continues after the warning.
	/// </summary>
	public static float REQUEST_WAIT_TIMEOUT = 10.0f;
	private SteamStatsAndAchievements m_StatsAndAchievements;
	
	/// <summary>
	/// Both static accessors cast Platform.Get() to PlatformSteam, so they only work while this
	/// class is the active platform; any other platform makes the cast throw InvalidCastException.
	/// </summary>
	public static SteamStatsAndAchievements StatsAndAchievements
	{
		get { return ((PlatformSteam)Platform.Get()).m_StatsAndAchievements; }
	}
	
	private SteamLeaderboards m_Leaderboards;
	
	public static SteamLeaderboards Leaderboards
	{
		get { return ((PlatformSteam)Platform.Get()).m_Leaderboards; }
	}
	
	/// <summary>
	/// The hook delegate is kept in a field so it stays referenced while native Steam code holds
	/// its function pointer.
	/// </summary>
	private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;
	
	SystemMessage errorCallback;
	
	/// <summary>
	/// The attribute lets native code call this static method in ahead-of-time compiled builds.
	/// </summary>
	[AOT.MonoPInvokeCallback(typeof(SteamAPIWarningMessageHook_t))]
	private static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
	{
		Debug.LogWarning(pchDebugText);
	}
	
	/// <summary>
	/// Static, so Initialized can be read without an instance. It stays false when SteamAPI.Init
	/// fails, which turns Update and Shutdown into no-ops and makes leaderboard reads fail.
	/// </summary>
	private static bool m_bInitialized = false;
	
	public static bool Initialized
	{
		get { return m_bInitialized; }
	}
	
	public void Initialize(SystemMessage errorCallback)
	{
		Debug.Log("Initializing Steamworks...");
		
		this.errorCallback = errorCallback;
		
		// Safety checks
		if (!Packsize.Test())
		{
			Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
		}

		if (!DllCheck.Test())
		{
			Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
		}

		try
		{
			//check steam ID is correct otherwise restart via steam if ID mismatches (to run in correct location)
			if (SteamAPI.RestartAppIfNecessary( AppId_t.Invalid ))
			{
				Application.Quit();
				return;
			}
		}
		catch (System.DllNotFoundException e)
		{
			// We catch this exception here, as it will be the first occurrence of it.
			Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);
			Application.Quit();
			return;
		}

		// The components are added and wired before SteamAPI.Init, so they exist even when init
		// fails. Their own Init calls run only after a successful start.
		m_StatsAndAchievements = gameObject.AddComponent<SteamStatsAndAchievements>();
		m_Leaderboards = gameObject.AddComponent<SteamLeaderboards>();
		
		// The handlers are passed in this order: download success, score upload, download failure,
		// upload failure, ghost upload success, ghost upload failure.
		m_Leaderboards.SetCallbacks(OnLeaderboardDownloaded, OnScoreUploaded, OnLeaderboardDownloadFailed, OnLeaderboardUploadFailed, OnGhostUploaded, OnGhostUploadFailed);

		m_bInitialized = SteamAPI.Init();
		
		// On failure, conversion and loading are skipped as well, so IsSaveGameLoaded stays false
		// and SaveGame logs a message for every key access.
		if (!m_bInitialized)
		{
			Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);
			if (errorCallback != null) errorCallback("Warning: Steam init failed. Game progress won't be saved.");
			return;
		}

		// The warning hook is installed only once; calling Initialize again reuses the existing
		// delegate.
		if (m_SteamAPIWarningMessageHook == null)
		{
			// Set up our callback to receive warning messages from Steam.
			// You must launch with "-debug_steamapi" in the launch args to receive warnings.
			m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
			SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
		}
		m_StatsAndAchievements.Init();
		m_Leaderboards.Init();
		
		// Conversion must come before LoadLocal. When no cloud file exists yet, one is written
		// from the converted data, and LoadLocal then reads it back into cloudSaveKeys.
		ConvertPlayerPrefsIfNeeded();
		LoadLocal();
	}


	/// <summary>
	/// Also called from OnDestroy. It does nothing unless SteamAPI.Init succeeded.
	/// </summary>
	public void Shutdown()
	{
		if (!m_bInitialized)
		{
			return;
		}
		
		SteamAPI.Shutdown();
	}
	
	void OnDestroy()
	{
		Shutdown();
	}
	
	/// <summary>
	/// RunCallbacks dispatches the call results for leaderboard reads, uploads and UGC downloads.
	/// Without it, pending requests never complete and queued reads wait forever.
	/// </summary>
	void Update()
	{
		if (!m_bInitialized)
		{
			return;
		}
		
		// Run Steam client callbacks
		SteamAPI.RunCallbacks();
	}
	
	public void SignIn()
	{
		// 	Steam client sign-in is implicit - no need to do this separately
	}
	
	public void SetPresence(string presence)
	{
		// 	Not on Steam (but used on PSN to set rich text DND presence data)
	}
	
	public string GetUserPlatformID()
	{
		// Returns the signed-in user's 64-bit Steam ID as text.
		return SteamUser.GetSteamID().ToString();
	}
	
	public void IncrementStat(string statID, int valueAdd)
	{
		// Both overloads forward to the stats component, which handles the int and float cases.
		m_StatsAndAchievements.IncrementStat(statID, valueAdd);
	}
	
	public void IncrementStat(string statID, float valueAdd)
	{
		m_StatsAndAchievements.IncrementStat(statID, valueAdd);
	}
	
	public void UnlockAchievement(string achievementID)
	{
		m_StatsAndAchievements.UnlockAchievement(achievementID);
	}
	
	public void GetLeaderboardEntries(Leaderboard board, LeaderboardTypes.LeaderboardFilter leaderboardType, LeaderboardEntriesFetched onDownloaded, PlatformAPIFailed onFailed)
	{
		// Runs as a coroutine so a new read can wait for an earlier one to finish.
		StartCoroutine(GetLeaderboardEntries_Internal(board, leaderboardType, onDownloaded, onFailed));
	}
	
	IEnumerator GetLeaderboardEntries_Internal(Leaderboard board, LeaderboardTypes.LeaderboardFilter leaderboardType, LeaderboardEntriesFetched onDownloaded, PlatformAPIFailed onFailed)
	{
		// This check runs before the first yield, so onFailed fires inside the StartCoroutine
		// call.
		if (!m_bInitialized)
		{
			onFailed("Steam not initialized.");
			yield break;
		}

		float waitTime = 0;
		// Waits frame by frame until OnLeaderboardDownloaded or OnLeaderboardDownloadFailed clears
		// the flag. The callbacks live in single fields, so only one read may be in flight at a
		// time.
		while (pendingScoreDownloadRequest)
		{
			if (Debug.isDebugBuild)
			{
				waitTime += Time.deltaTime;
				if (waitTime > REQUEST_WAIT_TIMEOUT)
				{
					Debug.LogWarning("Waited for " + REQUEST_WAIT_TIMEOUT + " seconds for leaderboard request to finish.");
				}
			}

			yield return null;
		}

		// Global is the default for any filter value not listed below. As an example, OnlyMe maps
		// to k_ELeaderboardDataRequestUsers.
		ELeaderboardDataRequest steamRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
		switch (leaderboardType)
		{
			case LeaderboardTypes.LeaderboardFilter.AroundUser:
				steamRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser;
				break;
			case LeaderboardTypes.LeaderboardFilter.Friends:
				steamRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends;
				break;
			case LeaderboardTypes.LeaderboardFilter.Global:
				steamRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
				break;
			case LeaderboardTypes.LeaderboardFilter.OnlyMe:
				steamRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestUsers;
				break;
		}
		
		// The callbacks and board/filter values are stored before the request is issued, so the
		// result handler can find them. The board and filter are handed back to the callback to
		// identify which read the entries belong to.
		callback_LeaderboardScoresDownloaded = onDownloaded;
		callback_LeaderboardScoresDownloadFailed = onFailed;
		pendingScoreDownloadRequest = true;
		pendingLeaderboardFilter = leaderboardType;
		pendingLeaderboardIndex = board;
		m_Leaderboards.GetLeaderboard(board, steamRequestType);
	}
	
	public void GetBestReplayForLeaderboard(Leaderboard boardID, LeaderboardTypes.GhostCarFilterType type, LeaderboardReplayDownloadedForFilter onFetch, PlatformAPIFailed onFail)
	{
		// Reads the entries for the chosen filter, takes the first one, downloads its UGC file and
		// passes the bytes to onFetch. Any GhostCarFilterType not matched in the switch below
		// sends no request, and neither callback runs.
		LeaderboardEntriesFetched onFetchScoresSucceded = delegate (LeaderboardTypes.LeaderboardEntry[] entries, Leaderboard boardIndex, LeaderboardTypes.LeaderboardFilter filter)
		{
			Debug.Log("OnFetchScoresSucceded within GetBestReplayDataForLeaderboard");
			// A replayDataID of 0 means the entry has no attached replay, because
			// OnLeaderboardDownloaded stores 0 for invalid UGC handles.
			if ((entries.Length > 0) 
				&& entries[0].replayDataID != 0)
			{
				UGCHandle_t handle = new UGCHandle_t(entries[0].replayDataID);
				if (handle != UGCHandle_t.Invalid)
				{
					// Priority 0 is passed to UGCDownload. The result arrives through RunCallbacks
					// in Update.
					SteamAPICall_t call = SteamRemoteStorage.UGCDownload(handle, 0);
					// The CallResult is kept in a field so it stays referenced until Steam
					// delivers the download result.
					downloadCallResult = CallResult<RemoteStorageDownloadUGCResult_t>.Create(delegate (RemoteStorageDownloadUGCResult_t callresultData, bool bIOFailure)
					{
						if (!bIOFailure && callresultData.m_eResult == EResult.k_EResultOK)
						{
							if (Debug.isDebugBuild)
							{
								Debug.Log("Downloaded replay data. bytes: " + callresultData.m_nSizeInBytes);
							}
							// The buffer is sized from the reported byte count. Reading at offset
							// 0 with ContinueReadingUntilFinished fetches the whole file in one
							// call.
							byte[] replayData = new byte[callresultData.m_nSizeInBytes];
							SteamRemoteStorage.UGCRead(callresultData.m_hFile, replayData, callresultData.m_nSizeInBytes, 0, EUGCReadAction.k_EUGCRead_ContinueReadingUntilFinished);
							onFetch(boardID, type, replayData);
						}
						else
						{
							Debug.Log("Download replay data fail: " + callresultData.m_eResult + " bIOFailure: " + bIOFailure);
							onFail("Download failed");
						}
					});
					downloadCallResult.Set(call);
				}
				else
				{
					Debug.Log("Invalid UGC handle for replay.");
					onFail("Invalid UGC data handle for replay.");
					return;
				}
			}
			else
			{
				onFail("No replay data.");
			}
		};
		
		// Maps each ghost filter to the matching leaderboard filter. All three paths share the
		// same success delegate and the caller's onFail.
		switch (type)
		{
			case LeaderboardTypes.GhostCarFilterType.Global:
				GetLeaderboardEntries(boardID, LeaderboardTypes.LeaderboardFilter.Global, onFetchScoresSucceded, onFail);
				break;
			case LeaderboardTypes.GhostCarFilterType.Friends:
				GetLeaderboardEntries(boardID, LeaderboardTypes.LeaderboardFilter.Friends, onFetchScoresSucceded, onFail);
				break;
			case LeaderboardTypes.GhostCarFilterType.OnlyMe:
				GetLeaderboardEntries(boardID, LeaderboardTypes.LeaderboardFilter.OnlyMe, onFetchScoresSucceded, onFail);
				break;

		}
	}
	
	/// <summary>
	/// Download and return replay data for a specific leaderboard entry..
	/// </summary>
	public void DownloadReplayForLeaderboardEntry(Leaderboard boardID, LeaderboardTypes.LeaderboardEntry entry, LeaderboardReplayDownloaded onFetch, PlatformAPIFailed onFail)
	{
		// Uses the entry's replayDataID directly as the UGC handle. This download has its own
		// CallResult field, separate from downloadCallResult, so it does not replace a ghost
		// download still in progress.
		UGCHandle_t handle = new UGCHandle_t(entry.replayDataID);
		SteamAPICall_t call = SteamRemoteStorage.UGCDownload(handle, 0);
		
		downloadLeaderboardCallResult = CallResult<RemoteStorageDownloadUGCResult_t>.Create(delegate (RemoteStorageDownloadUGCResult_t pCallback, bool bIOFailure)
		{
			if (pCallback.m_eResult == EResult.k_EResultOK)
			{
				Debug.Log("Downloaded replay data.");
				byte[] replayData = new byte[pCallback.m_nSizeInBytes];
				SteamRemoteStorage.UGCRead(pCallback.m_hFile, replayData, pCallback.m_nSizeInBytes, 0, EUGCReadAction.k_EUGCRead_ContinueReadingUntilFinished);
				onFetch(replayData);
			}
			else
			{
				Debug.Log("Download replay data fail: " + pCallback.m_eResult);
				onFail("Download failed");
			}
		});
		
		downloadLeaderboardCallResult.Set(call);
	}
	
	
	/// <summary>
	/// Get the number of entries in a global leaderboard.
	/// </summary>
	public void GetNumberOfEntriesInLeaderboard(Leaderboard boardID
		, PlatformAPISuccessWithResult<int> onSuccess
		, PlatformAPIFailed onFail)
	{
		StartCoroutine(GetNumberOfEntriesInLeaderboard_Internal(boardID, onSuccess, onFail));
	}
	
	IEnumerator GetNumberOfEntriesInLeaderboard_Internal(Leaderboard boardID
		, PlatformAPISuccessWithResult<int> onSuccess
		, PlatformAPIFailed onFail)
	{
		// Waits until the board's handle is available before asking for its entry count.
		yield return StartCoroutine(m_Leaderboards.WaitForLeaderboardHandle(boardID));
		int numEntries = m_Leaderboards.GetNumberOfEntriesInLeaderboard(boardID);
		// A count of 0 or less triggers a Global read, and the count is checked once more when
		// that read succeeds. For example, 0 becomes 1500 after the read and 1500 is reported; a
		// count still at 0 reports "Network error", and so does a board that is genuinely empty.
		if (numEntries > 0)
		{
			onSuccess(numEntries);
		}
		else
		{
			// Number of entries may not be available straight away, so do it using the below method...
			LeaderboardEntriesFetched onFetchScoresSucceded = delegate (LeaderboardTypes.LeaderboardEntry[] entries, Leaderboard forLeaderboard, LeaderboardTypes.LeaderboardFilter forFilter)
			{
				int retryNum = m_Leaderboards.GetNumberOfEntriesInLeaderboard(boardID);
				if (retryNum > 0)
				{
					onSuccess(retryNum);
				}
				else
				{
					onFail("Network error");
				}
				
			};
			GetLeaderboardEntries(boardID, LeaderboardTypes.LeaderboardFilter.Global, onFetchScoresSucceded, onFail);
		}
	}
	
	/// <summary>
	/// Get players global rank on leaderboard
	/// </summary>
	public void GetPlayerRank(Leaderboard boardID
		, PlatformAPISuccessWithResult<int> onSuccess
		, PlatformAPIFailed onFail)
	{
		LeaderboardEntriesFetched onFetchScoresSucceded = delegate (LeaderboardTypes.LeaderboardEntry[] entries, Leaderboard forLeaderboard, LeaderboardTypes.LeaderboardFilter forFilter)
		{
			// An OnlyMe read returns at most the user's own entry. Exactly one entry gives the
			// rank; zero entries, meaning no score yet, fails.
			if (entries.Length == 1)
			{
				onSuccess(entries[0].rank);
			}
			else
			{
				onFail("Couldn't determine rank.");
			}
		};
		GetLeaderboardEntries(boardID, LeaderboardTypes.LeaderboardFilter.OnlyMe, onFetchScoresSucceded, onFail);
	}
	
	/// <summary>
	/// Get the player's own best score on a leaderboard (0 if they have no entry yet)
	/// </summary>
	public void GetPlayerHighScore(Leaderboard boardID
		, PlatformAPISuccessWithResult<int> onSuccess
		, PlatformAPIFailed onFail)
	{
		LeaderboardEntriesFetched onFetchScoresSucceded = delegate (LeaderboardTypes.LeaderboardEntry[] entries, Leaderboard forLeaderboard, LeaderboardTypes.LeaderboardFilter forFilter)
		{
			// A player with no entry gets 0 rather than a failure.
			onSuccess(entries.Length > 0 ? entries[0].score : 0);
		};
		GetLeaderboardEntries(boardID, LeaderboardTypes.LeaderboardFilter.OnlyMe, onFetchScoresSucceded, onFail);
	}
	
	public void UploadScore(Leaderboard leaderboard
		, int score
		, int[] details
		, byte[] replayData
		, PlatformAPISuccessWithResult<bool> onSuccess
		, PlatformAPIFailed onFail
		, PlatformAPISuccess onGhostUploaded
		, PlatformAPIFailed onGhostUploadFailed)
	{
		// The four callbacks are stored only when the upload starts, and they are never cleared.
		// Later upload results therefore go to the handlers of the most recent successful
		// UploadScore call.
		if (m_Leaderboards.UploadScore(leaderboard, score, details, replayData))
		{
			callback_LeaderboardUploadCompleted = onSuccess;
			callback_LeaderboardScoresUploadFailed = onFail;
			callback_LeaderboardUploadGhostCompleted = onGhostUploaded;
			callback_LeaderboardScoresUploadGhostFailed = onGhostUploadFailed;
		}
		else
		{
			onFail("Steam not initialized, or leaderboard handles not found.");
		}
	}
	
	/// <summary>
	/// Turns Steam entries into platform-neutral entries. details is indexed in parallel with
	/// steamEntries, so it needs at least as many elements. Invalid UGC handles become replayDataID
	/// 0.
	/// </summary>
	void OnLeaderboardDownloaded(LeaderboardEntry_t[] steamEntries, int[] details)
	{
		LeaderboardTypes.LeaderboardEntry[] entries = new LeaderboardTypes.LeaderboardEntry[steamEntries.Length];

		// With no stored callback the converted entries are discarded, but the pending state below
		// is still reset.
		if (callback_LeaderboardScoresDownloaded != null)
		{
			leaderboardEntriesTemp.Clear();
			
			for (int i = 0; i < entries.Length; ++i)
			{
				ulong replayID = 0;
				if (steamEntries[i].m_hUGC != UGCHandle_t.Invalid)
				{
					replayID = steamEntries[i].m_hUGC.m_UGCHandle;
				}

				entries[i] = new LeaderboardTypes.LeaderboardEntry()
				{
					platformUserID = steamEntries[i].m_steamIDUser.ToString(),
					platformUserName = SteamFriends.GetFriendPersonaName(steamEntries[i].m_steamIDUser),
					rank = steamEntries[i].m_nGlobalRank,
					score = steamEntries[i].m_nScore,
					scoreDetails = details[i],
					replayDataID = replayID
				};
			}

			if (steamEntries.Length == 0)
			{
				Debug.Log(" Zero scores found for leaderboard.");
			}

			callback_LeaderboardScoresDownloaded(entries, pendingLeaderboardIndex, pendingLeaderboardFilter);
		}
		// Clearing the flag releases the next read waiting in GetLeaderboardEntries_Internal.
		callback_LeaderboardScoresDownloaded = null;
		callback_LeaderboardScoresDownloadFailed = null;
		pendingScoreDownloadRequest = false;
	}
	
	void OnLeaderboardUploadFailed(string error)
	{
		Debug.Log("OnLeaderboardUploadFailed: " + error);
		// The error goes to the failure handler of the most recent UploadScore; that handler stays
		// set after it fires.
		if (callback_LeaderboardScoresUploadFailed != null)
		{
			callback_LeaderboardScoresUploadFailed(error);
		}
	}
	
	void OnLeaderboardDownloadFailed(string error)
	{
		Debug.Log("OnLeaderboardDownloadFailed: " + error);
		if (callback_LeaderboardScoresDownloadFailed != null)
		{
			callback_LeaderboardScoresDownloadFailed(error);
		}
		// Resets the same state as a successful download, so a failed read does not block later
		// reads.
		callback_LeaderboardScoresDownloaded = null;
		callback_LeaderboardScoresDownloadFailed = null;
		pendingScoreDownloadRequest = false;
	}
	
	
	void OnScoreUploaded(bool newBestScore)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("PlatformSteam: Score uploaded successfully. New best score: " + newBestScore);
		}
		if (callback_LeaderboardUploadCompleted != null)
		{
			callback_LeaderboardUploadCompleted(newBestScore);
		}
	}
	void OnGhostUploaded()
	{
		if (callback_LeaderboardUploadGhostCompleted != null)
		{
			callback_LeaderboardUploadGhostCompleted();
		}
	}
	void OnGhostUploadFailed(string reason)
	{
		if (callback_LeaderboardScoresUploadGhostFailed != null)
		{
			callback_LeaderboardScoresUploadGhostFailed(reason);
		}
	}
	
	/// <summary>
	/// Set by GetLeaderboardEntries_Internal and cleared only by the two download handlers.
	/// </summary>
	bool pendingScoreDownloadRequest = false;
	/// <summary>
	/// Becomes true once LoadLocal runs, even when no cloud file exists.
	/// </summary>
	bool saveLoaded = false;
	
	// params that the callback requires
	LeaderboardTypes.LeaderboardFilter pendingLeaderboardFilter;
	Leaderboard pendingLeaderboardIndex;
	
	// callbacks for async functions:
	LeaderboardEntriesFetched callback_LeaderboardScoresDownloaded = null;
	PlatformAPIFailed callback_LeaderboardScoresDownloadFailed = null;
	
	PlatformAPISuccessWithResult<bool> callback_LeaderboardUploadCompleted = null;
	PlatformAPIFailed callback_LeaderboardScoresUploadFailed = null;

	PlatformAPISuccess callback_LeaderboardUploadGhostCompleted = null;
	PlatformAPIFailed callback_LeaderboardScoresUploadGhostFailed = null;

	CallResult<RemoteStorageDownloadUGCResult_t> downloadCallResult;
	CallResult<RemoteStorageDownloadUGCResult_t> downloadLeaderboardCallResult;
	static List<LeaderboardTypes.LeaderboardEntry> leaderboardEntriesTemp = new List<LeaderboardTypes.LeaderboardEntry>(10);

	
	// cloud save key map:
	static Dictionary<string,object> cloudSaveKeys = new Dictionary<string, object>();
	string CLOUD_SAVE_FILENAME = "SaveGame.dat";
	
	public float GetFloat(string key, float defaultValue = 0f)
	{
		object valueInMem;
		// Memory is checked first, then PlayerPrefs. The unboxing cast must match the stored type,
		// so GetInt on a key written with SetFloat throws InvalidCastException, which SaveGame
		// catches and turns into the default value.
		if (cloudSaveKeys.TryGetValue(key, out valueInMem))
		{
			return (float)valueInMem;
		}
		return PlayerPrefs.GetFloat(key, defaultValue);
	}
	
	public int GetInt(string key, int defaultValue = 0)
	{
		object valueInMem;
		if (cloudSaveKeys.TryGetValue(key, out valueInMem))
		{
			return (int)valueInMem;
		}
		return PlayerPrefs.GetInt(key, defaultValue);
	}
	
	public string GetString(string key, string defaultValue = "")
	{
		object valueInMem;
		if (cloudSaveKeys.TryGetValue(key, out valueInMem))
		{
			return (string)valueInMem;
		}
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public void SetFloat(string key, float value)
	{
		// The setters change memory only; nothing is persisted until SaveLocal.
		cloudSaveKeys[key] = value;
	}
	
	public void SetInt(string key, int value)
	{
		cloudSaveKeys[key] = value;
	}
	
	public void SetString(string key, string value)
	{		
		cloudSaveKeys[key] = value;
	}
	
	void ConvertPlayerPrefsIfNeeded()
	{
		// A missing cloud file is treated as a first Steam run, and the PlayerPrefs data is
		// converted into the cloud file.
		if (!SteamRemoteStorage.FileExists(CLOUD_SAVE_FILENAME))
		{
			Debug.Log("Converting Playerprefs save data to Steam cloud...");
			PlayerPrefsConstants.ConvertAllToNewSave();	
			SaveLocal();
		}
	}
	
	public void LoadLocal()
	{
		// The whole file is read into a buffer of its reported size. The loaded dictionary
		// replaces cloudSaveKeys entirely, so any unsaved Set values are dropped. An empty file
		// leaves the dictionary unchanged.
		if (SteamRemoteStorage.FileExists(CLOUD_SAVE_FILENAME))
		{
			int fileSize = SteamRemoteStorage.GetFileSize(CLOUD_SAVE_FILENAME);
			byte[] loadData = new byte[fileSize];
			SteamRemoteStorage.FileRead(CLOUD_SAVE_FILENAME, loadData, fileSize);
			
			if (loadData.Length > 0)
			{
				cloudSaveKeys = SaveGame.ConvertByteArrayToDictionary(loadData);
			}
		}
		
		saveLoaded = true;
	}
	
	public bool IsSaveGameLoaded()
	{
		return saveLoaded;
	}
	
	public void SaveLocal()
	{
		// An empty dictionary writes nothing, so an existing cloud file is left as it was.
		if (cloudSaveKeys.Count > 0)
		{
			byte[] data = SaveGame.ConvertDictionaryToByteArray(cloudSaveKeys);
			try
			{
				// A false return is only logged. An exception is logged and also reported to the
				// player through errorCallback.
				if(!SteamRemoteStorage.FileWrite(CLOUD_SAVE_FILENAME, data, data.Length))
				{
					Debug.LogError("Couldn't save to steam file!");
				}
			}
			catch (System.Exception exc)
			{
				Debug.LogWarning("Couldn't save to steam file. Exception: " + exc.Message);
				if (errorCallback != null) errorCallback("Couldn't save game: " + exc.Message);
			}
		}
	}
	
	/// <summary>
	/// Clears all three stores (PlayerPrefs, the cloud file and memory), so every Get afterwards
	/// returns its default.
	/// </summary>
	public void DeleteSave()
	{
		PlayerPrefs.DeleteAll();

		SteamRemoteStorage.FileDelete(CLOUD_SAVE_FILENAME);

		cloudSaveKeys.Clear();
	}
}
