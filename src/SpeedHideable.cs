/*
 * Hides or destroys its object based on another rigidbody's speed: every frame while the object is
 * active, High mode acts once the speed reaches DeleteSpeed, and Low mode once it falls to
 * DeleteSpeed or below. Init can swap the watched body and threshold after the subscription
 * starts, because each frame reads the fields.
 */
using UnityEngine;
using UniRx;

public class SpeedHideable : MonoBehaviour
{
    public enum HighLow
    {
        Low,
        High
    }

    [SerializeField]
    private HighLow HideType;

    [SerializeField]
    private Rigidbody2D TargetRigidbody;

    [SerializeField]
    private bool IsDestroy;

    [SerializeField]
    private float DeleteSpeed;

    void Start()
    {
        Observable.EveryUpdate()
            .Select(_ =>
            {
                return TargetRigidbody.velocity;
            })
            .Where(_ =>
            {
                return gameObject.active;
            })
            .Subscribe(direction =>
            {
                var isHide = HideType == HighLow.High ? direction.magnitude >= DeleteSpeed : direction.magnitude <= DeleteSpeed;
                if (isHide)
                {
                    if (IsDestroy)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        gameObject.SetActive(false);
                    }
                }
            })
            .AddTo(gameObject);
    }

    public void Init(Rigidbody2D TargetRigidbody, float DeleteSpeed)
    {
        this.TargetRigidbody = TargetRigidbody;
        this.DeleteSpeed = DeleteSpeed;
    }
}
