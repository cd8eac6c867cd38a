/*
 * Walks a monster's foot along a Line segment by segment, interpolating between the current and
 * next points. Each segment's duration is its length divided by a randomly varied speed, and
 * reaching the end starts the next segment. The visible body (zombie) follows above the foot,
 * pushed toward the camera by an amount that depends on the monster's view index.
 */
using System;
using UnityEngine;

    public class MoveAlongLine : MonoBehaviour
    {
	
		public GameObject zombie;
       
        public float speed = 1;

		private Line line;
	
		private bool movingEnabled = false;

		private float lineTime;
		
		private float currentTimer;

		private NPCCharacter mCharacter;

		private float mRndOffset;

		private float zombieYOffset = 80f;
		
	public void Start()
	{
		mCharacter = transform.parent.GetComponent<NPCCharacter>();

		mRndOffset = UnityEngine.Random.value;
	}

    private void Update()
    {
		 if(movingEnabled && line != null)
		 {
			currentTimer += Time.deltaTime;
			float t = (currentTimer) / (lineTime);
			var pos = Vector3.Lerp(line.GetCurrentPoint(), line.GetNextPoint(), t);
			
			transform.localPosition = new Vector3(pos.x, pos.y, transform.localPosition.z); 

			// The body sits 80 units above the foot and shifts in z by 0.2 × ViewIndex ×
			// (mRndOffset + 0.2); for example, index 3 with an offset of 0.5 gives 0.42.
			zombie.transform.position = transform.position + Vector3.up * zombieYOffset - 0.2f * mCharacter.ViewIndex * (mRndOffset + 0.2f) * Vector3.forward;
			 if(t >= 1)
			 {
				SetupNewLine();
			 }
		 }
    }
	
	private void SetupNewLine()
	{
		movingEnabled = true;
		line.IncrementIndex();
		line.ModifyNextPoint();
		// Segment duration equals length over speed; for example, a length of 100 at speed 50
		// gives 2 seconds.
		lineTime = line.GetCurrentDirection().magnitude/GetModifiedSpeed();
		currentTimer = 0f;
		GetComponent<RotateToLine>().Rotate(line);
	}
	
	private float GetModifiedSpeed()
	{
		// d ranges from -0.4 × speed to +0.4 × speed, so the result lies between 0.6 and 1.4 times
		// speed.
		float d = -0.4f * speed + 2f * UnityEngine.Random.value * 0.4f * speed;
		return speed + d;
	}
	
	public void EnableMoving()
	{
		movingEnabled = true;
	}
	
	public void DisableMoving()
	{
		movingEnabled = false;
	}
	
	
	public bool IsMovingEnabled{
		get{
			return movingEnabled;
		}
	}

    private void OnDisable()
    {
        movingEnabled = false;
    }

	public void SetLine(Line line)
	{
		line.gameObject.transform.parent = transform;
		this.line = line;
	}
}
