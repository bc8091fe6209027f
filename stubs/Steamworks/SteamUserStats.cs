// Stand-in for Steamworks.NET's SteamUserStats: leaderboards, stats and achievements of the signed-in user, kept in memory;
// the stored stats and achievements are also kept in a file under the data folder.
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
    public static class SteamUserStats
    {
        // ---- Leaderboards ----

        public static SteamAPICall_t FindOrCreateLeaderboard(string pchLeaderboardName, ELeaderboardSortMethod eLeaderboardSortMethod, ELeaderboardDisplayType eLeaderboardDisplayType)
        {
            // A board named in FailLookupOf makes only this lookup report an IO failure and then
            // clears the mark; Steamworks itself has no such control.
            if (pchLeaderboardName != null && pchLeaderboardName == SteamStandIn.FailLookupOf)
            {
                SteamStandIn.FailLookupOf = null;
                SteamStandIn.FailNext = true;
            }
            return SteamStandIn.Call(() =>
            {
                SteamStandIn.Board b = SteamStandIn.FindBoard(pchLeaderboardName);
                if (b == null && !string.IsNullOrEmpty(pchLeaderboardName) && pchLeaderboardName.Length <= 128)
                {
                    b = SteamStandIn.CreateBoard(pchLeaderboardName, eLeaderboardSortMethod, eLeaderboardDisplayType);
                }
                return Found(b);
            });
        }

        public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
        {
            return SteamStandIn.Call(() => Found(SteamStandIn.FindBoard(pchLeaderboardName)));
        }

        static LeaderboardFindResult_t Found(SteamStandIn.Board b)
        {
            return new LeaderboardFindResult_t { m_hSteamLeaderboard = new SteamLeaderboard_t(b == null ? 0 : b.Id), m_bLeaderboardFound = (byte)(b == null ? 0 : 1) };
        }

        static SteamStandIn.Board Get(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamStandIn.Board b;
            return SteamStandIn.boards.TryGetValue(hSteamLeaderboard.m_SteamLeaderboard, out b) ? b : null;
        }

        public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamStandIn.Board b = Get(hSteamLeaderboard);
            return b == null ? "" : b.Name;
        }

        public static int GetLeaderboardEntryCount(SteamLeaderboard_t hSteamLeaderboard)
        {
            SteamStandIn.Board b = Get(hSteamLeaderboard);
            return b == null ? 0 : b.Rows.Count;
        }

        /// <summary>
        /// Global: ranks nRangeStart..nRangeEnd (1-based, inclusive). GlobalAroundUser: the same range taken relative
        /// to the user's rank (none if the user has no entry). Friends: the user and their friends; the range is ignored.
        /// </summary>
        public static SteamAPICall_t DownloadLeaderboardEntries(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardDataRequest eLeaderboardDataRequest, int nRangeStart, int nRangeEnd)
        {
            return SteamStandIn.Call(() =>
            {
                SteamStandIn.Board b = Get(hSteamLeaderboard);
                IEnumerable<int> indices = Enumerable.Empty<int>();
                if (b != null)
                {
                    int first = -1, last = -2;
                    switch (eLeaderboardDataRequest)
                    {
                        case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal:
                            first = nRangeStart - 1;
                            last = nRangeEnd - 1;
                            break;
                        case ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobalAroundUser:
                            int mine = b.RankOf(SteamStandIn.Me.m_SteamID) - 1;
                            if (mine >= 0)
                            {
                                first = mine + nRangeStart;
                                last = mine + nRangeEnd;
                            }
                            break;
                        case ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends:
                            indices = Enumerable.Range(0, b.Rows.Count).Where(i => b.Rows[i].User == SteamStandIn.Me.m_SteamID || SteamStandIn.IsFriend(b.Rows[i].User));
                            break;
                    }
                    first = System.Math.Max(first, 0);
                    last = System.Math.Min(last, b.Rows.Count - 1);
                    if (last >= first)
                    {
                        indices = Enumerable.Range(first, last - first + 1);
                    }
                }
                return Download(b, hSteamLeaderboard, indices);
            });
        }

        public static SteamAPICall_t DownloadLeaderboardEntriesForUsers(SteamLeaderboard_t hSteamLeaderboard, CSteamID[] prgUsers, int cUsers)
        {
            // Steam caps this request at 100 users, but this stub checks no count and takes up to
            // cUsers ids from the array.
            return SteamStandIn.Call(() =>
            {
                SteamStandIn.Board b = Get(hSteamLeaderboard);
                HashSet<ulong> wanted = new HashSet<ulong>((prgUsers ?? new CSteamID[0]).Take(cUsers).Select(u => u.m_SteamID));
                return Download(b, hSteamLeaderboard, b == null ? Enumerable.Empty<int>() : Enumerable.Range(0, b.Rows.Count).Where(i => wanted.Contains(b.Rows[i].User)));
            });
        }

        /// <summary>Keeps a copy of the chosen entries (in rank order) under a new entries handle.</summary>
        static LeaderboardScoresDownloaded_t Download(SteamStandIn.Board b, SteamLeaderboard_t hSteamLeaderboard, IEnumerable<int> indices)
        {
            List<KeyValuePair<LeaderboardEntry_t, int[]>> rows = new List<KeyValuePair<LeaderboardEntry_t, int[]>>();
            foreach (int i in indices)
            {
                int[] details;
                LeaderboardEntry_t entry = SteamStandIn.EntryAt(b, i, out details);
                rows.Add(new KeyValuePair<LeaderboardEntry_t, int[]>(entry, details));
            }
            ulong id = SteamStandIn.NewId();
            SteamStandIn.downloads[id] = rows;
            return new LeaderboardScoresDownloaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_hSteamLeaderboardEntries = new SteamLeaderboardEntries_t(id), m_cEntryCount = rows.Count };
        }

        /// <summary>Fills one downloaded entry; copies up to cDetailsMax of its details (m_cDetails tells how many it has).</summary>
        public static bool GetDownloadedLeaderboardEntry(SteamLeaderboardEntries_t hSteamLeaderboardEntries, int index, out LeaderboardEntry_t pLeaderboardEntry, int[] pDetails, int cDetailsMax)
        {
            pLeaderboardEntry = default(LeaderboardEntry_t);
            List<KeyValuePair<LeaderboardEntry_t, int[]>> rows;
            if (!SteamStandIn.downloads.TryGetValue(hSteamLeaderboardEntries.m_SteamLeaderboardEntries, out rows) || index < 0 || index >= rows.Count)
            {
                return false;
            }
            pLeaderboardEntry = rows[index].Key;
            int[] details = rows[index].Value;
            int n = System.Math.Min(details.Length, System.Math.Min(cDetailsMax, pDetails == null ? 0 : pDetails.Length));
            for (int i = 0; i < n; i++)
            {
                pDetails[i] = details[i];
            }
            return true;
        }

        /// <summary>KeepBest writes only a better score (by the board's sort); ForceUpdate always writes. A changed score drops the attached UGC.</summary>
        public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
        {
            return SteamStandIn.Call(() =>
            {
                LeaderboardScoreUploaded_t result = new LeaderboardScoreUploaded_t { m_hSteamLeaderboard = hSteamLeaderboard, m_nScore = nScore };
                SteamStandIn.Board b = Get(hSteamLeaderboard);
                if (b != null)
                {
                    ulong me = SteamStandIn.Me.m_SteamID;
                    result.m_nGlobalRankPrevious = b.RankOf(me);
                    bool changed = b.Submit(me, nScore, pScoreDetails, cScoreDetailsCount, eLeaderboardUploadScoreMethod == ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodForceUpdate);
                    result.m_bSuccess = 1;
                    result.m_bScoreChanged = (byte)(changed ? 1 : 0);
                    result.m_nGlobalRankNew = b.RankOf(me);
                }
                return result;
            });
        }

        /// <summary>Attaches a shared file to the user's entry on the board.</summary>
        public static SteamAPICall_t AttachLeaderboardUGC(SteamLeaderboard_t hSteamLeaderboard, UGCHandle_t hUGC)
        {
            return SteamStandIn.Call(() =>
            {
                SteamStandIn.Board b = Get(hSteamLeaderboard);
                int rank = b == null ? 0 : b.RankOf(SteamStandIn.Me.m_SteamID);
                bool ok = rank > 0 && SteamStandIn.sharedFiles.ContainsKey(hUGC.m_UGCHandle);
                if (ok)
                {
                    b.Rows[rank - 1].Ugc = hUGC;
                }
                return new LeaderboardUGCSet_t { m_eResult = ok ? EResult.k_EResultOK : EResult.k_EResultFail, m_hSteamLeaderboard = hSteamLeaderboard };
            });
        }

        // ---- Stats and achievements: set locally, kept by the server on StoreStats ----

        /// <summary>Loads the stored stats and achievements; a UserStatsReceived_t callback follows.</summary>
        public static bool RequestCurrentStats()
        {
            EResult result = EResult.k_EResultFail;
            if (!SteamStandIn.TakeFailure())
            {
                SteamStandIn.LoadStoredStats();
                SteamStandIn.localStats = new Dictionary<string, object>(SteamStandIn.storedStats);
                SteamStandIn.localAchievements = new HashSet<string>(SteamStandIn.storedAchievements);
                SteamStandIn.statsLoaded = true;
                result = EResult.k_EResultOK;
            }
            SteamStandIn.Post(new UserStatsReceived_t { m_nGameID = GameID(), m_eResult = result, m_steamIDUser = SteamStandIn.Me });
            return true;
        }

        static ulong GameID()
        {
            return new CGameID(SteamUtils.GetAppID()).m_GameID;
        }

        /// <summary>Any stat name starts at 0; a name holds one type, so reading it as the other type fails.</summary>
        public static bool GetStat(string pchName, out int pData)
        {
            // Real Steam answers false for a stat the app has not defined. This stub accepts any
            // name, and a name takes its int or float type from the first value set for it.
            object value = StatOf(pchName, 0);
            pData = value is int ? (int)value : 0;
            return value is int;
        }

        public static bool GetStat(string pchName, out float pData)
        {
            object value = StatOf(pchName, 0f);
            pData = value is float ? (float)value : 0f;
            return value is float;
        }

        public static bool SetStat(string pchName, int nData)
        {
            return SetStatTo(pchName, nData);
        }

        public static bool SetStat(string pchName, float fData)
        {
            return SetStatTo(pchName, fData);
        }

        static object StatOf(string name, object zero)
        {
            object value = null;
            if (SteamStandIn.statsLoaded && name != null && !SteamStandIn.localStats.TryGetValue(name, out value))
            {
                value = zero;
            }
            return value;
        }

        static bool SetStatTo(string name, object value)
        {
            object old = StatOf(name, value);
            if (old == null || old.GetType() != value.GetType())
            {
                return false;
            }
            SteamStandIn.localStats[name] = value;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = SteamStandIn.statsLoaded && SteamStandIn.localAchievements.Contains(pchName);
            // Real Steam answers false for an achievement the app has not defined, but here any
            // non-null name counts once stats are loaded.
            return SteamStandIn.statsLoaded && pchName != null;
        }

        public static bool SetAchievement(string pchName)
        {
            // As in GetAchievement, any non-null name is accepted here, where Steam would refuse
            // an undefined achievement.
            bool ok = SteamStandIn.statsLoaded && pchName != null;
            if (ok)
            {
                SteamStandIn.localAchievements.Add(pchName);
            }
            return ok;
        }

        public static bool ClearAchievement(string pchName)
        {
            bool ok = SteamStandIn.statsLoaded && pchName != null;
            if (ok)
            {
                SteamStandIn.localAchievements.Remove(pchName);
            }
            return ok;
        }

        /// <summary>Sends the local stats and achievements to the server; a UserStatsStored_t callback follows.</summary>
        public static bool StoreStats()
        {
            if (!SteamStandIn.statsLoaded)
            {
                return false;
            }
            EResult result = EResult.k_EResultFail;
            if (!SteamStandIn.TakeFailure())
            {
                SteamStandIn.storedStats = new Dictionary<string, object>(SteamStandIn.localStats);
                SteamStandIn.storedAchievements = new HashSet<string>(SteamStandIn.localAchievements);
                SteamStandIn.SaveStoredStats();
                SteamStandIn.StoreStatsCount++;
                result = EResult.k_EResultOK;
            }
            SteamStandIn.Post(new UserStatsStored_t { m_nGameID = GameID(), m_eResult = result });
            return true;
        }
    }
}
