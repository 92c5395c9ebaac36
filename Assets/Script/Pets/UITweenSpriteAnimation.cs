/*
 * Plays a frame animation on one sprite by setting its name to AnimationPre plus an index,
 * advancing through Invoke every animationGap seconds from Start. With prefix a and length 3 it
 * shows a0, a1 and a2, then hides the sprite's GameObject, or, with LoopAnimation, restarts at a0
 * at once.
 */
using UnityEngine;

public class UITweenSpriteAnimation : MonoBehaviour
{
    public UISprite AnimationSprite;
    public int AnimationLength;
    public string AnimationPre;
    private int currentAnimationIndex = 0;
    public float animationGap;
    public bool LoopAnimation = false;

    void Start()
    {
        showAnimation();
    }

    private void showAnimation()
    {

        if (currentAnimationIndex < AnimationLength)
        {
            this.AnimationSprite.spriteName = AnimationPre + currentAnimationIndex.ToString();
            currentAnimationIndex++;
            Invoke("showAnimation", animationGap);
        }
        else
        {
            if (!LoopAnimation)
            {
                AnimationSprite.gameObject.SetActive(false);
            }

            else if (LoopAnimation)
            {
                currentAnimationIndex = 0;
                showAnimation();
            }
        }
    }
}
