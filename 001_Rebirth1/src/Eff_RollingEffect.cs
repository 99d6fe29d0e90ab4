using UnityEngine;

public class Eff_RollingEffect : MonoBehaviour {

    private float RollingSpeed;

    public float NumberOfTimes;
    public float Interval;

    private float Round;

	// Use this for initialization
	void Start () {
        Round = NumberOfTimes * Interval;

        // Degrees per frame for one full turn over NumberOfTimes*Interval frames; a zero product
        // divides by zero.
        RollingSpeed = 360 / Round;
	}
	
	// Update is called once per frame
	void Update () {
        transform.Rotate(0,RollingSpeed,0);
	}
}
