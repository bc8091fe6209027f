/*
 * Drives event selection for the game mode chosen in a ModeSelectOptions. It lists the tracks the
 * save game has unlocked, shows the current track's localized name and silhouette, points the
 * leaderboard screen at that track and loads its scene on Play. Each mode keeps four parallel
 * lists (name keys, leaderboard enum values, scene numbers and sprites), all read with one shared
 * index. Start builds the lists, Previous and Next move the index within the current mode,
 * ModeChanged resets it, and UIStateCache keeps it so the selection survives leaving and reopening
 * the screen.
 */
using Rewired;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LeaderboardSelectOptions : Option
{
    /// <summary>
    /// The name lists hold localization keys, not display text. Entry i of a mode's name, scene,
    /// image and enum lists describes one track, so each Add in InitLevels must append to all four
    /// of that mode's lists together.
    /// </summary>
    List<string> TutorialStringList;
    List<string> DriftTrackStringList;
    List<string> DriftkhanaStringList;
    List<string> MtnDriftStringList;
    List<string> NightDriftStringList;

    List<int> TutorialSceneList;
    List<int> DriftTrackSceneList;
    List<int> DriftkhanaSceneList;
    List<int> MtnDriftSceneList;
    List<int> NightDriftSceneList;

    List<Sprite> TutorialImageList;
    List<Sprite> DriftTrackImageList;
    List<Sprite> DriftkhanaImageList;
    List<Sprite> MtnDriftImageList;
    List<Sprite> NightDriftImageList;

    List<int> TutorialLeaderboardEnums;
    List<int> DriftTrackLeaderboardEnums;
    List<int> DriftkhanaLeaderboardEnums;
    List<int> MtnDriftLeaderboardEnums;
    List<int> NightDriftLeaderboardEnums;

    /// <summary>
    /// selectedMode on this component chooses which list set every method reads. A value outside
    /// the five known modes makes the methods log and skip the list lookup.
    /// </summary>
    public ModeSelectOptions modeSelectOption;
    public Image trackImage;

    /// <summary>
    /// It is created with new rather than found in the scene, and RefreshChallenges is its only
    /// user here.
    /// </summary>
    private EventChallengeDisplayer eventChallengeDisplayer;

    public override void Start()
    {
        // Fresh lists on each Start mean InitLevels always fills empty lists and never appends to
        // old entries.
        TutorialStringList = new List<string>();
        DriftTrackStringList = new List<string>();
        DriftkhanaStringList = new List<string>();
        MtnDriftStringList = new List<string>();
        NightDriftStringList = new List<string>();
                    
        TutorialSceneList = new List<int>();
        DriftTrackSceneList = new List<int>();
        DriftkhanaSceneList = new List<int>();
        MtnDriftSceneList = new List<int>();
        NightDriftSceneList = new List<int>();
        
        TutorialLeaderboardEnums = new List<int>();
        DriftTrackLeaderboardEnums = new List<int>();
        DriftkhanaLeaderboardEnums = new List<int>();
        MtnDriftLeaderboardEnums = new List<int>();
        NightDriftLeaderboardEnums = new List<int>();

        TutorialImageList = new List<Sprite>();
        DriftTrackImageList = new List<Sprite>();
        DriftkhanaImageList = new List<Sprite>();
        MtnDriftImageList = new List<Sprite>();
        NightDriftImageList = new List<Sprite>();

        eventChallengeDisplayer = new EventChallengeDisplayer();

        index = 0;
        // A cached index from an earlier visit replaces 0; a cached 0 behaves the same as no
        // cache.
        if (UIStateCache.EventScreenEventIndex != 0)
        {
            index = UIStateCache.EventScreenEventIndex;
        }

        // InitLevels must run before any Refresh call, because those index into the lists it
        // fills.
        InitLevels();

        // RefreshLeaderboard runs before optionListLength is set, and it is where a cached index
        // too large for the current mode gets clamped. For example, a cached 4 with three drift
        // tracks becomes 2, with an error logged.
        RefreshLeaderboard();
        RefreshChallenges();
        // optionListLength is set last so it is in place before base.Start runs.
        RefreshOptionListLength();

        base.Start();
    }

    private void InitLevels()
    {
        //Tutorial Zone
        TutorialStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.BowListTutorial]);
        // The Leaderboard value goes in as an int and is cast back when the leaderboard is chosen,
        // so this list and the display-name lookup above use the same enum value.
        TutorialLeaderboardEnums.Add((int)Leaderboard.BowListTutorial);
        TutorialSceneList.Add((int)KMScene.Tut01_Boardwalk_Bowl);
        // Resources.Load runs once per unlocked track at Start, so every silhouette shown later is
        // already loaded.
        TutorialImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/TUT1"));

        TutorialStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.AcaiLoopTutorial]);
        TutorialLeaderboardEnums.Add((int)Leaderboard.AcaiLoopTutorial);
        TutorialSceneList.Add((int)KMScene.Tut02_Boardwalk_AcaiLoop);
        TutorialImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/TUT2"));
        
        TutorialStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.KebabWayBackTutorial]);
        TutorialLeaderboardEnums.Add((int)Leaderboard.KebabWayBackTutorial);
        TutorialSceneList.Add((int)KMScene.Tut03_Boardwalk_KebabWay);
        TutorialImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/TUT3"));

        //World 1 (Boardwalk)
        DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.HubcapHillDriftTrack]);
        DriftTrackLeaderboardEnums.Add((int)Leaderboard.HubcapHillDriftTrack);
        DriftTrackSceneList.Add((int)KMScene.W1DT01_Boardwalk_HubcapHill);      
        DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT1"));

        DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.PacificDrifterDriftTrack]);
        DriftTrackLeaderboardEnums.Add((int)Leaderboard.PacificDrifterDriftTrack);
        DriftTrackSceneList.Add((int)KMScene.W1DT05_Boardwalk_TheGauntlet);
        DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT5"));

        // The World 1 night track depends only on its own night flag, not on any world unlock.
        // Every later night track sits inside its world's block and needs both flags.
        if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_1_NIGHT_EVENT_UNLOCKED, 0) == 1)
        {
            NightDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.NightDrift_HubcapHill]);
            NightDriftLeaderboardEnums.Add((int)Leaderboard.NightDrift_HubcapHill);
            NightDriftSceneList.Add((int)KMScene.W1NDT01_Boardwalk_HubcapHill);
            NightDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/ND1"));
        }

        //World 2 (Goober Track)
        if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 0) == 1 || SaveGame.GetInt(PlayerPrefsConstants.HAS_COMPLETED_GAME, 0) == 1)
        {
            //Tutorial Zone
            TutorialStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.PlazaPanicTutorial]);
            TutorialLeaderboardEnums.Add((int)Leaderboard.PlazaPanicTutorial);
            TutorialSceneList.Add((int)KMScene.Tut04_GooberTrack_PlazaPanic);
            TutorialImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA2"));
        }

        // Plaza Panic is appended before Quad Swerve, so with World 2 open they become tutorial
        // indices 3 and 4, after the three World 1 tutorials.
        if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 0) == 1 || SaveGame.GetInt(PlayerPrefsConstants.HAS_COMPLETED_GAME, 0) == 1)
        {
            TutorialStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.QuadSwerveTutorial]);
            TutorialLeaderboardEnums.Add((int)Leaderboard.QuadSwerveTutorial);
            TutorialSceneList.Add((int)KMScene.Tut05_GooberTrack_QuadSwerve);
            TutorialImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA2"));
        }

        //DriftTrack Zone
        if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 0) == 1 || SaveGame.GetInt(PlayerPrefsConstants.HAS_COMPLETED_GAME, 0) == 1)
        {
            // These two drift tracks follow the World 1 pair at drift indices 2 and 3. The two
            // Driftkhana tracks below become indices 0 and 1, because Driftkhana has no World 1
            // entries.
            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.TheLubelooDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.TheLubelooDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W2DT04_GooberTrack_TheLubeloo);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT4"));

            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.PolePositionDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.PolePositionDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W2DT06_GooberTrack_PolePosition);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT6"));

            //Drifkhana-World2 Zone
            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.GooberHappyLoopDriftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.GooberHappyLoopDriftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W2DA01_GooberTrack_GooberHappyLoop);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA1"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.BonusBowlDriftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.BonusBowlDriftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W2DA02_GooberTrack_BonusBowl);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA2"));
                                  
            // Because this is nested in the World 2 block, a set night flag adds nothing while
            // World 2 is still locked.
            if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_NIGHT_EVENT_UNLOCKED, 0) == 1)
            {
                NightDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.NightDrift_GooberHappyLoop]);
                NightDriftLeaderboardEnums.Add((int)Leaderboard.NightDrift_GooberHappyLoop);
                NightDriftSceneList.Add((int)KMScene.W2NDA01_GooberTrack_GooberHappyLoop);
                NightDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/ND2"));
            }
        }

        //World 3 (Watermelon)
        if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_3_IS_UNLOCKED, 0) == 1 || SaveGame.GetInt(PlayerPrefsConstants.HAS_COMPLETED_GAME, 0) == 1)
        {
            // Positions here depend on which earlier worlds are open. With Worlds 2 and 3 open,
            // Dome and Stadium are drift indices 4 and 5; with only World 3 open, they are 2 and
            // 3. This is why a cached index can point past the end of a list.
            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.WatermelonDomeDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.WatermelonDomeDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W3DT02_Watermelon_Dome);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT2"));

            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.WatermelonStadiumDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.WatermelonStadiumDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W3DT03_Watermelon_Stadium);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT3"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.DoubleTroubleDriftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.DoubleTroubleDriftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W3DA03_Watermelon_DoubleTrouble);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA3"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.WatermelonLoopDriftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.WatermelonLoopDriftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W3DA04_Watermelon_Paradise);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA4"));

            if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_3_NIGHT_EVENT_UNLOCKED, 0) == 1)
            {
                NightDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.NightDrift_WatermelonDome]);
                NightDriftLeaderboardEnums.Add((int)Leaderboard.NightDrift_WatermelonDome);
                NightDriftSceneList.Add((int)KMScene.W3NDT02_WatermelonTrack_WatermelonDome);
                NightDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/ND3"));
            }
        }

        //World 4 (Destruction Derby)
        if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_4_IS_UNLOCKED, 0) == 1 || SaveGame.GetInt(PlayerPrefsConstants.HAS_COMPLETED_GAME, 0) == 1)
        {
            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.TitanTriadDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.TitanTriadDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W4DT01_DestructionDerby_TitanTriad);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT7"));

            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.DirtyDiveDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.DirtyDiveDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W4DT02_WaterdropTrack_DirtyDive);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT8"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.BanzaiDerbyDriftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.BanzaiDerbyDriftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W4DA05_DestructionDerby_BanzaiDerby);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA5"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.Montecarlo196Driftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.Montecarlo196Driftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W4DA06_Waterdrop_MonteCarlo);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA6"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.NoPartyLikeARallyPartyDriftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.NoPartyLikeARallyPartyDriftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W4DA09_DestructionDerby_NoPartyLikeARallyParty);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA9"));

            //MtnDrift-World4 Zone
            MtnDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.HaulMijiData]);
            // MtnDrift entries first appear in this World 4 block, so that mode's lists stay empty
            // until World 4 or game completion is unlocked.
            MtnDriftLeaderboardEnums.Add((int)Leaderboard.HaulMijiData);
            MtnDriftSceneList.Add((int)KMScene.W4MTNDT01_DestructionDerby_HaulMijiData);
            MtnDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/MTNDT1"));

            MtnDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.GooberSummitMtnDrift]);
            MtnDriftLeaderboardEnums.Add((int)Leaderboard.GooberSummitMtnDrift);
            MtnDriftSceneList.Add((int)KMScene.W4MTNDT02_GoberSummit_Platform);
            MtnDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/MTNDT2"));

            if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_4_NIGHT_EVENT_UNLOCKED, 0) == 1)
            {
                NightDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.NightDrift_TitanTriad]);
                NightDriftLeaderboardEnums.Add((int)Leaderboard.NightDrift_TitanTriad);
                NightDriftSceneList.Add((int)KMScene.W4NDT01_DestructionDerby_TitanTriad);
                NightDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/ND4"));
            }
        }

        //World 5 (Twister)
        if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_5_IS_UNLOCKED, 0) == 1 || SaveGame.GetInt(PlayerPrefsConstants.HAS_COMPLETED_GAME, 0) == 1)
        {
            // World 5 appends last to every list, so its tracks always sit at the end of each
            // mode's order.
            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.OllieOutsideDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.OllieOutsideDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W5DT01_Twister_OllieOutside);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT9"));

            DriftTrackStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.KidMissoulaDriftTrack]);
            DriftTrackLeaderboardEnums.Add((int)Leaderboard.KidMissoulaDriftTrack);
            DriftTrackSceneList.Add((int)KMScene.W5DT02_Twister_KidMissoula);
            DriftTrackImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DT10"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.FavorelliAndPlay196Driftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.FavorelliAndPlay196Driftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W5DA07_Twister_Favorelli);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA7"));

            DriftkhanaStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.RollingDutchmanDriftkhana]);
            DriftkhanaLeaderboardEnums.Add((int)Leaderboard.RollingDutchmanDriftkhana);
            DriftkhanaSceneList.Add((int)KMScene.W5DA08_Twister_RollingDutchmanLane);
            DriftkhanaImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/DA8"));

            //MtnDrift-World5 Zone
            MtnDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.BredaTimmerDataMtnDrift]);
            MtnDriftLeaderboardEnums.Add((int)Leaderboard.BredaTimmerDataMtnDrift);
            MtnDriftSceneList.Add((int)KMScene.W5MTNDT03_Twister_BredaTimmerData);
            MtnDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/MTNDT3"));

            MtnDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.KevinFlaggDataMtnDrift]);
            MtnDriftLeaderboardEnums.Add((int)Leaderboard.KevinFlaggDataMtnDrift);
            MtnDriftSceneList.Add((int)KMScene.W5MTNDT04_Twister_GuillermoPuenteData);
            MtnDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/MTNDT4"));

            if (SaveGame.GetInt(PlayerPrefsConstants.WORLD_5_NIGHT_EVENT_UNLOCKED, 0) == 1)
            {
                NightDriftStringList.Add(LeaderboardTypes.k_LeaderboardNamesForDisplay[(int)Leaderboard.NightDrift_WaterDrop]);
                NightDriftLeaderboardEnums.Add((int)Leaderboard.NightDrift_WaterDrop);
                NightDriftSceneList.Add((int)KMScene.W5NDT02_Twister_WaterDrop);
                NightDriftImageList.Add(Resources.Load<Sprite>("Textures/TrackSilhouettes/ND5"));
            }
        }
    }

    public override void Previous()
    {
        // The bound is recomputed first because the mode may have changed since the last step. The
        // optionListLength > 0 test means a mode with one track, or none, never moves.
        RefreshOptionListLength();
        if (optionListLength > 0 && index > 0)
        {
            index--;
            UpdateOptionTextAndArrows();
            RefreshLeaderboard();
            RefreshChallenges();
        }
        // The index is cached even when it did not change, and focus is reset in either case.
        UIStateCache.EventScreenEventIndex = index;
        StartCoroutine(WaitToSetSelectedGameObject());
    }

    public override void Next()
    {
        // This mirrors Previous. With four drift tracks the bound is 3, so index goes 0, 1, 2, 3
        // and then stays at 3.
        RefreshOptionListLength();
        if (optionListLength > 0 && index < optionListLength)
        {
            index++;
            UpdateOptionTextAndArrows();
            RefreshLeaderboard();
            RefreshChallenges();
        }
        UIStateCache.EventScreenEventIndex = index;
        StartCoroutine(WaitToSetSelectedGameObject());
    }

    public override void Save()
    {

    }



    public override void UpdateOptionTextAndArrows()
    {
            string dispName = string.Empty;
        	// The name and sprite come from the current mode's lists at index, so index must
        	// already be inside that list's range.
        	switch (modeSelectOption.selectedMode) {
        	case (int)ModeSelectOptions.GameModes.Tutorial:
        		dispName = TutorialStringList[index];
                trackImage.sprite = TutorialImageList[index];
        		break;
        	case (int)ModeSelectOptions.GameModes.Drift:
        		dispName = DriftTrackStringList[index];
                trackImage.sprite = DriftTrackImageList[index];
        		break;
        	case (int)ModeSelectOptions.GameModes.Drifkhana:
        		dispName = DriftkhanaStringList[index];
                trackImage.sprite = DriftkhanaImageList[index];
                break;
            case (int)ModeSelectOptions.GameModes.MtnDrift:
                dispName = MtnDriftStringList[index];
                trackImage.sprite = MtnDriftImageList[index];
                break;
            case (int)ModeSelectOptions.GameModes.NightDrift:
                dispName = NightDriftStringList[index];
                trackImage.sprite = NightDriftImageList[index];
                break; 
        	default:
        		print("unknown mode");
        		break;
        }
        // The stored names are localization keys and are translated only at this point.
        dispName = Localization.getString(dispName);
        // Tinting the image black draws the track sprite as a dark silhouette.
        trackImage.color = Color.black;
        // Both the Selected and DeSelected label objects get the same name, so they show the same
        // track.
        this.parentGameobject.transform.Find("Selected/Label").GetComponent<TMPro.TextMeshPro>().text = dispName;
        this.parentGameobject.transform.Find("DeSelected/Label").GetComponent<TMPro.TextMeshPro>().text = dispName;
        this.UpdateArrows();
    }

    private void RefreshLeaderboard()
    {
        LeaderboardScreenUpdater leaderboard = LeaderboardScreenUpdater.Instance(true);
        // The ! test on a UnityEngine.Object is true when it is null or destroyed. In that case an
        // error is logged, a message is shown and the update is skipped.
        if (!leaderboard)
        {
            Debug.LogError("no LeaderboardScreenUpdator instance in LeaderboardSelectOptions!");
            GameMessageDisplay.AddMessage("Internal error. Please send log to developer.");
            return;
        }

        List<int> leaderboardEnums = null;
        switch (modeSelectOption.selectedMode)
        {
            case (int)ModeSelectOptions.GameModes.Tutorial:
                leaderboardEnums = TutorialLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.Drift:
                leaderboardEnums = DriftTrackLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.Drifkhana:
                leaderboardEnums = DriftkhanaLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.MtnDrift:
                leaderboardEnums = MtnDriftLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.NightDrift:
                leaderboardEnums = NightDriftLeaderboardEnums;
                break;
            default:
                print("unknown mode");
                break;
        }
        // leaderboardEnums stays null for an unknown mode, which leaves the current leaderboard
        // unchanged.
        if (leaderboardEnums != null)
        {
            // An out-of-range index is logged and clamped to 0 through Count - 1. The clamped
            // value is stored back in index, so later reads of the other lists use it as well.
            if (index < 0 || leaderboardEnums.Count <= index)
            {
                Debug.LogError("Invalid index in LeaderboardSelectOptions: " + index + " mode: " + modeSelectOption.selectedMode);
                index = Mathf.Clamp(index, 0, leaderboardEnums.Count - 1);
            }
            leaderboard.SetCurrentLeaderboardByName((Leaderboard)leaderboardEnums[index]);
        }
    }

    public void RefreshChallenges()
    {
        // This runs after every index or mode change so the challenges shown follow the selected
        // event.
        eventChallengeDisplayer.Refresh(false);
    }


    private bool RefreshOptionListLength()
    {
        // Sets optionListLength to the current mode's last valid index, Count - 1: three entries
        // give 2, one gives 0 and an empty list gives -1. It returns false only for an unknown
        // mode, which leaves the old value in place.
        switch (modeSelectOption.selectedMode)
        {
            case (int)ModeSelectOptions.GameModes.Tutorial:
                optionListLength = TutorialStringList.Count - 1;
                break;
            case (int)ModeSelectOptions.GameModes.Drift:
                optionListLength = DriftTrackStringList.Count - 1;
                break;
            case (int)ModeSelectOptions.GameModes.Drifkhana:
                optionListLength = DriftkhanaStringList.Count - 1;
                break;
            case (int)ModeSelectOptions.GameModes.MtnDrift:
                optionListLength = MtnDriftStringList.Count - 1;
                break;
            case (int)ModeSelectOptions.GameModes.NightDrift:
                print(NightDriftStringList.Count);
                optionListLength = NightDriftStringList.Count - 1;
                break;
            default:
                print("ERROR: unknown game mode");
                return false;
        }

        return true;
    }

    public void ModeChanged()
    {
        // index goes back to 0 because the old position may not exist in the new mode's list, and
        // the cache is cleared for the same reason. Nothing changes when the mode is unknown.
        if (RefreshOptionListLength())
        {
            index = 0;
            UIStateCache.EventScreenEventIndex = 0;
            UpdateOptionTextAndArrows();
            RefreshLeaderboard();
            RefreshChallenges();

        }
    }

    public void Play()
    {
        int scene = 0;
        // The scene and presence text come from the same index in the current mode's lists.
        // Presence receives the name key, not the localized text.
        switch (modeSelectOption.selectedMode)
        {
            case (int)ModeSelectOptions.GameModes.Tutorial:
                scene = TutorialSceneList[index];
                Platform.Get().SetPresence(TutorialStringList[index]);
                break;
            case (int)ModeSelectOptions.GameModes.Drift:
                scene = DriftTrackSceneList[index];
                Platform.Get().SetPresence(DriftTrackStringList[index]);
                break;
            case (int)ModeSelectOptions.GameModes.Drifkhana:
                scene = DriftkhanaSceneList[index];
                Platform.Get().SetPresence(DriftkhanaStringList[index]);
                break;
            case (int)ModeSelectOptions.GameModes.MtnDrift:
                scene = MtnDriftSceneList[index];
                Platform.Get().SetPresence(MtnDriftStringList[index]);
                break;
            case (int)ModeSelectOptions.GameModes.NightDrift:
                scene = NightDriftSceneList[index];
                Platform.Get().SetPresence(NightDriftStringList[index]);
                break;
            default:
                print("ERROR: unknown game mode");
                return;
        }
        // The flag is set before the load starts. AutoFade then loads the chosen scene number with
        // a white fade colour.
        UIStateCache.SpawnInMainMenuEventList = true;
        AutoFade.LoadLevel(scene, 0.9f, 1f, Color.white);
    }

    public string getLeaderboard()
    {
        List<int> leaderboardEnums = null;
        // This picks the list and clamps index the same way RefreshLeaderboard does, but it
        // returns a name instead of changing the leaderboard. An unknown mode returns
        // string.Empty.
        switch (modeSelectOption.selectedMode)
        {
            case (int)ModeSelectOptions.GameModes.Tutorial:
                leaderboardEnums = TutorialLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.Drift:
                leaderboardEnums = DriftTrackLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.Drifkhana:
                leaderboardEnums = DriftkhanaLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.MtnDrift:
                leaderboardEnums = MtnDriftLeaderboardEnums;
                break;
            case (int)ModeSelectOptions.GameModes.NightDrift:
                leaderboardEnums = NightDriftLeaderboardEnums;
                break;
            default:
                print("unknown mode");
                break;
        }
        if (leaderboardEnums != null)
        {
            if (index < 0 || leaderboardEnums.Count <= index)
            {
                Debug.LogError("Invalid index in LeaderboardSelectOptions: " + index + " mode: " + modeSelectOption.selectedMode);
                index = Mathf.Clamp(index, 0, leaderboardEnums.Count - 1);
            }
            // The same enum value indexes k_LeaderboardNames here and k_LeaderboardNamesForDisplay
            // in InitLevels, so both tables must follow the Leaderboard order.
            return LeaderboardTypes.k_LeaderboardNames[leaderboardEnums[index]];
        }
        return string.Empty;
    }
}
