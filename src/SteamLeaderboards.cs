/*
 * Wraps Steam leaderboards. Init creates the call-result objects and looks up one handle per board
 * name. GetLeaderboard then downloads entries and UploadScore posts a score, and each finishes in
 * a Steam call-result handler that reports through the delegates given to SetCallbacks. A score
 * that changes the stored best starts a replay chain: the pending bytes are written to remote
 * storage, shared, and attached to that board as UGC. Handles, loading flags and the pending
 * replay are shared between requests and handlers, and Init must run before downloads or uploads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Steamworks;

public class SteamLeaderboards : MonoBehaviour
{
	public delegate void LeaderboardDownloadedDelegate(LeaderboardEntry_t[] t, int[] details);
	event LeaderboardDownloadedDelegate m_LeaderboardDownloadedCallback;

	public delegate void ScoreUploadedDelegate(bool newBestScore);
	event ScoreUploadedDelegate m_ScoreUploadedCallback;
	
	public const int k_nMaxLeaderboardEntries = 8;
	public const int k_nMaxLeaderboardEntryDetails = 10;
	
    public const int k_nNumLeaderboards = 33;

	/// <summary>
	/// One lookup call result per board, so every board's lookup can be in flight at once; indexes
	/// match LeaderboardTypes.k_LeaderboardNames and the Leaderboard enum values.
	/// </summary>
	CallResult<LeaderboardFindResult_t>[] m_callResultFindLeaderboard = new CallResult<LeaderboardFindResult_t>[k_nNumLeaderboards];
	CallResult<LeaderboardScoresDownloaded_t> m_callResultDownloadedEntries;
	CallResult<LeaderboardScoreUploaded_t> m_callResultUploadScore;

	PlatformAPIFailed m_ScoreUploadedFailed;
	PlatformAPISuccess m_ScoreUploadedGhostSuccess;
	PlatformAPIFailed m_ScoreUploadedGhostFailed;
	
	CallResult<RemoteStorageFileShareResult_t> replayFileShareResult;

	string REPLAY_FILE_DIR = "replays/";

	/// <summary>
	/// A zero handle means the board's lookup has not succeeded yet; the matching loading flag is
	/// set while a lookup is in flight or after one failed, and clears only when the handle is
	/// found.
	/// </summary>
	SteamLeaderboard_t[] m_LeaderboardHandles = new SteamLeaderboard_t[k_nNumLeaderboards];
	bool[] m_bLoadingLeaderboard = new bool[k_nNumLeaderboards];

	public void Init()
	{
		Debug.Log("SteamLeaderboards.Init()");
		for (int i = 0; i < k_nNumLeaderboards; i++)
		{
			// These must exist before FindLeaderboards runs, since it calls IsActive on each one;
			// all of them route to OnFindLeaderboard, which works out the board by its name.
			m_callResultFindLeaderboard[i] = CallResult<LeaderboardFindResult_t>.Create(OnFindLeaderboard);
		}

		m_callResultUploadScore = CallResult<LeaderboardScoreUploaded_t>.Create(OnScoreUploaded);
		m_callResultDownloadedEntries = CallResult<LeaderboardScoresDownloaded_t>.Create(OnLeaderboardDownloadedEntries);

		FindLeaderboards();
		if (LeaderboardTypes.k_LeaderboardNames.Length != k_nNumLeaderboards)
		{
			Debug.LogWarning("Leaderboard and k_LeaderboardNames are not in sync!");
		}
	}
	/// <summary>
	/// Replaces every handler at once; any argument left out becomes null, and each handler is
	/// checked for null before it fires, so missing ones are skipped.
	/// </summary>
	public void SetCallbacks(LeaderboardDownloadedDelegate OnLeaderboardDownloaded = null, ScoreUploadedDelegate OnScoreUploaded = null, PlatformAPIFailed OnDownloadFailed = null, PlatformAPIFailed OnUploadFailed = null, PlatformAPISuccess onGhostUploaded = null, PlatformAPIFailed onGhostUploadFailed = null)
	{
		m_ScoreUploadedCallback = OnScoreUploaded;
		m_ScoreUploadedFailed = OnUploadFailed;
		m_LeaderboardDownloadedCallback = OnLeaderboardDownloaded;
		m_LeaderboardDownloadFailed = OnDownloadFailed;
		m_ScoreUploadedGhostSuccess = onGhostUploaded;
		m_ScoreUploadedGhostFailed = onGhostUploadFailed;
	}
	/// <summary>
	/// The checks are ordered: no Steam outranks a download in flight, which outranks a failed last
	/// download; m_bIOFailure holds only the latest download's outcome.
	/// </summary>
	public EResult GetCurrentState()
	{
		if (!PlatformSteam.Initialized)
		{
			return EResult.k_EResultFail;
		}
		if (m_bDownloading)
		{
			return EResult.k_EResultBusy;
		}
		if (m_bIOFailure)
		{
			return EResult.k_EResultIOFailure;
		}
		return EResult.k_EResultOK;
	}
	
	public bool GetLeaderboard(Leaderboard board, ELeaderboardDataRequest requesttype)
	{
		if (!PlatformSteam.Initialized)
		{
			return false;
		}
		int index = (int)board;
		// With no handle yet, the request goes to RetryGetLeaderboard, which calls this again once
		// the board's loading flag clears; the caller gets false either way.
		if (m_LeaderboardHandles[index] == (SteamLeaderboard_t)0)
		{
			StartCoroutine(RetryGetLeaderboard(board, requesttype));
			return false;
		}
		// Download range: around the user it runs from -3 to -3 + 8 = 5 relative to the user's
		// entry; for the other range types it runs from 0 to 8.
		int rangeStart = 0;
		if (requesttype == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser)
		{
			rangeStart = -3;
		}

		SteamAPICall_t apiCall;
		// A Users request downloads only the local player's own entry instead of a range.
		if (requesttype == ELeaderboardDataRequest.k_ELeaderboardDataRequestUsers)
		{
			CSteamID[] rgpSteamIDs = {SteamUser.GetSteamID()};
			apiCall = SteamUserStats.DownloadLeaderboardEntriesForUsers(m_LeaderboardHandles[index], rgpSteamIDs, 1);
		}
		else
		{
			apiCall = SteamUserStats.DownloadLeaderboardEntries(m_LeaderboardHandles[index], requesttype, rangeStart, rangeStart + k_nMaxLeaderboardEntries);
		}
		
		m_callResultDownloadedEntries.Set(apiCall);
		// Cleared in OnLeaderboardDownloadedEntries; all downloads share one call result and one
		// handler.
		m_bDownloading = true;
		return true;
	}
	public int GetNumberOfEntriesInLeaderboard(Leaderboard board)
	{
		int index = (int)board;
		// Returns 0 while the board's handle is still unknown.
		if (m_LeaderboardHandles[index].m_SteamLeaderboard != 0)
		{
			return SteamUserStats.GetLeaderboardEntryCount(m_LeaderboardHandles[(int)board]);
		}
		return 0;
	}

	byte[] pendingReplayData;
    int pendingReplayDataLeaderboard;
	public bool UploadScore(Leaderboard leaderboard, int score, int[] details, byte[] replayData )
	{
		if (!PlatformSteam.Initialized)
		{
			return false;
		}
        if (m_LeaderboardHandles[(int)leaderboard] != (SteamLeaderboard_t)0)
		{
			// Kept for OnScoreUploaded, which sends the replay only if this upload changes the
			// stored score; a later upload overwrites both fields.
			pendingReplayData = replayData;
            pendingReplayDataLeaderboard = (int)leaderboard;
			if (Debug.isDebugBuild)
			{
				Debug.Log("Uploading score to leaderboard: " + m_LeaderboardHandles[(int)leaderboard].m_SteamLeaderboard);
			}

			// KeepBest makes Steam keep only the better score.
			SteamAPICall_t apiCall = SteamUserStats.UploadLeaderboardScore(m_LeaderboardHandles[(int)leaderboard], ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, score, details, details.Length);
			// The whole details array is sent as the entry's extra ints, but the download side
			// reads back only the first one.
			m_callResultUploadScore.Set(apiCall);
			return true;
		}
		else
		{
			Debug.LogError("Couldn't upload score because leaderboard handle was null! Is Steam initialized properly?");
		}
		return false;
	}

	/// <summary>
	/// Waits frame by frame while the board's handle lookup is pending, then repeats the download
	/// request.
	/// </summary>
	protected IEnumerator RetryGetLeaderboard(Leaderboard board, ELeaderboardDataRequest requesttype)
	{
		while (m_bLoadingLeaderboard[(int)board])
		{
			yield return null;
		}
		GetLeaderboard(board, requesttype);
	}
	/// <summary>
	/// Lets a caller yield until the board's lookup finishes; it ends at once when no lookup is
	/// pending, whether or not a handle exists.
	/// </summary>
	public IEnumerator WaitForLeaderboardHandle(Leaderboard board)
	{
		while (m_bLoadingLeaderboard[(int)board])
		{
			yield return null;
		}
	}
	void FindLeaderboards()
	{
		for (int i = 0; i < k_nNumLeaderboards; i++)
		{
			// Only boards without a handle and no lookup in flight are requested, so calling this
			// again re-requests just the missing ones. A missing board is created as descending,
			// shown as seconds.
			if (m_LeaderboardHandles[i] == (SteamLeaderboard_t)0 && !m_callResultFindLeaderboard[i].IsActive())
			{
				SteamAPICall_t handle = SteamAPICall_t.Invalid;
				handle = SteamUserStats.FindOrCreateLeaderboard(LeaderboardTypes.k_LeaderboardNames[i], ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeTimeSeconds);
				if (handle != SteamAPICall_t.Invalid)
				{
					m_callResultFindLeaderboard[i].Set(handle);
					m_bLoadingLeaderboard[i] = true;
				}
			}
		}
	}

	void OnFindLeaderboard(LeaderboardFindResult_t pFindLeaderboardResult, bool bIOFailure)
	{
		// On a failure the boards still without a handle are requested again; their loading flags
		// stay set until a found result arrives.
		if (bIOFailure)
		{
			Debug.LogWarning("IO failure when downloading leaderboard handle.");
			FindLeaderboards();
			return;
		}
		if (pFindLeaderboardResult.m_bLeaderboardFound == 0)
		{
			Debug.LogWarning("Could not find Leaderboard, was it named correctly?");
			FindLeaderboards();
			return;
		}
		// Every lookup shares this handler, so the board's index comes from matching the returned
		// board's name against the name table; a name not in the table changes nothing.
		string boardname = SteamUserStats.GetLeaderboardName(pFindLeaderboardResult.m_hSteamLeaderboard);
		for (int i = 0; i < k_nNumLeaderboards; i++)
		{
			if (boardname == LeaderboardTypes.k_LeaderboardNames[i])
			{
				m_LeaderboardHandles[i] = pFindLeaderboardResult.m_hSteamLeaderboard;
				m_bLoadingLeaderboard[i] = false;
				break;
			}
		}
	}

	bool m_bDownloading = false;
	bool m_bIOFailure = false;
	PlatformAPIFailed m_LeaderboardDownloadFailed;
	void OnLeaderboardDownloadedEntries(LeaderboardScoresDownloaded_t pLeaderboardScoresDownloaded, bool bIOFailure)
	{
		// Reset before the failure check so GetCurrentState stops reporting busy on either
		// outcome.
		m_bDownloading = false;
		m_bIOFailure = bIOFailure;
		if (!m_bIOFailure)
		{
			// At most 8 entries are read, even when Steam returned more.
			int count = Mathf.Min(pLeaderboardScoresDownloaded.m_cEntryCount, k_nMaxLeaderboardEntries);

			int[] details = new int[count];
			LeaderboardEntry_t[] entries = new LeaderboardEntry_t[count];
			// Each entry's details are read into this one-slot buffer, so only the first detail
			// int is kept; an entry with no details gets 0 instead of the previous entry's
			// leftover value.
			int[] volatileInt = new int[1];
			for (int i = 0; i < count; i++)
			{
				SteamUserStats.GetDownloadedLeaderboardEntry(pLeaderboardScoresDownloaded.m_hSteamLeaderboardEntries, i, out entries[i], volatileInt, 1);
				details[i] = volatileInt[0];
				if (entries[i].m_cDetails == 0)
				{
					details[i] = 0;
				}
			}
            
			if (m_LeaderboardDownloadedCallback != null)
			{
				m_LeaderboardDownloadedCallback(entries, details);
			}
		}
		else if (m_LeaderboardDownloadFailed != null)
		{
			m_LeaderboardDownloadFailed("Network error");
		}
	}

	void OnScoreUploaded(LeaderboardScoreUploaded_t pScoreUploadedResult, bool bIOFailure)
	{
		if (bIOFailure)
		{
			if (m_ScoreUploadedFailed != null)
			{
				m_ScoreUploadedFailed("Network error.");
			}
			return;
		}
		if (pScoreUploadedResult.m_bSuccess == 1)
		{
			// True when Steam changed the stored score, which under KeepBest means the new score
			// beat the old one.
			bool newHigh = false;
			if (pScoreUploadedResult.m_bScoreChanged == 1)
			{
				newHigh = true;
				if (pendingReplayData != null)
				{
					if (Debug.isDebugBuild)
					{
						Debug.Log("Score upload succeeded, attempting to upload replay data. Bytes: " + pendingReplayData.Length);
					}
					// Every upload uses the same remote file name, so each replay overwrites the
					// last one before it is shared.
					string filename = REPLAY_FILE_DIR + "replay.bin";
					bool write = SteamRemoteStorage.FileWrite(filename, pendingReplayData, pendingReplayData.Length);
					if (!write)
					{
						Debug.Log("Failed to write replay file to disk before uploading...");
						if (m_ScoreUploadedGhostFailed != null)
						{
							m_ScoreUploadedGhostFailed("Couldn't write replay file.");
						}
					}
					else
					{
						SteamAPICall_t apiCall = SteamRemoteStorage.FileShare(filename);
						// The shared file's handle goes on to OnLeaderboardUGCUploaded.
						replayFileShareResult = CallResult<RemoteStorageFileShareResult_t>.Create(OnLeaderboardUGCUploaded);
						replayFileShareResult.Set(apiCall);
					}
				}
				else
				{
					Debug.Log(@"Uploaded score, but there's no replay data to upload!");
				}
			}
			else if (Debug.isDebugBuild)
			{
				Debug.Log("Score uploaded, not new highscore.");
			}
			// Fires whether or not a replay upload started. The replay outcome arrives through the
			// ghost callbacks: above if the file could not be written, otherwise later.
			if (m_ScoreUploadedCallback != null)
			{
				m_ScoreUploadedCallback(newHigh);
			}
		}
		else if (m_ScoreUploadedFailed != null)
		{
			m_ScoreUploadedFailed("Score upload failed due to Steam error.");
		}
	}
    
	CallResult<LeaderboardUGCSet_t> shareUGCToLeaderboardResult;
	void OnLeaderboardUGCUploaded(RemoteStorageFileShareResult_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_eResult == EResult.k_EResultOK)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("Leaderboard data uploaded. Attaching to leaderboard for player...");
			}
			// Attaches the shared file to the board recorded when the score was uploaded.
			SteamAPICall_t apiCall = SteamUserStats.AttachLeaderboardUGC(m_LeaderboardHandles[pendingReplayDataLeaderboard], pCallback.m_hFile);
			shareUGCToLeaderboardResult = CallResult<LeaderboardUGCSet_t>.Create(UGCSharedToLeaderboard);
			shareUGCToLeaderboardResult.Set(apiCall);
		}
		else
		{
			Debug.Log("Failed uploading replay for highscore. Error: " + pCallback.m_eResult);
			if (m_ScoreUploadedGhostFailed != null)
			{
				m_ScoreUploadedGhostFailed(pCallback.m_eResult.ToString());
			}
		}
	}
	/// <summary>
	/// Last step of the replay chain; it reports through the ghost success or ghost failure
	/// handler.
	/// </summary>
	void UGCSharedToLeaderboard(LeaderboardUGCSet_t pCallback, bool bIOFailure)
	{
		if (pCallback.m_eResult == EResult.k_EResultOK)
		{
			Debug.Log("Replay attached to highscore.");
			if (m_ScoreUploadedGhostSuccess != null)
			{
				m_ScoreUploadedGhostSuccess();
			}
		}
		else
		{
			Debug.LogError("Failed to attached replay to highscore. Error:" + pCallback.m_eResult.ToString());
			if (m_ScoreUploadedGhostFailed != null)
			{
				m_ScoreUploadedGhostFailed(pCallback.m_eResult.ToString());
			}
		}
	}
};
