/*
 * Builds Unity AnimationClips at run time and plays them through the target's legacy Animation
 * component to move, scale or recolor objects. Each public entry starts a coroutine on this
 * component. The coroutine removes any earlier clip stored under the same fixed name, fills a new
 * clip with curves on localPosition, localScale or _Color channels, plays it, waits until the
 * clip's end time and then calls the optional completion action. The ping-pong, arc and
 * quest-object presets produce parallel arrays of positions, scales and times and pass them to
 * MoveAndScaleBySequence on the shared Instance. PulseObject plays its clip directly, without a
 * coroutine or callback.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("MysteryManor/Animation Controller")]
public class AnimationController : MonoBehaviour {
    /// <summary>
    /// Cached result of Instance; because Unity compares destroyed objects equal to null, a
    /// destroyed controller leads to a fresh lookup.
    /// </summary>
    private static AnimationController _inst;
	
	/// <summary>
	/// Returns at once; the target changes over animTime seconds and actionWhenCompleted runs
	/// afterwards from the coroutine.
	/// </summary>
	public void ScaleAndMoveTo(Transform target, Vector3 destScale, Vector3 destPosition, float animTime, System.Action actionWhenCompleted) {
		StartCoroutine(scaleAndMoveCor(target, destScale, destPosition, animTime, actionWhenCompleted));
	}
	
	private IEnumerator scaleAndMoveCor(Transform target, Vector3 destScale, Vector3 destPosition, float animTime, System.Action actionWhenCompleted) {
		// Removing the old clip under this name lets a new call replace one still playing, though
		// the earlier coroutine still waits and fires its own callback.
		AnimationClip clip = target.SafeAnimation().GetClip("ScaleAndMoveTo");
		if (clip != null) target.SafeAnimation().RemoveClip(clip);
		// Start values are read before the first yield, so each curve begins at the target's state
		// at call time; e.g. scale.x 1 to destScale.x 2 over 0.5s gives 1.5 at 0.25s.
		AnimationCurve sxc = AnimationCurve.Linear(0, target.localScale.x, animTime, destScale.x);
		AnimationCurve syc = AnimationCurve.Linear(0, target.localScale.y, animTime, destScale.y);
		// The z scale curve stays at 1 for the whole clip whatever destScale.z is.
		AnimationCurve szc = AnimationCurve.Linear(0, 1f, animTime, 1f);
		AnimationCurve xc = AnimationCurve.Linear(0, target.localPosition.x, animTime, destPosition.x);
		AnimationCurve yc = AnimationCurve.Linear(0, target.localPosition.y, animTime, destPosition.y);
		AnimationCurve zc = AnimationCurve.Linear(0, target.localPosition.z, animTime, destPosition.z);
		AnimationClip nclip = new AnimationClip();
		nclip.SetCurve("", typeof(Transform), "localScale.x", sxc);
		nclip.SetCurve("", typeof(Transform), "localScale.y", syc);
		nclip.SetCurve("", typeof(Transform), "localScale.z", szc);
		nclip.SetCurve("", typeof(Transform), "localPosition.x", xc);
		nclip.SetCurve("", typeof(Transform), "localPosition.y", yc);
		nclip.SetCurve("", typeof(Transform), "localPosition.z", zc);
		target.SafeAnimation().AddClip(nclip, "ScaleAndMoveTo");
		target.SafeAnimation().Play("ScaleAndMoveTo");
		
		// The callback is timed by this wait, not by the clip, so it runs animTime seconds after
		// the call.
		yield return new WaitForSeconds(animTime);
		
		if (actionWhenCompleted != null) {
			actionWhenCompleted();
		}
	}
	
	public void FadeTo(Transform target, Color color, float time, System.Action actionWhenCompleted) {
		StartCoroutine(fadeToCor(target, color, time, actionWhenCompleted));
	}
	
	private IEnumerator fadeToCor(Transform target, Color color, float time, System.Action actionWhenCompleted) {
		AnimationClip clip = target.SafeAnimation().GetClip("FadeTo");
		if (clip != null) target.SafeAnimation().RemoveClip(clip);
		// Each channel starts from the renderer's sharedMaterial color at call time and runs
		// linearly to the requested color; e.g. alpha 1 to 0 over 2s is 0.5 at 1s.
		AnimationCurve rc = AnimationCurve.Linear(0, target.renderer.sharedMaterial.color.r, time, color.r);
		AnimationCurve gc = AnimationCurve.Linear(0, target.renderer.sharedMaterial.color.g, time, color.g);
		AnimationCurve bc = AnimationCurve.Linear(0, target.renderer.sharedMaterial.color.b, time, color.b);
		AnimationCurve ac = AnimationCurve.Linear(0, target.renderer.sharedMaterial.color.a, time, color.a);
		AnimationClip c = new AnimationClip();
		c.SetCurve("", typeof(Material), "_Color.a", ac);
		c.SetCurve("", typeof(Material), "_Color.r", rc);
		c.SetCurve("", typeof(Material), "_Color.g", gc);
		c.SetCurve("", typeof(Material), "_Color.b", bc);
		target.SafeAnimation().AddClip(c, "FadeTo");
		target.SafeAnimation().Play("FadeTo");
		
		yield return new WaitForSeconds(time);
		
		if (actionWhenCompleted != null) {
			actionWhenCompleted();
		}
	}

    /// <summary>
    /// Uses the cached controller, else the result of GS.FindObj&lt;AnimationController&gt;(), else
    /// creates a GameObject named AnimationController that carries this component. The presets
    /// route their calls through this property, so their coroutines run on that object.
    /// </summary>
    public static AnimationController Instance {
        get {
            if (_inst == null) _inst = GS.FindObj<AnimationController>();
            if (_inst == null) {
                GameObject gameControllerObject = new GameObject("AnimationController", typeof(AnimationController));
                _inst = gameControllerObject.GetComponent<AnimationController>();
            }
            return _inst;
        }
    }
    /// <summary>
    /// Entry i of positions and scales is reached at times[i] seconds. times needs at least as many
    /// entries as either array and must not be empty, or indexing throws.
    /// </summary>
    public void MoveAndScaleBySequence(Transform target, Vector3[] positions, Vector3[] scales, float[] times, System.Action actionWhenCompleted) {
        StartCoroutine(MoveAndScaleBySequenceCor(target, positions, scales, times, actionWhenCompleted));
    }

    private IEnumerator MoveAndScaleBySequenceCor(Transform target, Vector3[] positions, Vector3[] scales, float[] times, System.Action actionWhenCompleted) {
        string clip_name = "scale_and_move_by_seq";
        Animation anim = target.SafeAnimation();
        AnimationClip clip = anim.GetClip(clip_name);
        if (clip != null) anim.RemoveClip(clip);
        // Each axis gets its own keyframe array; keys built from only a time and a value have zero
        // tangents, so motion eases in and out at every point.
        Keyframe[] xframes = new Keyframe[positions.Length];
        for (int i = 0; i < xframes.Length; i++) xframes[i] = new Keyframe(times[i], positions[i].x);
        Keyframe[] yframes = new Keyframe[positions.Length];
        for (int i = 0; i < yframes.Length; i++) yframes[i] = new Keyframe(times[i], positions[i].y);
        Keyframe[] zframes = new Keyframe[positions.Length];
        for (int i = 0; i < zframes.Length; i++) zframes[i] = new Keyframe(times[i], positions[i].z);

        Keyframe[] sxframes = new Keyframe[scales.Length];
        for (int i = 0; i < sxframes.Length; i++) sxframes[i] = new Keyframe(times[i], scales[i].x);
        Keyframe[] syframes = new Keyframe[scales.Length];
        for (int i = 0; i < syframes.Length; i++) syframes[i] = new Keyframe(times[i], scales[i].y);
        Keyframe[] szframes = new Keyframe[scales.Length];
        for (int i = 0; i < szframes.Length; i++) szframes[i] = new Keyframe(times[i], scales[i].z);

        AnimationCurve xcurve = new AnimationCurve(xframes);
        AnimationCurve ycurve = new AnimationCurve(yframes);
        AnimationCurve zcurve = new AnimationCurve(zframes);

        AnimationCurve sxcurve = new AnimationCurve(sxframes);
        AnimationCurve sycurve = new AnimationCurve(syframes);
        AnimationCurve szcurve = new AnimationCurve(szframes);
        AnimationClip nclip = new AnimationClip();
        nclip.SetCurve("", typeof(Transform), "localPosition.x", xcurve);
        nclip.SetCurve("", typeof(Transform), "localPosition.y", ycurve);
        nclip.SetCurve("", typeof(Transform), "localPosition.z", zcurve);

        nclip.SetCurve("", typeof(Transform), "localScale.x", sxcurve);
        nclip.SetCurve("", typeof(Transform), "localScale.y", sycurve);
        nclip.SetCurve("", typeof(Transform), "localScale.z", szcurve);

        anim.AddClip(nclip, clip_name);
        anim.Play(clip_name);
        // The last time is taken as the sequence length, which is 1.2s for ping-pong, 1.5s for the
        // arc and 0.9s for quest objects, so times are expected in ascending order.
        yield return new WaitForSeconds(times[times.Length - 1]);
        if (actionWhenCompleted != null) {
            actionWhenCompleted();
        }
    }
    /// <summary>
    /// Returns six points: a landing point with a random x within 50 units of the start, a peak 100
    /// units above the midpoint, then three small bounces that drift further in the direction of
    /// travel. For start (0,0,0) and a random x of 40: middle (20,100,0), landing (40,0,0), up
    /// (48,-20,0), up2 (52,10,0), up3 (54,0,0).
    /// </summary>
    public Vector3[] GetPingPongPositions( Vector3 startPosition ) {
        float minRange = startPosition.x - 50;
        float maxRange = startPosition.x + 50;
        Vector3 middlePos = new Vector3( Utility.GetRandomInRange( minRange, maxRange ), startPosition.y, startPosition.z );

        Vector3 s = startPosition;
        Vector3 middle = ( s + middlePos ) * 0.5f + 100 * UnityEngine.Vector3.up;
        Vector3 up = middlePos - 20 * UnityEngine.Vector3.up + new UnityEngine.Vector3( ( middlePos - s ).x * 0.2f, 0, 0 );
        Vector3 up2 = up + 30 * UnityEngine.Vector3.up + new UnityEngine.Vector3( ( middlePos - s ).x * 0.1f, 0, 0 );
        Vector3 up3 = up2 - 10 * UnityEngine.Vector3.up + new UnityEngine.Vector3( ( middlePos - s ).x * 0.05f, 0, 0 );
        return new UnityEngine.Vector3[] { s, middle, middlePos, up, up2, up3 };
    }
    /// <summary>
    /// The path lands at 1s and the bounces finish by 1.2s.
    /// </summary>
    public float[] GetPingPongTimes() {
        return new float[] { 0f, 0.5f, 1f, 1.1f, 1.15f, 1.2f };
    }


    public Vector3[] GetPingPongScales() {
        return new Vector3[] { Vector3.one, new Vector3( 2, 2, 1 ), Vector3.one, Vector3.one, Vector3.one, Vector3.one };
    }


    /// <summary>
    /// The path starts from obj.transform.position, and the completion action fires 1.2s later.
    /// </summary>
    public void AnimatePingPong( GameObject obj, System.Action actionWhenCompleted ) {
        Instance.MoveAndScaleBySequence( obj.transform, GetPingPongPositions(obj.transform.position), GetPingPongScales(), GetPingPongTimes(), actionWhenCompleted );
    }

    /// <summary>
    /// The end lies within 100 units of the start in the x-y plane, and the top sits 100 units
    /// above the higher of the two at their middle x. For start (0,0,0) and offset (60,-30), end is
    /// (60,-30,0) and top is (30,100,0).
    /// </summary>
    private Vector3[] GetArcPositions( Vector3 pStartPosition ) {
        Vector2 insideCircle = Random.insideUnitCircle * 100;
        Vector3 endPosition = pStartPosition + new Vector3( insideCircle.x, insideCircle.y, 0 );
        float xPos = ( pStartPosition.x + endPosition.x ) * 0.5f;
        float yPos = Mathf.Max( pStartPosition.y, endPosition.y ) + 100;
        float zPos = pStartPosition.z;
        Vector3 topPosition = new Vector3( xPos, yPos, zPos );
        return new[] { pStartPosition, topPosition, endPosition };
    }

    private Vector3[] GetArcScales() {
        Vector3 scale2 = new Vector3( 2, 2, 1 );
        return new[] { Vector3.one, scale2, Vector3.one };
    }

    private float[] GetArcTimes() {
        return new[] { 0, 0.7f, 1.5f };
    }

    /// <summary>
    /// Unlike AnimatePingPong, this starts the path from localPosition.
    /// </summary>
    public void AnimateArc( GameObject obj, System.Action pActionWhenCompleted ) {
        Instance.MoveAndScaleBySequence( obj.transform, GetArcPositions(obj.transform.localPosition), GetArcScales(), GetArcTimes(), pActionWhenCompleted );
    }

    /// <summary>
    /// Adds an Animation component if the object has none and replaces any earlier Pulse clip.
    /// Scale runs startScale to midScale at half of time and back; e.g. time 0.4 with scales 1 and
    /// 1.2 gives 1.2 at 0.2s.
    /// </summary>
    public void PulseObject( Transform t, Vector3 startScale, Vector3 midScale, float time ) {
        Animation animation = t.GetComponent<Animation>();
        if( !animation ) {
            animation = t.gameObject.AddComponent<Animation>();
        }
        var clip = animation.GetClip("Pulse");
        if(clip) {
            animation.RemoveClip( clip );
        }
        Keyframe[] sxframes = new Keyframe[] { new Keyframe( 0, startScale.x ), new Keyframe( time * 0.5f, midScale.x ), new Keyframe( time, startScale.x ) };
        Keyframe[] syframes = new Keyframe[] { new Keyframe( 0, startScale.y ), new Keyframe( time * 0.5f, midScale.y ), new Keyframe( time, startScale.y ) };
        Keyframe[] szframes = new Keyframe[] { new Keyframe( 0, startScale.z ), new Keyframe( time * 0.5f, midScale.z ), new Keyframe( time, startScale.z ) };

        AnimationCurve sxcurve = new AnimationCurve( sxframes );
        AnimationCurve sycurve = new AnimationCurve( syframes );
        AnimationCurve szcurve = new AnimationCurve( szframes );
        AnimationClip nclip = new AnimationClip();
        nclip.SetCurve( "", typeof( Transform ), "localScale.x", sxcurve );
        nclip.SetCurve( "", typeof( Transform ), "localScale.y", sycurve );
        nclip.SetCurve( "", typeof( Transform ), "localScale.z", szcurve );
        animation.AddClip( nclip, "Pulse" );
        animation.Play( "Pulse" );
    }

	/// <summary>
	/// The target is the lock position that LockRoom returns for GS.currentEnterWindowInfo.RoomId,
	/// and no completion action is passed.
	/// </summary>
	public void animateQuestObject(GameObject obj) {
		Vector3 lockPosition = LockRoom.GetLockRoomPosition(GS.currentEnterWindowInfo.RoomId);
		Vector3[] positions = getQuestObjectAnimationPositions(obj.transform.position, lockPosition);
        Vector3[] scales = getQuestObjectAnimationScales();
        float[] times = getQuestObjectAnimationTimes();
        Instance.MoveAndScaleBySequence(obj.transform, positions, scales, times, null);
    }
    /// <summary>
    /// The end is the lock position plus a random offset from Utility.GetRandomInRange2d(-100,
    /// 100), and the peak sits 200 units above the midpoint. Both take the start's z. For start
    /// (0,0,0) and end (100,50), the peak is (50,225,0).
    /// </summary>
    private Vector3[] getQuestObjectAnimationPositions(Vector3 start, Vector3 end) {
        end += Utility.GetRandomInRange2d(-100, 100);
		end = new Vector3(end.x, end.y, -2f);
        Vector3 peak = 0.5f * (start + end) + 200 * Vector3.up;
		peak = new Vector3(peak.x, peak.y, start.z);
		end = new Vector3(end.x, end.y, start.z);
        return new Vector3[] { start, peak, end };
    }
    private Vector3[] getQuestObjectAnimationScales() {
        Vector3 scale1 = Vector3.one;
        Vector3 scale2 = new Vector3(1.6f, 1.6f, 1f);
        Vector3 scale3 = Vector3.one;
        return new Vector3[] { scale1, scale2, scale3 };
    }
    private float[] getQuestObjectAnimationTimes() {
        return new float[] { 0, 0.6f, 0.9f };
    }
}
