/*
 * Sets an animator layer's weight, finding the layer by its name.
 */
using UnityEngine;

public static class AnimatorControllerExt
{
    public static void SetLayerWeight(Animator animator, string layerName, float weight)
    {
        animator.SetLayerWeight(animator.GetLayerIndex(layerName), weight);
    }
}
