/*
 * Bobs the object up and down with a clip built in code. StartMoving removes any earlier UpDown
 * clip first, so calling it again rebuilds the motion around the current position.
 */
using UnityEngine;


public class UpDownAnimatedArrow : MonoBehaviour {
    public float offsetUp = 50f;
    public float offsetDown = 50f;
    public float period = 2;

    public void StartMoving()
    {
        Animation anim = Extensions.SafeAnimation(this);
        AnimationClip upDownClip = anim.GetClip("UpDown");
        if (upDownClip)
            anim.RemoveClip(upDownClip);

        AnimationCurve xComp = AnimationCurve.EaseInOut(0.0F, transform.position.x, period*0.5f, transform.position.x);
        // y eases from offsetDown below to offsetUp above the current position over half the
        // period; PingPong plays it back, so one full cycle takes period. x and z stay constant.
        AnimationCurve yComp = AnimationCurve.EaseInOut(0.0F, transform.position.y - offsetDown, period * 0.5f, transform.position.y + offsetUp);
        AnimationCurve zComp = AnimationCurve.EaseInOut(0.0F, transform.position.z, period * 0.5f, transform.position.z);
        AnimationClip newClip = new AnimationClip();
        newClip.SetCurve("", typeof(Transform), "localPosition.x", xComp);
        newClip.SetCurve("", typeof(Transform), "localPosition.y", yComp);
        newClip.SetCurve("", typeof(Transform), "localPosition.z", zComp);
        newClip.wrapMode = WrapMode.PingPong;
        anim.AddClip(newClip, "UpDown");
        anim.wrapMode = WrapMode.PingPong;
        anim.Play("UpDown");
    }
}
