/*
 * Checks game rules that need no scene: GameData's saved completion string and first-run flag,
 * GameManager's max level and reset, UnlockManager's purchase and reward checks, CharacterConfigs
 * lookups and AnimEvent's splitting of its string. The constructor resets TestHost so each fact
 * starts from the host's reset state.
 */
using System;
using Bones2D;
using UnityEngine;
using Xunit;

/// <summary>
/// Saved progress, purchase and unlock rules, and the lookup tables the jobs rest on.
/// </summary>
public class RulesTests
{
    public RulesTests()
    {
        TestHost.Reset();
    }

    [Fact]
    public void GameDataParsesAndWritesTheCompletionString()
    {
        // Split on '-', this gives the pieces 1, empty, 1, 0, 1, 1, 1 and 1: level 1 is complete,
        // level 2 is empty, level 3 is complete and level 4 is 0.
        PlayerPrefs.SetString("df478g456df4g56d4sf8ghds5v14a5sd8f4ds845", "1--1-0-1-1-1-1");
        GameData.Instance.loadDatas();
        // MaxAvailableId is not read from this string and stays 0.
        Assert.Equal(0, GameData.Instance.MaxAvailableId);
        Assert.True(GameData.Instance.isLevelComplete(1));
        // An empty piece leaves its level incomplete; pieces past the sixth are dropped.
        Assert.False(GameData.Instance.isLevelComplete(2));
        Assert.True(GameData.Instance.isLevelComplete(3));
        Assert.False(GameData.Instance.isLevelComplete(4));
        Assert.False(GameData.Instance.isLevelComplete(7));

        GameData.Instance.completeLevel(4, 5);
        GameData.Instance.completeLevel(7, 1);
        GameData.Instance.loadDatas();
        Assert.True(GameData.Instance.isLevelComplete(4));
        // After the two completions and a reload, the saved string is exactly 1-0-1-1-1-1-: the
        // empty level-2 piece is now written as 0, and level 4 as 1.
        Assert.Equal("1-0-1-1-1-1-", PlayerPrefs.GetString("df478g456df4g56d4sf8ghds5v14a5sd8f4ds845", ""));

        // isFirstRun stays true until initGameData sets FirstRunApp.
        Assert.True(GameData.Instance.isFirstRun());
        GameData.Instance.initGameData();
        Assert.True(GameData.Instance.FirstRunApp);
        Assert.False(GameData.Instance.isFirstRun());
    }

    [Fact]
    public void MaxLevelMovesOnlyForwardAndResetLeavesLevelOne()
    {
        GameManager gm = Singleton<GameManager>.Instance;
        gm.SetMaxLevel(3);
        Assert.Equal(3, GameData.Instance.MaxAvailableId);
        // Raising the max to 3 marks level index 3 as new and opens levelClick entries 0 to 3.
        Assert.Equal(3, gm.newLevelIndex);
        Assert.Equal(new[] { true, true, true, true, false, false, false }, gm.levelClick);

        gm.SetMaxLevel(2);
        // A lower value leaves the max at 3 and clears newLevelIndex to 0.
        Assert.Equal(0, gm.newLevelIndex);
        Assert.Equal(3, GameData.Instance.MaxAvailableId);

        gm.SetMaxLevel(6);
        // A max of 6 finishes the game.
        Assert.True(gm.gameFinish);

        gm.Level3BGMpath = "song";
        // Reset opens only the first level, clears gameFinish and the song path, and keeps the
        // same instance.
        gm.Reset();
        Assert.Equal(0, GameData.Instance.MaxAvailableId);
        Assert.Equal(new[] { true, false, false, false, false, false, false }, gm.levelClick);
        Assert.False(gm.gameFinish);
        Assert.Equal(string.Empty, gm.Level3BGMpath);
        Assert.Same(gm, GameManager.Instance);

        UnlockManager.currentLv = 3;
        UnlockManager.instance.ResetMapLevel();
        UnlockManager.instance.Init();
        // ResetMapLevel followed by Init brings currentLv back to 1.
        Assert.Equal(1, UnlockManager.currentLv);
    }

    [Fact]
    public void PurchasesUnlockTheirKindAndRewardsLastADay()
    {
        LockIcon deco = TestHost.Inactive<LockIcon>("deco");
        deco.type = LockType.Decorations;
        deco.id = "bow";
        LockIcon level = TestHost.Inactive<LockIcon>("level");
        level.type = LockType.Levels;
        UnlockManager unlock = UnlockManager.instance;
        // Purchases are saved by the app's IapManager, made here as the launch scene would.
        Assert.NotNull(IapManager.instance);

        Assert.False(unlock.GetSideIconUnlockStatus(deco));
        PluginManager.Instance.CompletePurchase(GameConfigs.GetIAPID("IAPID_DECORATION"));
        // Each purchase unlocks only its own kind of icon.
        Assert.True(unlock.GetSideIconUnlockStatus(deco));
        Assert.False(unlock.GetSideIconUnlockStatus(level));
        PluginManager.Instance.CompletePurchase(GameConfigs.GetIAPID("IAPID_LEVELS"));
        Assert.True(unlock.GetSideIconUnlockStatus(level));

        // With purchases cleared, the deco icon is unlocked by a saved reward alone.
        PlayerPrefs.DeleteAll();
        unlock.SaveSideIconUnlock(deco);
        Assert.True(unlock.GetSideIconUnlockStatus(deco));
        // The reward time is stored under the icon's id as DateTime ticks; a time 25 hours back
        // counts as expired.
        PlayerPrefs.SetString("bow", (DateTime.Now.Ticks - TimeSpan.FromHours(25).Ticks).ToString());
        Assert.False(unlock.GetSideIconUnlockStatus(deco));

        // The all-items purchase unlocks both kinds.
        PluginManager.Instance.CompletePurchase(GameConfigs.GetIAPID("IAPID_ALL"));
        Assert.True(unlock.GetSideIconUnlockStatus(deco));
        Assert.True(unlock.GetSideIconUnlockStatus(level));
    }

    [Fact]
    public void CharacterTablesMapIdsToSlots()
    {
        Assert.Equal(CharacterConfigs.Glasses, CharacterConfigs.getSlotName(CharacterConfigs.WearType.Decoration, 17));
        Assert.Equal(CharacterConfigs.Bowknot, CharacterConfigs.getSlotName(CharacterConfigs.WearType.Decoration, 19));
        Assert.Equal(CharacterConfigs.SmallNecklace, CharacterConfigs.getSlotName(CharacterConfigs.WearType.Decoration, 21));
        Assert.Equal(CharacterConfigs.BigNecklace, CharacterConfigs.getSlotName(CharacterConfigs.WearType.Decoration, 22));
        // The None type gives an empty slot name and no slot names.
        Assert.Equal(string.Empty, CharacterConfigs.getSlotName(CharacterConfigs.WearType.None, 1));
        Assert.Empty(CharacterConfigs.getSlotNames(CharacterConfigs.WearType.None));
        // Level 6 has no prefab.
        Assert.Equal(string.Empty, CharacterConfigs.getPrefabByLevel(6));
        Assert.Equal("hat_3", CharacterConfigs.getWearPath(CharacterConfigs.WearType.Hat, 3));
        Assert.Equal("decoretions/decoration_Atlas", CharacterConfigs.getAtlasAssetFile(CharacterConfigs.WearType.Decoration));
    }

    [Fact]
    public void AnimEventSplitsItsStringParameter()
    {
        AnimEvent anim = TestHost.Inactive<AnimEvent>("armature");
        EventData got = null;
        anim.onDragonBoneEvent += (data) => { got = data; };

        // The string splits on "$$" into the event name jump and the sound step, leaving
        // stringParam null; intParameter passes through as 2.
        anim.OnAnimEvent(new AnimationEvent { stringParameter = "jump$$step", intParameter = 2, floatParameter = 0.5f });
        Assert.Equal("jump", got.eventName);
        Assert.Null(got.stringParam);
        Assert.Equal("step", got.sound);
        Assert.Equal(2, got.intParam);

        // An empty string gives a null event name, while the float still passes through.
        anim.OnAnimEvent(new AnimationEvent { stringParameter = "", floatParameter = 1.5f });
        Assert.Null(got.eventName);
        Assert.Equal(1.5f, got.floatParam);
    }
}
