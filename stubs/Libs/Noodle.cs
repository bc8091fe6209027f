// Stand-in for the publisher's Noodle services (consent, analytics, social, news): no prompt is needed, and each request is logged.
using System;
using UnityEngine;

namespace Noodle.Gdpr
{
    public static class Gdpr
    {
        // Consent is settled at start-up on this platform, and no prompt is ever pending.
        public static bool IsInitialized { get { return true; } }
        public static bool IsConsentPromptRequired { get { return false; } }
    }
}

namespace Noodle
{
    public class NoodleSingleton<T> where T : NoodleSingleton<T>, new()
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new T();
                }
                return instance;
            }
        }
    }

    public class NoodleAnalytics : NoodleSingleton<NoodleAnalytics>
    {
        public void InitializeAnalytics()
        {
            Debug.Log("Noodle analytics: InitializeAnalytics");
        }
    }

    public class NoodleSocial : NoodleSingleton<NoodleSocial>
    {
        public void ShowLeaderboards(string leaderboardId)
        {
            Debug.Log("Noodle social: ShowLeaderboards " + leaderboardId);
        }

        public void ShowAchievements()
        {
            Debug.Log("Noodle social: ShowAchievements");
        }

        public void UnlockAchievement(string achievementId, Action<bool> onComplete)
        {
            Debug.Log("Noodle social: UnlockAchievement " + achievementId);
            if (onComplete != null)
            {
                onComplete(true);
            }
        }
    }

    public class NoodleNewsManager : NoodleSingleton<NoodleNewsManager>
    {
        public void ShowMoreGames()
        {
            Debug.Log("Noodle news: ShowMoreGames");
        }

        // This build runs on a desktop, not a TV box.
        public bool IsTV()
        {
            return false;
        }
    }
}
