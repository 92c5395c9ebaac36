// The small screen scripts that compile on their own, run through the engine's frame loop as the game runs them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test builds one or two widgets, either from a prefab loaded through Resources or from a
/// bare GameObject with the script added. It drives them through public members or SendMessage and
/// checks sprite names, active flags and transforms. Time passes only through Engine.Frame or
/// Play.Run, and Run steps in whole 0.02 s frames, so timed expectations are counted in frames.
/// Play's constructor resets the engine and registers the tables before each test, so no widget
/// state carries over between tests.
/// </summary>
public class WidgetScriptTests : Play
{
    [Fact]
    public void DirecterShowsHighAndNormalArrowsAndTheOrderBadge()
    {
        UIDirecter directer = ((GameObject)Object.Instantiate(Resources.Load("AdjustModleUI"))).GetComponent<UIDirecter>();
        List<UISprite> sprites = directer.DirectorTag;

        // The expectations fit the first argument as a bit mask, where 3 selects indices 0 and 1.
        // The second argument picks which selected arrow gets the other sprite, and the third
        // shows the order badge.
        directer.SetCurrentDirectorTag("3", "1", 2);

        Assert.Equal("004_biaoji2", directer.transform.FindChild("order").GetComponent<UISprite>().spriteName);
        Assert.Equal("010_jt2", sprites[0].spriteName);
        Assert.Equal("010_jt1", sprites[1].spriteName);
        Assert.True(sprites[1].gameObject.activeSelf);
        Assert.All(sprites.Skip(2), s => Assert.False(s.gameObject.activeSelf));
        // With an order given, the first selected arrow is expected at half size on x and y.
        Assert.Equal(new Vector3(0.5f, 0.5f, 1), sprites[0].transform.localScale);
    }

    [Fact]
    public void DirecterWithoutOrderLeavesScaleAndBadgeAlone()
    {
        UIDirecter directer = ((GameObject)Object.Instantiate(Resources.Load("AdjustModleUI"))).GetComponent<UIDirecter>();
        List<UISprite> sprites = directer.DirectorTag;

        // Mask 128 selects only index 7. Order 0 is expected to leave the badge alone and keep
        // every scale at one.
        directer.SetCurrentDirectorTag("128", "0", 0);

        Assert.Equal("010_jt1", sprites[7].spriteName);
        Assert.True(sprites[7].gameObject.activeSelf);
        Assert.False(sprites[0].gameObject.activeSelf);
        Assert.Equal(Vector3.one, sprites[7].transform.localScale);
    }

    [Fact]
    public void SpriteAnimationStepsItsFramesOnItsGapAndHidesAtTheEnd()
    {
        var go = new GameObject("Effect");
        UISprite sprite = Child(go, "sprite").AddComponent<UISprite>();
        var anim = go.AddComponent<UITweenSpriteAnimation>();
        anim.AnimationSprite = sprite; anim.AnimationLength = 3; anim.AnimationPre = "fx_"; anim.animationGap = 0.1f;

        // The first frame starts the script, which shows frame 0 at once.
        Engine.Frame(FrameTime);
        Assert.Equal("fx_0", sprite.spriteName);
        // Run(0.11f) steps six frames, 0.12 s in all. That passes the 0.1 s gap once, so frame 1
        // shows.
        Run(0.11f);
        Assert.Equal("fx_1", sprite.spriteName);
        // About ten more frames cross the next gap, giving the last of the three frames.
        Run(0.2f);
        Assert.Equal("fx_2", sprite.spriteName);
        Run(0.15f);
        // Past the last frame, a non-looping animation hides its sprite rather than holding the
        // final frame.
        Assert.False(sprite.gameObject.activeSelf);
    }

    [Fact]
    public void LoopingSpriteAnimationStartsOverAndStaysShown()
    {
        var go = new GameObject("Effect");
        UISprite sprite = Child(go, "sprite").AddComponent<UISprite>();
        var anim = go.AddComponent<UITweenSpriteAnimation>();
        anim.AnimationSprite = sprite; anim.AnimationLength = 2; anim.AnimationPre = "fx_"; anim.animationGap = 0.1f; anim.LoopAnimation = true;

        Engine.Frame(FrameTime);
        // After the first frame plus thirteen more, about 0.28 s has passed with a 0.1 s gap and
        // two frames. One full cycle takes 0.2 s, so the animation has wrapped back to frame 0 and
        // stays shown.
        Run(0.25f);
        Assert.Equal("fx_0", sprite.spriteName);
        Assert.True(sprite.gameObject.activeSelf);
    }

    [Fact]
    public void StationsShowOnlyTheChosenMarker()
    {
        UIStations stations = ((GameObject)Object.Instantiate(Resources.Load("MemberDetail"))).GetComponent<UIMemberDetails>().StationsController;

        // The argument counts from one, so 3 lights only the third of the eight markers.
        stations.SetCurrentMemberStations(3);

        Assert.Equal(new[] { false, false, true, false, false, false, false, false }, stations.StationsTag.Select(s => s.activeSelf));
    }

    [Fact]
    public void NiuDanCapsuleKeepsSwingingBetweenItsTwoAngles()
    {
        var go = new GameObject("Capsule");
        go.AddComponent<NiuDanRotate>();
        var seen = new HashSet<int>();
        // Thirty 0.01 s frames give 0.3 s of swing. localEulerAngles reports z in 0..360, so a
        // swing to -40 degrees shows as 320. Rounding absorbs float noise near the ends.
        for (int i = 0; i < 30; i++) { Engine.Frame(0.01f); seen.Add(Mathf.RoundToInt(go.transform.localEulerAngles.z)); }
        Assert.Contains(320, seen);
        Assert.Contains(359, seen);
        // The tween is expected to stay enabled, so the swing never stops on its own.
        Assert.True(go.GetComponent<TweenRotation>().enabled);
    }

    [Fact]
    public void MainPetMoveStepsWrapsAndTweensToTheNextPlace()
    {
        GameObject model = (GameObject)Object.Instantiate(Resources.Load("YZ_ZD_000"));
        var move = model.AddComponent<MainPetMove>();
        move.teamallcount = 3;
        move.allpetpos = new[] { new Vector3(0, 0, 0), new Vector3(100, 0, 0), new Vector3(-100, 0, 0), Vector3.zero };
        move.allpetquaternion = new[] { Quaternion.identity, Quaternion.Euler(0, 40, 0), Quaternion.Euler(0, -40, 0), Quaternion.identity };

        // Moves from index 0 to 1. After 0.3 s the tween has reached that place's position, and
        // the scale expected for index 1 applies.
        move.Move(1);
        Run(0.3f);
        Assert.Equal(1, move.currnetindex);
        Assert.Equal(new Vector3(100, 0, 0), model.transform.localPosition);
        Assert.Equal(new Vector3(3500, 3500, 3500), model.transform.localScale);
        Assert.Equal(-1, model.GetComponent<Animator>().GetInteger("state"));

        // Two steps back from 1 go to 0 and then to -1, which wraps to the last index, 2, given
        // teamallcount 3.
        move.Move(-1); move.Move(-1);
        Run(0.3f);
        Assert.Equal(2, move.currnetindex);
        Assert.Equal(new Vector3(2800, 2800, 2800), model.transform.localScale);

        // One step forward from 2 wraps to 0, where the expected Animator state returns to 0 from
        // the -1 seen elsewhere.
        move.Move(1);
        Run(0.3f);
        Assert.Equal(0, move.currnetindex);
        Assert.Equal(new Vector3(5200, 5200, 5200), model.transform.localScale);
        Assert.Equal(0, model.GetComponent<Animator>().GetInteger("state"));
    }

    [Fact]
    public void BoxOpenRunsItsTweenChainToItsCallback()
    {
        GameObject box = (GameObject)Object.Instantiate(Resources.Load("Box"));
        var anim = box.AddComponent<BoxAnimation>();
        anim.iconid = "006_icon";
        bool called = false;
        anim.callback = () => called = true;
        // One frame lets the added script start before Open, so its lid and item references are
        // set.
        Engine.Frame(FrameTime);

        UISprite lid = anim.gai.GetComponent<UISprite>();
        anim.Open();
        // Open sets the item's sprite from iconid at once, before any tween runs.
        Assert.Equal("006_icon", anim.item.GetComponent<UISprite>().spriteName);
        // The callback marks the end of the chain, so the final position, item scale and faded lid
        // are checked only after it fires, within 5 s.
        RunUntil(() => called, 5f);
        Assert.Equal(new Vector3(0, 200, 0), box.transform.localPosition);
        Assert.Equal(new Vector3(2, 2, 2), anim.item.transform.localScale);
        Assert.Equal(0f, lid.color.a);
    }

    [Fact]
    public void AwardGemButtonsShowTheGemAndCloseHidesThePanel()
    {
        GameObject panel = (GameObject)Object.Instantiate(Resources.Load("AvailableAward"));
        var award = panel.AddComponent<AvailableAward>();
        // Butns index 1 is the second gem button and index 5 the close button.
        GameObject gem2 = award.Butns[1].gameObject, close = award.Butns[5].gameObject;
        gem2.GetComponent<UISprite>().spriteName = "006_icon";
        Engine.Frame(FrameTime);

        // OnPress true shows the info panel filled for that gem, and OnPress false hides it again.
        gem2.SendMessage("OnPress", true);
        Assert.True(award.GemInfo.activeSelf);
        GemScript info = award.GemInfo.GetComponent<GemScript>();
        Assert.Equal("钻石核心2", info.title.text);
        Assert.Equal("攻击2", info.propertyAddition.text);

        gem2.SendMessage("OnPress", false);
        Assert.False(award.GemInfo.activeSelf);

        // Pressing close deactivates the whole panel rather than destroying it.
        close.SendMessage("OnPress", true);
        Assert.False(panel.activeSelf);
    }

    [Fact]
    public void DailyTaskShowsProgressOrTheFinishedMarks()
    {
        GameObject item = (GameObject)Object.Instantiate(Resources.Load("DailyItem"));
        var daily = item.AddComponent<DailyScript>();

        // A task that is not full shows its progress text and keeps the finished mark and the
        // claim button hidden.
        daily.setDailyInfo(new StructData.Daily { title = "Win", lab_Progress = "Progress", lab_ProgressValue = "1/3", sprite_Icon = "icon", is_full = false });
        Assert.Equal("1/3", daily.Lab_ProgressValue.text);
        Assert.True(daily.Lab_Progress.enabled);
        Assert.False(daily.Is_Finishi.enabled);
        Assert.False(daily.get_Button.gameObject.activeSelf);

        daily.setDailyInfo(new StructData.Daily { title = "Win", is_full = true });
        Assert.False(daily.Lab_Progress.enabled);
        Assert.True(daily.Sprite_Hint.enabled);
        Assert.True(daily.get_Button.gameObject.activeSelf);
        // Only a range is checked, since the test fixes no exact award count.
        Assert.InRange(daily.availableAwardNum, 1, 5);
    }

    [Fact]
    public void QuitAndCancelButtonsCloseTheirPanels()
    {
        GameObject noPet = (GameObject)Object.Instantiate(Resources.Load("NoChoosePet"));
        var script = noPet.AddComponent<NoChoosePet>();
        GameObject sort = (GameObject)Object.Instantiate(Resources.Load("PetWarehouseSort"));
        var sorter = sort.GetComponent<UIPetWarehouseSort>();
        Engine.Frame(FrameTime);

        script.BtnQuit.gameObject.SendMessage("OnClick");
        sorter.SortEventHandle[6].gameObject.SendMessage("OnClick");
        // Destroy takes effect at the end of a frame, and a destroyed object then compares equal
        // to null. This frame is needed before the checks.
        Engine.Frame(FrameTime);

        Assert.True(noPet == null);
        Assert.True(sort == null);
    }

    [Fact]
    public void StageButtonShowsNewSelectedAndStars()
    {
        GameObject stage = (GameObject)Object.Instantiate(Resources.Load("GuanQia"));
        var script = stage.AddComponent<UIGuanQiaPrefabScript>();

        script.IsNew = true;
        Assert.Equal("003_guanqiatiaoxin2", script.spIsNew.spriteName);
        // The new-marker sprite depends on isActivity, so IsNew is set again after it to make the
        // marker update.
        script.isActivity = true;
        script.IsNew = true;
        Assert.Equal("003_guanqiatiaoxin1", script.spIsNew.spriteName);
        script.IsNew = false;
        Assert.Equal("003_guanqiatiaoxin3", script.spIsNew.spriteName);

        script.IsSelect = true;
        Assert.True(script.spIsSelect.gameObject.activeSelf);
        Assert.Equal("003_guanqiaxinxi2", script.spIsSelect.spriteName);
        script.IsSelect = false;
        Assert.False(script.spIsSelect.gameObject.activeSelf);

        // ShowStars(2) gives two stars of one sprite and the third star the other.
        script.ShowStars(2);
        Assert.Equal(new[] { "003_star_1", "003_star_1", "003_star_2" },
            new[] { script.GuanQiaStar1, script.GuanQiaStar2, script.GuanQiaStar3 }.Select(s => s.GetComponent<UISprite>().spriteName));
    }
}
