// The big-skill close-ups as the battle opens them: after login (the model bundle and the music loaded), in the fight
// scene, the close-up prefab under the UI root with its pet, enemies and callback; then its own timeline runs.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class CloseUpTests : GameTest
{
    /// <summary>
    /// Counts callback calls; each test waits for it to reach exactly 1.
    /// </summary>
    int called;

    /// <summary>
    /// The enemy queue and callback are set before the frame is run, which is when the close-up
    /// first updates. The prefab is parented to the object tagged UIParent in the Fight scene.
    /// </summary>
    T Open<T>(string prefab, params string[] enemies) where T : CloseUp
    {
        EnterMain();
        Application.LoadLevel("Fight");
        RunUntil(() => Application.loadedLevelName == "Fight");
        GameObject go = NGUITools.AddChild(GameObject.FindWithTag("UIParent"), Resources.Load("Prefabs/CloseUp/" + prefab) as GameObject);
        T closeUp = go.GetComponent<T>();
        closeUp.EnemyModelNameQueue = new List<string>(enemies);
        closeUp.callback = () => called++;
        Engine.Frame(FrameTime);
        return closeUp;
    }

    /// <summary>
    /// Models are found under the close-up's own UIParent child, by prefab name plus "(Clone)".
    /// </summary>
    static Transform Model(CloseUp closeUp, string name) { return closeUp.transform.Find("UIParent/" + name + "(Clone)"); }
    /// <summary>
    /// The Animator integer "state" is what each timeline step sets; the tests read it to follow
    /// the steps.
    /// </summary>
    static int State(Transform model) { return model.GetComponent<Animator>().GetInteger("state"); }
    static AudioSource Music() { return MusicController.Instance.audioMgr; }

    [Fact]
    public void Skill005StepsItsTimelineThenStopsTheMusicCallsBackAndGoes()
    {
        // The pet is spawned at x = 2 with scale 55 on layer 16, and the close-up starts the
        // "closeup" clip.
        Skill005 closeUp = Open<Skill005>("Skill005", "YZ_ZD_022_GSP", "YZ_ZD_008_GSQ");
        Transform container = closeUp.UIParent.transform;
        Transform pet = Model(closeUp, "YZ_ZD_005_GSP");
        Transform enemy = Model(closeUp, "YZ_ZD_008_GSQ");
        Assert.Equal(new Vector3(2, 0, 0), pet.localPosition);
        Assert.Equal(55f, pet.localScale.x);
        Assert.Equal(16, pet.gameObject.layer);
        Assert.Equal(new Vector3(-20.585585f, 0f, -2.090071f), enemy.localPosition);
        Assert.Equal("closeup", Music().clip.name);
        Assert.True(Music().isPlaying);

        // The runs add up, so the checks fall at 0.55 s, 1.05 s, 2.85 s, 4.25 s and 5.75 s after
        // opening.
        Run(0.55f);
        Assert.Equal(2, State(pet));
        Assert.Equal(new Vector3(-1.47f, 5f, -10.95f), container.localPosition);
        Run(0.5f);
        Assert.Equal((3, 4), (State(pet), State(enemy)));
        Run(1.8f);
        Assert.Equal((1, 0), (State(pet), State(enemy)));
        Assert.Equal(new Vector3(0.1f, 5.1f, -15.48f), container.localPosition);
        Run(1.4f);
        Assert.Equal(7, State(pet));
        Run(1.5f);   // the dash: two forward, then the enemies are hit
        Assert.Equal((8, 2), (State(pet), State(enemy)));
        // During the dash the pet's x goes from 2 to 4.
        Assert.Equal(4f, pet.localPosition.x, 3);
        Assert.Equal(new Vector3(1.675f, 5.1f, -11.5f), container.localPosition);
        Assert.Equal(0, called);

        RunUntil(() => called == 1);
        Assert.False(Music().isPlaying);
        Engine.Frame(FrameTime);
        // Unity's overloaded equality makes a destroyed component compare equal to null, so this
        // checks that the close-up removed itself one frame after the callback.
        Assert.True(closeUp == null);
    }

    [Fact]
    public void Skill006RunsItsTweenChainToTheFinalBlowThenCallsBackAndGoes()
    {
        Skill006 closeUp = Open<Skill006>("Skill006", "YZ_ZD_008_GSQ");
        Transform pet = Model(closeUp, "YZ_ZD_006_GSP");
        Transform enemy = Model(closeUp, "YZ_ZD_008_GSQ");
        // Each check is cumulative: 0.3 s, 1.6 s and 4.7 s after opening. After that the test
        // waits for state 8 instead of counting time.
        Assert.Equal(new Vector3(0, 2.466892f, -14.23244f), closeUp.MyCamera.transform.localPosition);
        Assert.Equal(new Vector3(10f, 0, 0), pet.localPosition);
        Assert.Equal(1, State(pet));
        Assert.True(Music().isPlaying);

        Run(0.3f);
        Assert.Equal(1, State(enemy));   // the first hit window
        Run(1.3f);
        Assert.Equal((2, 0), (State(pet), State(enemy)));
        Run(3.1f);   // kneel: the camera jumps, the container is back in front
        Assert.Equal(5, State(pet));
        Assert.Equal(new Vector3(-7.874518f, -0.1314499f, 6.57809f), closeUp.MyCamera.transform.localPosition);
        Assert.Equal(new Vector3(-1.749924f, -3.64926f, 23.36073f), closeUp.UIParent.transform.localPosition);

        RunUntil(() => State(pet) == 8);
        Assert.Equal(5, State(enemy));
        Assert.Equal(new Vector3(-4.391456f, -1.398237f, 6.623113f), closeUp.UIParent.transform.localPosition);
        Assert.Equal(0, called);

        RunUntil(() => called == 1);
        Assert.False(Music().isPlaying);
        Engine.Frame(FrameTime);
        Assert.True(closeUp == null);
    }
}
