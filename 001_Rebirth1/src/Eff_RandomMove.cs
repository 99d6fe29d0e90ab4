/*
 * Moves the object along its local axes at per-axis rates chosen at random once in Start, either
 * as a steady drift per second or as a sine-wave sway.
 */
using UnityEngine;

public class Eff_RandomMove : MonoBehaviour
{
    
	public bool	WaveMove;

	public float	X_moveMAX = 1.0f;
    public float    X_moveMINI = 0.5f;
	public float	Y_moveMAX = 1.0f;
    public float    Y_moveMINI = 0.5f;
	public float	Z_moveMAX = 1.0f;
    public float    Z_moveMINI = 0.5f;
	private float	x_move;
	private float	y_move;
	private float	z_move;

    public float    X_WaveTime = 1.0f;
    public float    Y_WaveTime = 1.0f;
    public float    Z_WaveTime = 1.0f;
    private float   x_WaveTime;
    private float   y_WaveTime;
    private float   z_WaveTime;

	private float DelTime;


	// Use this for initialization
	void Start ()
	{
		x_move = Random.Range(X_moveMINI,X_moveMAX);
		y_move = Random.Range(Y_moveMINI,Y_moveMAX);
		z_move = Random.Range(Z_moveMINI,Z_moveMAX);

        // Each wave frequency lands between 75% and 100% of its setting, e.g. 1.0 gives 0.75 to
        // 1.0.
        x_WaveTime = Random.Range(X_WaveTime * 0.75f, X_WaveTime);
        y_WaveTime = Random.Range(Y_WaveTime * 0.75f, Y_WaveTime);
        z_WaveTime = Random.Range(Z_WaveTime * 0.75f, Z_WaveTime);

	}

	// Update is called once per frame
	void Update ()
	{
		if(!WaveMove)
		{
            transform.Translate(new Vector3(x_move * Time.deltaTime, y_move * Time.deltaTime, z_move * Time.deltaTime));
		}
		else
		{
			DelTime += Time.deltaTime;
            // In wave mode the step is applied per frame without Time.deltaTime, so the sine sets
            // the size of each frame's step.
            transform.Translate(new Vector3(x_move * Mathf.Sin(DelTime * x_WaveTime), y_move * Mathf.Sin(DelTime * y_WaveTime), z_move * Mathf.Sin(DelTime * z_WaveTime)));

		}
	}
}
