/*
 * Replaces the base class's idle animation with the count-collision skill's count animation,
 * finding that skill component on the same object once and caching it.
 */
using UnityEngine;

public class CountCollisionGimmickLightable : GimmickLightable {

    private CountCollisionGimmickSkill _CountCollisionSkill;
    public CountCollisionGimmickSkill CountCollisionSkill
    {
        get {
            if (this._CountCollisionSkill != null) return this._CountCollisionSkill;

            return this._CountCollisionSkill = this.GetComponent<CountCollisionGimmickSkill>();
        }
    }


    protected override void PlayIdle() {
        this.CountCollisionSkill.PlayCountAnim("break", "last", "middle", "Idle");
    }
}
