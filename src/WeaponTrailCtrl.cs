using UnityEngine;

/// <summary>
/// Starts the WeaponTrail on the same object and advances it each frame while its time is positive.
/// </summary>
public class WeaponTrailCtrl : MonoBehaviour {

	public float timeToTweenTo;
	public float fadeInTime;
	public float startTime;
	void Start () {
		WeaponTrail trail = this.gameObject.GetComponent<WeaponTrail>();
		trail.StartTrail(timeToTweenTo,fadeInTime);	
		startTime = Time.time;
	}
	
	// Update is called once per frame
	void Update () {
		// Needs a WeaponTrail on this object, or this throws a null reference.
		WeaponTrail trail = this.gameObject.GetComponent<WeaponTrail>();
		if (trail.time > 0) {
			//This function just creates an artificial time interpolation
			//so that we get even speeds for the weapon trail even when 
			//the frame rate is low. It just modifies the time the same
			//way if the trail was affected by motion blur.
			trail.Itterate(Time.time -  Time.deltaTime);
			// Runs after Itterate, which was given the previous frame's time.
			trail.UpdateTrail( Time.time, Time.deltaTime );
		}
	}
}
