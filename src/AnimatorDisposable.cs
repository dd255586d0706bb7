using UnityEngine;

/// <summary>
/// It is a script to delete the object because it receives a callback at the end of the Animation and calls the destroy function.
/// </summary>
public class AnimatorDisposable : BaseAnimator
{
    void Start() {
        // Destroys the object once the animation's end callback fires.
        AfterEvent = () => {
            Destroy(gameObject);
        };
    }
}
