// Stand-in for the Steam client's own state (one signed-in user, in memory), with the controls tests and the host use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Steamworks
{
    /// <summary>
    /// Holds what the Steam client and its servers would hold: users, leaderboards, stats, achievements,
    /// shared files (UGC) and the results waiting for SteamAPI.RunCallbacks. Cloud files, and the user's
    /// stored stats and achievements, live on disk.
    /// </summary>
    public static class SteamStandIn
    {
        internal sealed class Row
        {
            public ulong User;
            public int Score;
            public int[] Details = new int[0];
            public UGCHandle_t Ugc = UGCHandle_t.Invalid;
            public ulong Time;
        }

        internal sealed class Board
        {
            public ulong Id;
            public string Name;
            public ELeaderboardSortMethod Sort;
            public ELeaderboardDisplayType Display;
            public readonly List<Row> Rows = new List<Row>(); // in rank order

            public int RankOf(ulong user)
            {
                return Rows.FindIndex(r => r.User == user) + 1;
            }

            public bool Better(int score, int than)
            {
                return Sort == ELeaderboardSortMethod.k_ELeaderboardSortMethodAscending ? score < than : score > than;
            }

            /// <summary>Writes the user's entry when forced, new, or better; returns whether the score changed.</summary>
            public bool Submit(ulong user, int score, int[] details, int count, bool force)
            {
                Row row = Rows.Find(r => r.User == user);
                if (row != null && !force && !Better(score, row.Score))
                {
                    return false;
                }
                bool changed = row == null || row.Score != score;
                if (row == null)
                {
                    row = new Row { User = user };
                    Rows.Add(row);
                }
                count = Math.Max(0, Math.Min(count, Math.Min(details == null ? 0 : details.Length, 64)));
                row.Details = new int[count];
                if (count > 0)
                {
                    Array.Copy(details, row.Details, count);
                }
                if (changed)
                {
                    row.Score = score;
                    row.Time = ++lastId;
                    row.Ugc = UGCHandle_t.Invalid;
                    Rows.Sort((a, b) => a.Score != b.Score ? (Better(a.Score, b.Score) ? -1 : 1) : a.Time.CompareTo(b.Time));
                }
                return changed;
            }
        }

        internal sealed class SharedFile
        {
            public string Name;
            public byte[] Data;
            public ulong Owner;
        }

        struct Pending
        {
            public ulong Call;
            public object Result;
            public bool IOFailure;
        }

        internal static readonly CSteamID Me = new CSteamID(76561197960265729UL);
        static ulong lastId;
        static ulong lastAccount = 1;
        static readonly List<Pending> pending = new List<Pending>();
        internal static readonly Dictionary<ulong, IResultListener> callResults = new Dictionary<ulong, IResultListener>();
        internal static readonly List<IResultListener> callbacks = new List<IResultListener>();
        internal static readonly Dictionary<ulong, KeyValuePair<string, bool>> users = new Dictionary<ulong, KeyValuePair<string, bool>>();
        internal static readonly Dictionary<ulong, Board> boards = new Dictionary<ulong, Board>();
        internal static readonly Dictionary<ulong, List<KeyValuePair<LeaderboardEntry_t, int[]>>> downloads = new Dictionary<ulong, List<KeyValuePair<LeaderboardEntry_t, int[]>>>();
        internal static readonly Dictionary<ulong, SharedFile> sharedFiles = new Dictionary<ulong, SharedFile>();
        internal static Dictionary<string, object> localStats = new Dictionary<string, object>(), storedStats = new Dictionary<string, object>();
        internal static HashSet<string> localAchievements = new HashSet<string>(), storedAchievements = new HashSet<string>();
        internal static bool statsLoaded;

        /// <summary>The signed-in user's persona name.</summary>
        public static string UserName = "Player";

        /// <summary>Whether the Steam client runs, so that SteamAPI.Init succeeds.</summary>
        public static bool ClientRunning = true;

        /// <summary>When set, the next asynchronous request does nothing and reports failure (an IO failure for a call result).</summary>
        public static bool FailNext;

        /// <summary>When set to a leaderboard's name, that board's next lookup reports an IO failure.</summary>
        public static string FailLookupOf;

        /// <summary>Number of successful SteamUserStats.StoreStats calls.</summary>
        public static int StoreStatsCount { get; internal set; }

        /// <summary>Forgets everything held in memory; cloud files and stored stats on disk stay.</summary>
        public static void Reset()
        {
            pending.Clear();
            callResults.Clear();
            callbacks.Clear();
            users.Clear();
            boards.Clear();
            downloads.Clear();
            sharedFiles.Clear();
            localStats.Clear();
            storedStats.Clear();
            localAchievements.Clear();
            storedAchievements.Clear();
            statsLoaded = false;
            StoreStatsCount = 0;
            FailNext = false;
            FailLookupOf = null;
            ClientRunning = true;
            UserName = "Player";
        }

        /// <summary>Adds another Steam user and returns their Steam id.</summary>
        public static ulong AddUser(string name, bool friend)
        {
            ulong id = Me.m_SteamID + lastAccount++;
            users[id] = new KeyValuePair<string, bool>(name, friend);
            return id;
        }

        /// <summary>Sets a user's entry on a board (created, sorted descending, if missing), with an optional attached file.</summary>
        public static void AddLeaderboardEntry(string board, ulong user, int score, int[] details, byte[] ugcContent = null)
        {
            Board b = FindBoard(board) ?? CreateBoard(board, ELeaderboardSortMethod.k_ELeaderboardSortMethodDescending, ELeaderboardDisplayType.k_ELeaderboardDisplayTypeNumeric);
            b.Submit(user, score, details, details == null ? 0 : details.Length, true);
            if (ugcContent != null)
            {
                b.Rows[b.RankOf(user) - 1].Ugc = Share(board, ugcContent, user);
            }
        }

        /// <summary>Reads a user's entry on a board: rank, score, details, and the attached file's content (or null).</summary>
        public static bool GetLeaderboardEntry(string board, ulong user, out LeaderboardEntry_t entry, out int[] details, out byte[] ugcContent)
        {
            Board b = FindBoard(board);
            int rank = b == null ? 0 : b.RankOf(user);
            entry = default(LeaderboardEntry_t);
            details = null;
            ugcContent = null;
            if (rank == 0)
            {
                return false;
            }
            entry = EntryAt(b, rank - 1, out details);
            SharedFile file;
            if (sharedFiles.TryGetValue(entry.m_hUGC.m_UGCHandle, out file))
            {
                ugcContent = file.Data;
            }
            return true;
        }

        /// <summary>A stat as last stored with StoreStats (0 if never stored).</summary>
        public static int GetStatInt(string name)
        {
            object value;
            return storedStats.TryGetValue(name, out value) && value is int ? (int)value : 0;
        }

        public static float GetStatFloat(string name)
        {
            object value;
            return storedStats.TryGetValue(name, out value) && value is float ? (float)value : 0f;
        }

        /// <summary>Whether an achievement was unlocked and stored with StoreStats.</summary>
        public static bool IsAchievementUnlocked(string name)
        {
            return storedAchievements.Contains(name);
        }

        public static IEnumerable<string> UnlockedAchievements
        {
            get { return storedAchievements.ToArray(); }
        }

        static string StatsFile
        {
            get { return Path.Combine(UnityEngine.Application.persistentDataPath, "SteamUserStats.txt"); }
        }

        // Steam's API names hold no spaces, so this prefix keeps achievements apart from stats in the file.
        const string AchievementKey = "achievement ";

        /// <summary>Writes the stored stats and achievements in the PlayerPrefs stand-in's file form.</summary>
        internal static void SaveStoredStats()
        {
            UnityEngine.PlayerPrefs.Write(StatsFile, storedStats.Concat(storedAchievements.Select(a => new KeyValuePair<string, object>(AchievementKey + a, 1))));
        }

        internal static void LoadStoredStats()
        {
            if (!File.Exists(StatsFile))
            {
                return;
            }
            storedStats = new Dictionary<string, object>();
            storedAchievements = new HashSet<string>();
            foreach (KeyValuePair<string, object> value in UnityEngine.PlayerPrefs.Read(StatsFile))
            {
                if (value.Key.StartsWith(AchievementKey))
                {
                    storedAchievements.Add(value.Key.Substring(AchievementKey.Length));
                }
                else
                {
                    storedStats[value.Key] = value.Value;
                }
            }
        }

        internal static ulong NewId()
        {
            return ++lastId;
        }

        internal static string NameOf(ulong user)
        {
            KeyValuePair<string, bool> u;
            return user == Me.m_SteamID ? UserName : users.TryGetValue(user, out u) ? u.Key : "[unknown]";
        }

        internal static bool IsFriend(ulong user)
        {
            KeyValuePair<string, bool> u;
            return users.TryGetValue(user, out u) && u.Value;
        }

        internal static Board FindBoard(string name)
        {
            return boards.Values.FirstOrDefault(b => b.Name == name);
        }

        internal static Board CreateBoard(string name, ELeaderboardSortMethod sort, ELeaderboardDisplayType display)
        {
            Board b = new Board { Id = NewId(), Name = name, Sort = sort, Display = display };
            boards[b.Id] = b;
            return b;
        }

        internal static LeaderboardEntry_t EntryAt(Board b, int index, out int[] details)
        {
            Row r = b.Rows[index];
            details = r.Details;
            return new LeaderboardEntry_t { m_steamIDUser = new CSteamID(r.User), m_nGlobalRank = index + 1, m_nScore = r.Score, m_cDetails = r.Details.Length, m_hUGC = r.Ugc };
        }

        internal static UGCHandle_t Share(string name, byte[] data, ulong owner)
        {
            UGCHandle_t handle = new UGCHandle_t(NewId());
            sharedFiles[handle.m_UGCHandle] = new SharedFile { Name = name, Data = (byte[])data.Clone(), Owner = owner };
            return handle;
        }

        internal static bool TakeFailure()
        {
            bool fail = FailNext;
            FailNext = false;
            return fail;
        }

        /// <summary>Does an API call's work now (unless failing) and queues its result for RunCallbacks.</summary>
        internal static SteamAPICall_t Call<T>(Func<T> work)
        {
            bool fail = TakeFailure();
            SteamAPICall_t call = new SteamAPICall_t(NewId());
            pending.Add(new Pending { Call = call.m_SteamAPICall, Result = fail ? default(T) : work(), IOFailure = fail });
            return call;
        }

        /// <summary>Queues a result for every registered Callback of its type.</summary>
        internal static void Post<T>(T result)
        {
            pending.Add(new Pending { Result = result });
        }

        /// <summary>Delivers, in order, the results queued before this call; results queued meanwhile wait for the next.</summary>
        internal static void RunCallbacks()
        {
            Pending[] due = pending.ToArray();
            pending.Clear();
            foreach (Pending p in due)
            {
                IResultListener listener;
                if (p.Call != 0)
                {
                    if (callResults.Remove(p.Call, out listener))
                    {
                        listener.Deliver(p.Result, p.IOFailure);
                    }
                }
                else
                {
                    foreach (IResultListener l in callbacks.ToArray())
                    {
                        l.Deliver(p.Result, false);
                    }
                }
            }
        }

        internal static void DropPending()
        {
            pending.Clear();
        }
    }
}
