/*
 * Cycles a leaderboard filter through three fixed labels, and on each step passes the new index to
 * the shared LeaderboardScreenUpdater.
 */
using UnityEngine;
using System.Collections.Generic;

public class FilterOptions : Option 
{
    LeaderboardScreenUpdater leaderboard;

    public override void Start()
    {
        leaderboard = LeaderboardScreenUpdater.Instance(true);
        stringList = new List<string>();

        stringList.Add("Your Rank");
        stringList.Add("Friends");
        stringList.Add("Top 8");

        // optionListLength is the last valid index, 2 here, so Next stops at "Top 8" and Previous
        // stops at "Your Rank".
        optionListLength = (stringList.Count - 1);

        base.Start();
    }

    public override void Previous()
    {
        if (index > 0)
        {
            index--;
            UpdateOptionTextAndArrows();
            leaderboard.DecrementLeaderboardRequestType(index);
        }
        StartCoroutine(WaitToSetSelectedGameObject());
    }

    public override void Next()
    {
        if (index < optionListLength)
        {
            index++;
            UpdateOptionTextAndArrows();
            leaderboard.IncrementLeaderboardRequestType(index);
        }
        StartCoroutine(WaitToSetSelectedGameObject());
    }

    public override void Save()
    {

    }

}
