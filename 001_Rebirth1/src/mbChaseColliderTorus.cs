/*
 * Builds, once in Start, a ring of colliders around m_Center in the XZ plane between m_RadiusMin
 * and m_RadiusMax. The ring is made of m_Num spheres on the middle radius or, with m_Box, m_Slice
 * concentric rings of boxes. It can be limited to an angular window. Each Start call adds new
 * components; existing ones are not reused.
 */
using UnityEngine;

public class mbChaseColliderTorus : MonoBehaviour
{
	public Vector3		m_Center = new Vector3(0,0,0);
	public float		m_RadiusMin = 1;
	public float		m_RadiusMax = 5;
	public float		m_Height = 4;
	public int			m_Num = 8;
	public bool			m_StartEnable = false;
	public bool			m_Box = false;
	public int			m_Slice = 2;
	public bool			m_Partial = false;
	public float		m_CenterAng = 0;
	public float		m_RangeAng = 0;
	
	bool AngleOk(float deg)
	{
		if(!m_Partial){	return(true);	}
		
		float deg2 = deg+360.0f;
		float deg3 = deg-360.0f;
		
		// The shifted angles deg2 and deg3 cover ranges that cross 0°, for example center 0 and range 30
		// accepting 350° through the -10° check.
		if((deg>(m_CenterAng-m_RangeAng) && deg<(m_CenterAng+m_RangeAng))
		|| (deg2>(m_CenterAng-m_RangeAng) && deg2<(m_CenterAng+m_RangeAng))
		|| (deg3>(m_CenterAng-m_RangeAng) && deg3<(m_CenterAng+m_RangeAng))){
			return(true);
		}
		return(false);
	}
	
	// Use this for initialization
	void Start ()
	{
		if(!m_Box){
			// Example: radii 1 and 5 give a middle radius of 3 and a sphere radius of 2, so the
			// spheres cover the band from 1 to 5.
			float	mid = (m_RadiusMax + m_RadiusMin)*0.5f;
			float	rad = (m_RadiusMax - m_RadiusMin)*0.5f;
			if(m_Num<2){
				// The clamp also keeps the 360/m_Num division away from zero.
				m_Num = 2;
			}
			for(int i=0;i<m_Num;i++){
				// With m_Num 8, colliders are placed every 45°.
				float deg = 360.0f*i/m_Num;
				if(!AngleOk(deg)){	continue;	}
				float ang = deg*Mathf.Deg2Rad;
				
				SphereCollider sc = gameObject.AddComponent<SphereCollider>();
				sc.center = new Vector3(m_Center.x+Mathf.Cos(ang)*mid,m_Center.y,m_Center.z+Mathf.Sin(ang)*mid);
				sc.radius = rad;
				sc.enabled = m_StartEnable;
			}
		}
		else{
			if(m_Num<2){
				m_Num = 2;
			}
			if(m_Slice<1){
				m_Slice = 1;
			}
			// Example: radii 1 and 5 with 2 slices give a ring width of 2 and box centres at radii
			// 2 and 4.
			float rad1 = (m_RadiusMax - m_RadiusMin)/m_Slice;
			for(int k=0;k<m_Slice;k++){
				float mid = m_RadiusMin + rad1*(k+0.5f);
				for(int i=0;i<m_Num;i++){
					float deg = 360.0f*i/m_Num;
					if(!AngleOk(deg)){	continue;	}
					
					float ang = deg*Mathf.Deg2Rad;
					
					BoxCollider bc = gameObject.AddComponent<BoxCollider>();
					bc.center = new Vector3(m_Center.x+Mathf.Cos(ang)*mid,m_Center.y,m_Center.z+Mathf.Sin(ang)*mid);
					// The boxes stay axis aligned rather than turning with the ring; each is a
					// rad1 square in XZ and m_Height tall.
					bc.size = new Vector3(rad1,m_Height,rad1);
					bc.enabled = m_StartEnable;
				}
			}
		}
	}
}
