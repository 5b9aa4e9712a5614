/*
 * Swaps named clips in an animator's controller for replacement clips at runtime. Init wraps the
 * animator's current controller in a new override controller, fills it from the serialized list,
 * then installs it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AnimationClipOverrides : MonoBehaviour
{
    [SerializeField]
    private AnimationClipOverride[] clipOverrides;

    public void Init(Animator animator)
    {
        Debug.Log("Init");
        AnimatorOverrideController overrides = new AnimatorOverrideController();
        overrides.runtimeAnimatorController = animator.runtimeAnimatorController;
        foreach (AnimationClipOverride a in clipOverrides)
        {
            // Indexing by clip name replaces that clip wherever the base controller uses it.
            overrides[a.clipNamed] = a.overrideWith;
        }
        animator.runtimeAnimatorController = overrides;
    }
    
    [System.Serializable]
    private class AnimationClipOverride
    {
        public string clipNamed = string.Empty;
        public AnimationClip overrideWith = new AnimationClip();
    }
}
