// Stand-in for spine-unity's SkeletonAnimation: holds the AnimationState and advances it each frame; draws nothing.
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
    // The animation played from Start: the prefab named it; with no prefab here, a plain non-looping "animation".
    public string AnimationName = "animation";
    public bool loop;
    public Spine.AnimationState state = new Spine.AnimationState();

    void Start()
    {
        if (!string.IsNullOrEmpty(AnimationName)) state.SetAnimation(0, AnimationName, loop);
    }

    void Update()
    {
        state.Update(Time.deltaTime);
    }
}
