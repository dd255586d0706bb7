/*
 * Plays the Load_Lucky animation on the assigned animator when started.
 */
using UnityEngine;

public class MasterLoadView : MonoBehaviour
{
    [SerializeField]
    private BaseAnimator AnimController;

    void Start()
    {
        AnimController.Play("Load_Lucky");
    }
}
