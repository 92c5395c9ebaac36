/*
 * Drives a model's Animator through one integer parameter, "state". The constructor gets or adds
 * the Animator and loads its controller from Resources, and each transition only sets that
 * integer.
 */
using UnityEngine;

/// <summary>
/// 模型的动画：Animator 的 "state" 0 待机 1 移动 2 攻击 3 被击 4 胜利
/// </summary>
public class AC
{
    static readonly string[] StateNames = { "idle", "move", "attack", "beattacked", "win" };

    Animator animator;

    public AC(Transform model)
    {
        animator = GameBase.sim.safeGetCompontent<Animator>(model);
        // Loads animator/<name>, where the name comes from the model name with "(Clone)" removed;
        // if the asset is missing, the controller is null.
        animator.runtimeAnimatorController = Resources.Load("animator/" + UIClass.GetModelAnimatorName(model.name.Replace("(Clone)", ""))) as RuntimeAnimatorController;
    }

    public string AnimationName()
    {
        int state = animator.GetInteger("state");
        // A state outside 0-4 gives an empty string.
        return state >= 0 && state < StateNames.Length ? StateNames[state] : string.Empty;
    }

    void transitTo(int state)
    {
        animator.SetInteger("state", state);
    }

    public void transitToIdleAnimation() { transitTo(0); }

    public void transitToMoveAnimation() { transitTo(1); }

    //skill 为 null 时普通攻击
    public void transitToSkillAnimation(SystemStruct.SkillProperty skill) { transitTo(2); }

    public void transitToBeAttackedAnimation() { transitTo(3); }

    public void transitToWinAnimation() { transitTo(4); }
}
