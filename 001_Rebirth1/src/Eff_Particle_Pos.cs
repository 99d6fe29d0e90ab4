/*
 * Pins each live particle of this object's system to the local position of a matching Transform in
 * m_obj, scaled by the object's largest world-scale axis. It also overrides the rotation of
 * particles 6 to 17 with the test values, and can fade the start color out over one duration.
 */
using UnityEngine;
using System.Security.AccessControl;

public class Eff_Particle_Pos : MonoBehaviour
{
	//これにパーティクルを吹き出したいオブジェクトを持たす
	public Transform[] m_obj;
    public bool m_fade;

    public float m_fade_Control = 1.0f;
	private Color m_Collor;
	private float m_pL;
	private float time = 1.0f;
    private int c = 0;

	//configで今回のテスト用に、管理する
	public float test1 = 30.0f;
	public float test2 = 30.0f;
	public float test3 = 30.0f;
	public float test4 = 30.0f;
	public float test5 = 30.0f;
	public float test6 = 30.0f;
	public float test7 = 30.0f;
	public float test8 = 30.0f;
	public float test9 = 30.0f;
	public float test10 = 30.0f;
	public float test11 = 30.0f;
	public float test12 = 30.0f;

    public float maxScale = 1.0f;
	
	void Start()
	{
        Vector3 scale = transform.lossyScale;

        // Largest axis of the world scale, e.g. lossyScale (2, 1, 0.5) gives 2.
        maxScale = Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));

        if (m_fade)
        {
            m_Collor = particleSystem.startColor;
            // Reciprocal of duration, so time falls from 1 to 0 across one duration in Update.
            m_pL = 1.0f / particleSystem.duration;
        }

	}

	void Update()
	{
		//パーティクルの座標とかを管理する
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[particleSystem.particleCount];
		int length = particleSystem.GetParticles (particles);

		// c keeps the highest particle count seen and resets when none are alive; the index i + (c
		// - length) maps the surviving particles onto the last transforms, e.g. c = 10 and length
		// = 7 use m_obj[3] to m_obj[9], so m_obj needs at least c entries.
		if (c < length) { c = length; }
		else if(0 >= length){ c = 0;}


		//パーティクルの、弾き出しXYZそれぞれ個別にmy_objの座標に合わせる
		for(int i = 0; i <length; i++)
		{
			//持たされた数分、my_objを動かしてパーティクルと合わせる
            particles[i].position = m_obj[i + (c - length)].localPosition * maxScale;


            //configで操作
			if(i == 6) particles[6].rotation = test1;
			if(i == 7) particles[7].rotation = test2;
			if(i == 8) particles[8].rotation = test3;
			if(i == 9) particles[9].rotation = test4;
			if(i == 10) particles[10].rotation = test5;
			if(i == 11) particles[11].rotation = test6;
			if(i == 12) particles[12].rotation = test7;
			if(i == 13) particles[13].rotation = test8;
			if(i == 14) particles[14].rotation = test9;
			if(i == 15) particles[15].rotation = test10;
			if(i == 16) particles[16].rotation = test11;
			if(i == 17) particles[17].rotation = test12;


		}

		//パーティクルのパラメータを変更して前回のパーティクルを更新する
		particleSystem.SetParticles(particles, length);
        if (m_fade)
        {
            time -= Time.deltaTime * m_pL;
            particleSystem.startColor = m_Collor * time;
		}

	}
}
