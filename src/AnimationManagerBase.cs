/*
 * Copies animation clips from other GameObjects onto this object's Animation component and
 * crossfades between two stored animation states. Callers set the from and to states with
 * SetBlendingParameters before running BlendAnimations as a coroutine, which shifts weight over
 * several frames and finally disables the source state.
 */
using System.Collections;
using Common.InGame;
using Common.InGameInterfaces;
using UnityEngine;

/// <summary>
/// The purpose of this class is to encapsulate common Animation Management
/// functionality and concerns.  These include dealing with animation blending
/// as well as adding and accessing animation clips.
/// </summary>
public class AnimationManagerBase : ManagerBase
{
    #region Members

    private const float AnimationBlendTime = 0.1f;

    private bool blendingAnimations = false;
    protected AnimationState fromAnimation;
    protected AnimationState toAnimation;

    #endregion

    #region Constructors

    public AnimationManagerBase()
    {
    }

    #endregion

    #region Properties

    public bool BlendingAnimations
    {
        get { return this.blendingAnimations; }
        set { this.blendingAnimations = value; }
    }

    #endregion

    protected AnimationState AddAnimationClip(GameObject clipSource, string animationString)
    {
        // The clip is read from the source object's Animation by name and registered on this
        // object's Animation under that same name, so the returned state is looked up by that
        // name.
        var clip = clipSource.animation.GetClip(animationString);
        animation.AddClip(clip, animationString);

        return animation[animationString];
    }

    protected void SetBlendingParameters(AnimationState fromAnimation, AnimationState toAnimation)
    {
        this.fromAnimation = fromAnimation;
        this.toAnimation = toAnimation;
    }

    /// <summary>
    /// Weight moves by 0.2 per frame (0, 0.2, 0.4 and so on), so the crossfade spans about five
    /// frames; it reads the states stored by SetBlendingParameters.
    /// </summary>
    protected IEnumerator BlendAnimations()
    {
        var toWeight = 0.0f;
        this.toAnimation.enabled = true;

        while (toWeight < 1.0f)
        {
            this.fromAnimation.weight = (1.0f - toWeight);
            this.toAnimation.weight = toWeight;

            toWeight += 0.2f;

            yield return new WaitForEndOfFrame();
        }

        // After the loop the weights are forced to exact 0 and 1, because the stepped value may
        // not land exactly on 1.
        this.fromAnimation.weight = 0.0f;
        this.fromAnimation.enabled = false;
        this.toAnimation.weight = 1.0f;
    }
}
