// The monster skill AI as the battle calls it (MasterAIClass.SetCurrentMasterSkillAI), on the system data the game loads.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test puts units straight into the PetManager's lists and compares the skill ids that
/// SetCurrentMasterSkillAI returns, in the order they are returned.
/// </summary>
public class MonsterAITests : GameTest
{
    // The battle's units: a unit of a PetTable row, as the fight builds it.
    static Pet Unit(string petID, int hp = 1000, int round = 1)
    {
        // MaxHP is always 1000, so hp reads as tenths of a percent: hp 200 is 20%, hp 300 is 30%.
        var attribute = new PetAttribute { staticAttribute = (SystemStruct.Pet)SystemConfig.PetTable[petID], HP = hp, MaxHP = 1000 };
        return new Pet { mAttribute = attribute, round = round };
    }

    static PetManager StartFight()
    {
        // The fight's PetManager is fetched only once a GameController exists in the scene. Units
        // are added to its lists afterwards.
        new GameObject("GameController").AddComponent<GameController>();
        return ApplicationBase.GetPetManager();
    }

    [Fact]
    public void MonsterChoosesTheSkillsOfItsFiredEventsUpToItsMaximum()
    {
        EnterMain();
        PetManager units = StartFight();
        Pet sentinel = Unit("20002", hp: 200, round: 2);
        units.monsters.Add(Unit("20001"));
        units.monsters.Add(sentinel);

        // round 2 and HP 20%: Charge (every 2 rounds) and Guard (HP at most 30%); the maximum of 2 leaves Volley out
        Assert.Equal(new[] { "106", "107" }, MasterAIClass.SetCurrentMasterSkillAI(sentinel));
        // Guard's one time is used up: Volley (at most one Drone left) takes its place
        sentinel.round = 4;
        // Round 4 is again a multiple of 2, so Charge still fires.
        Assert.Equal(new[] { "106", "108" }, MasterAIClass.SetCurrentMasterSkillAI(sentinel));
        sentinel.round = 5;
        // Round 5 is not a multiple of 2, so Charge drops out and only Volley is left.
        Assert.Equal(new[] { "108" }, MasterAIClass.SetCurrentMasterSkillAI(sentinel));
        // a monster without an AI
        Assert.Empty(MasterAIClass.SetCurrentMasterSkillAI(Unit("10005")));
    }

    // The system data loaded line by line as InitSystemData loads it; the Sentinel's AI ("2", skills 106 107 108) gets the given events.
    PetManager Battle(string max, params SystemStruct.MonsterAIEvent[] events)
    {
        // Splitting on '\n' leaves an empty last piece, so empty lines are kept away from
        // LoadSystemData.
        foreach (string line in Post("/system/config", "act=list").Split('\n'))
            if (line != "") LoadData.LoadSystemData(line);
        // AI "2" is overwritten after loading, so only the test's events and maximum take part.
        SystemConfig.MonsterAI["2"] = max;
        SystemConfig.MonsterAIEventTable["2"] = new List<SystemStruct.MonsterAIEvent>(events);
        return StartFight();
    }

    /// <summary>
    /// With these defaults an event fires on every call in these tests (a rate of "0" never fires),
    /// and times "0" sets no limit.
    /// </summary>
    static SystemStruct.MonsterAIEvent Event(string type, string param = "0", string adt = "0", string rate = "1001", string times = "0")
    {
        return new SystemStruct.MonsterAIEvent { monster_ai_id = "2", skill_event_type = type, event_param = param, event_param_adt = adt, event_rate = rate, event_times = times };
    }

    [Theory]
    [InlineData("0", "0", "0", true)]
    [InlineData("1", "300", "0", true)]       // HP 300 of 1000: at most 30%
    [InlineData("1", "299", "0", false)]
    [InlineData("2", "300", "0", true)]       // HP at most 300
    [InlineData("2", "299", "0", false)]
    [InlineData("3", "2", "0", true)]         // round 4: every 2 rounds
    [InlineData("3", "3", "0", false)]
    [InlineData("4", "4", "0", true)]         // round 4 itself
    [InlineData("4", "3", "0", false)]
    [InlineData("5", "205", "0", true)]       // a buff it holds
    [InlineData("5", "201", "0", false)]
    [InlineData("6", "5", "0", true)]         // a monster of property 5 (the Drones)
    [InlineData("6", "1", "0", false)]        // property 1 is only on the player's side
    [InlineData("7", "20001", "2", true)]     // two Drones: at most 2
    [InlineData("7", "20001", "1", false)]
    [InlineData("9", "20001", "2", true)]     // at least 2
    [InlineData("9", "20001", "3", false)]
    [InlineData("9", "10001", "1", true)]     // the player's side counts too, past its empty places
    [InlineData("8", "10002", "0", true)]     // a pet that died before
    [InlineData("8", "10001", "0", false)]
    public void EachTriggerTypeFiresOnlyWhenItsConditionHolds(string type, string param, string adt, bool fires)
    {
        // There is one event under a maximum of 2, so the result is skill 106 alone or nothing.
        PetManager units = Battle("2", Event(type, param, adt));
        // HP 300 and round 4 sit on the boundaries of types 1 to 4: params 300, 2 and 4 pass,
        // while 299 and 3 fail.
        Pet sentinel = Unit("20002", hp: 300, round: 4);
        sentinel.mAttribute.BuffList.Add((SystemStruct.StateProperty)SystemConfig.StateTable["205"]);
        units.monsters.AddRange(new[] { sentinel, Unit("20001"), Unit("20001") });
        // The null is an empty place on the player's side. Type 9 with 10001 must still count the
        // one pet.
        units.pets.AddRange(new[] { Unit("10001"), null });
        // Type 8 reads this queue of earlier deaths: 10002 is in it and 10001 is not.
        units.previousDeathQueue.Enqueue("10002");

        Assert.Equal(fires ? new[] { "106" } : new string[0], MasterAIClass.SetCurrentMasterSkillAI(sentinel));
    }

    [Fact]
    public void AnEventFiresAtMostItsTimesInABattleAndZeroIsNoLimit()
    {
        PetManager units = Battle("2", Event("0", times: "2"), Event("0", times: "0"));
        Pet sentinel = Unit("20002");
        units.monsters.Add(sentinel);

        Assert.Equal(new[] { "106", "107" }, MasterAIClass.SetCurrentMasterSkillAI(sentinel));
        Assert.Equal(new[] { "106", "107" }, MasterAIClass.SetCurrentMasterSkillAI(sentinel));
        Assert.Equal(new[] { "107" }, MasterAIClass.SetCurrentMasterSkillAI(sentinel));
        // The count is kept on this unit's attribute, so a new unit of the same row starts from
        // zero.
        Assert.Equal(2, sentinel.mAttribute.skillTriggerTimes["1060"]);
        // another monster of the same kind keeps its own count
        Assert.Equal(new[] { "106", "107" }, MasterAIClass.SetCurrentMasterSkillAI(Unit("20002")));
    }

    [Theory]
    [InlineData("1", new[] { "107" })]                // rate 0 never fires; the maximum stops after one
    [InlineData("3", new[] { "107", "108" })]         // four events for three skills: the fourth has no skill
    [InlineData("0", new string[0])]
    public void TheRateTheMaximumAndTheSkillCountBoundTheChoice(string max, string[] skills)
    {
        // The first event never fires, so skills come from events 2 to 4, in turn 107, 108 and
        // none.
        PetManager units = Battle(max, Event("0", rate: "0"), Event("0"), Event("0"), Event("0"));
        Pet sentinel = Unit("20002");
        units.monsters.Add(sentinel);

        Assert.Equal(skills, MasterAIClass.SetCurrentMasterSkillAI(sentinel));
    }

    // Stage 6004 fields Mio (10004), who has no skills, and Sora (10002), whose AI (2) charges every 2 rounds.
    [Fact]
    public void TheMonstersOfAStarMapStageChooseTheirSkillsOrNone()
    {
        EnterMain();
        // The stage entry has to be loaded before the units are built, because StageMonsterList
        // comes from it. m[1] is taken as the PetTable id.
        LoadData.LoadStageEntry(Boomlagoon.JSON.JSONObject.Parse(Post("/client/stage/entry", "userid=100001&stageid=6004")), false);
        PetManager units = StartFight();
        foreach (string[] m in PlayerConfig.StageMonsterList) units.monsters.Add(Unit(m[1], round: 2));

        // The stage's list order is the monsters' order, so index 0 is Mio and index 1 is Sora.
        Assert.Equal("10004", units.monsters[0].mAttribute.staticAttribute.pet_id);
        Assert.Empty(MasterAIClass.SetCurrentMasterSkillAI(units.monsters[0]));
        Assert.Equal(new[] { "102" }, MasterAIClass.SetCurrentMasterSkillAI(units.monsters[1]));
    }
}
