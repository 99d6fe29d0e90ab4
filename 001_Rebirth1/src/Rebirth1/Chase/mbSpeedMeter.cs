/*
 * Drives a segmented speed gauge made of parallel arrays of level markers and bar meshes. Awake
 * shows only the first entry of each array and builds an additive-shaded light copy of every bar.
 * updateGauge shows everything up to a level and crops the next bar's mesh to a partial charge.
 * levelUp fills a bar, spawns a burst effect and starts a scale pulse, and Update animates that
 * pulse, blinks the light bars and shakes the gauge. AnimDamage can hand the shake to an
 * mbHpGaugeParts, whose offset LateUpdate copies until its shake time reaches zero.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
namespace Rebirth1.Chase
{
	public class mbSpeedMeter : MonoBehaviour
	{
		/// <summary>
		/// Length in seconds of the level-up scale pulse; Update divides the remaining time by it
		/// to get the pulse phase.
		/// </summary>
		private const float	StretchTime = 0.5f;
	
		public GameObject[] m_Bars;
		public GameObject[] m_Levels;
		
		/// <summary>
		/// Built in Awake with one entry per m_Bars entry at the same index; null bars leave a null
		/// slot.
		/// </summary>
		private GameObject[] m_LightBars;
		/// <summary>
		/// Seconds left in each level's pulse; zero or less means that level is idle.
		/// </summary>
		private float[]		m_StretchTimes;
	
		private cAtlasInfo	m_BarAtlasInfo = null;
		private float			m_BlinkTime = 0f;
		private float			m_BlinkSpan = 0.625f;
		public Vector3	m_HomePos;
		public bool	m_Start;
		
		private mbHpGaugeParts	m_HpGp;
		private float 			m_shakeTime;
		private float 			m_shakeRadius;
		private Vector3			m_showScale;

		// Use this for initialization
		void Awake()
		{
			// Only index 0 starts visible, and null entries are skipped.
			if (m_Levels != null) {
				if (m_Levels[0] != null) {
					m_Levels[0].SetActive(true);
				}
				for (int i = 1; i < m_Levels.Length; i++) {
					if (m_Levels[i] == null) {
						continue;
					}
					m_Levels[i].SetActive(false);
				}
			}
			if (m_Bars != null) {
				if (m_Bars[0] != null) {
					m_Bars[0].SetActive(true);
				}
				for (int i = 1; i < m_Bars.Length; i++) {
					if (m_Bars[i] == null) {
						continue;
					}
					m_Bars[i].SetActive(false);
				}
				
				Material	mat = null;
				// Each light bar reuses its bar's mesh, layer, parent and scale, so it overlays
				// the bar exactly apart from the offset below.
				m_LightBars = new GameObject[m_Bars.Length];
				for(int i = 0; i < m_LightBars.Length; i++ )
				{
					if( m_Bars[i] == null ){
						continue;
					}
					GameObject	org = m_Bars[i];
					GameObject	obj = new GameObject( "L_" + org.name );
					obj.layer = org.layer;
					MeshFilter	meshFilter = obj.AddComponent<MeshFilter>();
					MeshRenderer	meshRenderer = obj.AddComponent<MeshRenderer>();
					meshFilter.mesh = cMisc.GetSharedMesh( org );
					// One material is shared by all light bars, built from the first non-null
					// bar's texture and _MaskTex.
					if( mat == null )
					{
						Shader shader = Shader.Find( "GUI3D/SpriteWithMaskAdd" );
						mat = new Material( shader );
						Material	orgMat = org.renderer.sharedMaterial;
						mat.mainTexture = orgMat.mainTexture;
						Texture	maskTex = orgMat.GetTexture( "_MaskTex" );
						mat.SetTexture( "_MaskTex", maskTex );
						mat.color = Color.white;
					}
					meshRenderer.sharedMaterial = mat;
					obj.transform.parent = org.transform.parent;
					obj.transform.localScale = org.transform.localScale;
					// Bar 0's copy sits 1 unit left, and the others 2 units left; all sit 1 unit
					// lower in z.
					obj.transform.localPosition = org.transform.localPosition + new Vector3( i == 0 ? -1 : -2, 0, -1 );
					obj.SetActive( org.activeSelf );
					m_LightBars[i] = obj;
				}
			}
	
			// Shake radius follows the layout's GUI scale, so the shake keeps the same apparent
			// size at any resolution.
			m_shakeRadius = 5f * cLayout.instance.guiScale;
			m_shakeTime = 0;
			m_showScale = Vector3.zero;
			m_Start = false;
		}
	
		void Start()
		{
			// Atlas region used in updateBar to work out the cropped UVs; while it is null,
			// updateBar re-uploads the mesh unchanged.
			m_BarAtlasInfo = cChaseDuelAtlas.instance.GetInfo("speed_gauge3");
			
			if (m_Levels != null) {
				m_StretchTimes = new float[m_Levels.Length];
				for (int i = 0; i < m_StretchTimes.Length; i++) {
					m_StretchTimes[i] = 0.0f;
				}
			}
		}
	
		/// <summary>
		/// m_Bars and m_LightBars are indexed with the same i as m_Levels, so they need at least as
		/// many entries. For level 1 and charge 0.4, entries 0 and 1 are shown and the rest hidden,
		/// then bar 2 is shown again at 40% while level marker 2 stays hidden.
		/// </summary>
		public void updateGauge(int level, float charge)
		{
			if (m_Levels != null) {
				for (int i = 0; i < m_Levels.Length; i++) {
					if (m_Levels[i] == null) {
						continue;
					}
					if (i < level + 1) {
						m_Levels[i].SetActive(true);
						m_Bars[i].SetActive(true);
						m_LightBars[i].SetActive(true);
					} else {
						m_Levels[i].SetActive(false);
						m_Bars[i].SetActive(false);
						m_LightBars[i].SetActive(false);
					}
				}
			}
	
			// The partly filled bar is the one after the last full level.
			updateBar(level + 1, charge);
		}
	
		/// <summary>
		/// Out-of-range or null bars are ignored, so a level past the end does nothing.
		/// </summary>
		private void updateBar(int level, float charge)
		{
			if (level < 0 || level >= m_Bars.Length) {
				return;
			}
			if (m_Bars[level] == null) {
				return;
			}
			
			if( m_LightBars != null && m_LightBars[level] != null ){
				// The light overlay shows only on a completely full bar.
				m_LightBars[level].SetActive( charge >= 1 );
			}
	
			// A zero charge hides the bar instead of building a zero-width strip.
			if (charge == 0.0f) {
				m_Bars[level].SetActive(false);
				return;
			}
			m_Bars[level].SetActive(true);
	
			Mesh	mesh = cMisc.GetMesh( m_Bars[ level ] );
			if( mesh != null )
			{
				Vector3[]	vertices = mesh.vertices;
				Vector2[]	uv = mesh.uv;
				if( m_BarAtlasInfo != null )
				{
					if( uv != null && vertices != null ){
						float	texWid = cChaseDuelAtlas.instance.texWid;
						float	texHei = cChaseDuelAtlas.instance.texHei;
						// The UV strip starts 2 texels in, and its width is the atlas width less
						// 18 texels, scaled by charge.
						float	x = m_BarAtlasInfo.x + ( 2.0f / texWid );
						float	w = ( m_BarAtlasInfo.width - ( 18.0f / texWid ) ) * charge;
						float	y = m_BarAtlasInfo.y;
						float	h = m_BarAtlasInfo.height;
						
						// The same crop in vertex pixels. If m_BarAtlasInfo.texWid is 118 and
						// charge is 0.5, x2 is 52, so the bottom-right vertex lands at 51 and the
						// top-right at 65.
						float	x2 = 2 + ( m_BarAtlasInfo.texWid - 18f ) * charge;
	
						uv[ 0 ].y = uv[ 1 ].y = y + h;
						uv[ 2 ].y = uv[ 3 ].y = y + h - 14.0f / texHei;
	
						uv[ 0 ].x = x + ( 14 / texWid );
						uv[ 3 ].x = x;
						uv[ 1 ].x = x + w + ( 14 / texWid );
						uv[ 2 ].x = x + w;
						
						// Top vertices sit 14 pixels right of the bottom ones, and the bottom edge
						// is 14 pixels lower, which keeps the strip's slant at any fill.
						vertices[ 0 ].x = 14;
						vertices[ 3 ].x = 0;
						vertices[ 1 ].x = x2 + 14 - 1;
						vertices[ 2 ].x = x2 - 1;

						vertices[ 2 ].y = vertices[ 3 ].y = vertices[ 0 ].y - 14 ;
					}
				}
				// Triangles and colours are read back only so that cMisc.updateMesh gets a full
				// set.
				int[]	triangles = mesh.triangles;
				Color[]	colors = mesh.colors;
				cMisc.updateMesh( mesh, vertices, uv, triangles, colors );
			}
		}
	
		public void levelUp(int level)
		{
			// Called before the range check, because updateBar does its own.
			updateBar(level, 1.0f);
			if (level < 0 || level >= m_Bars.Length) {
				return;
			}
	
			// Effect!
			GameObject	e = cMisc.CreateObj( "Assets/Fixdata/Alfa/GUIEffect/Prefab/Eff_Materia_PushEffect/Eff_Materia_BackEffect.prefab");
			if (e != null) {
				AudioSource	ac = e.GetComponent<AudioSource>();
				if (ac != null) {
					ac.enabled = false;
				}
				cChaseAutoKill	k = e.GetComponent<cChaseAutoKill>();
					if (k != null) {
						k.enabled = true;
					} else {
						k = e.AddComponent<cChaseAutoKill>();
						k.m_KillTime = 0.45f;
					}
					e.transform.parent = m_Levels[level].transform.parent;
					e.transform.localPosition = m_Levels[level].transform.localPosition + new Vector3(0, 0, 6);
					e.transform.localScale = new Vector3(0.25f, 0.25f, 1);
					// Starts this level's pulse, which Update plays over the next StretchTime
					// seconds.
					m_StretchTimes[level] = StretchTime;
			}
		}
	
		// Update is called once per frame
		void Update()
		{
			// Pulse scale is 1 + sin(phase·π)·0.75, rising from 1 to 1.75 halfway (0.25 s left)
			// and back to 1; once the time goes negative the scale snaps to exactly one.
			if (m_StretchTimes != null && m_Levels != null) {
				for (int i = 0; i < m_StretchTimes.Length; i++) {
					if (m_StretchTimes[i] <= 0.0f) {
						continue;
					}
					m_StretchTimes[i] -= Time.deltaTime;
					if (m_StretchTimes[i] < 0.0f) {
						m_Levels[i].transform.localScale = Vector3.one;
					} else {
						float	ex = 1.0f + (Mathf.Sin((m_StretchTimes[i] / StretchTime) * Mathf.PI) * 0.75f);
						m_Levels[i].transform.localScale = new Vector3(ex, ex, 1.0f);
					}
				}
			}
			
			if( m_LightBars != null ){
				m_BlinkTime += Time.deltaTime;
				Color	col = Color.white;
				// The light bar alpha blinks between 0 and 90/256 with a 0.625 s span; the timer
				// goes by ref so the helper can rewrite it.
				col.a = cEtc.CalcBlinkAlpha( ref m_BlinkTime, m_BlinkSpan, 0, 90f / 256f );
				for( int i = 0; i < m_LightBars.Length; i++ ){
					if( m_LightBars[i] == null ){
						continue;
					}
					Mesh	mesh = cMisc.GetMesh( m_LightBars[i] );
					// A new cMesh wrapper is built every frame for each light bar.
					cMesh	mesh2 = new cMesh(mesh);
					mesh2.SetColor( col );
					mesh2.Update();
				}
			}
				
			// The home position is taken on the first Update rather than in Awake, so it includes
			// any placement made before that frame.
			if( !m_Start ){
				m_HomePos = this.gameObject.transform.localPosition;
				m_Start = true;
			}

			// This random shake runs only when no mbHpGaugeParts is attached. On the frame the
			// timer runs out, the offset is zero, so the gauge lands back home.
			if( m_HpGp == null ){
				if (m_shakeTime > 0) {
					m_shakeTime -= Time.deltaTime;
					Vector2 shake;
					if (m_shakeTime > 0) {
						shake = UnityEngine.Random.insideUnitCircle * m_shakeRadius;
					}else{
						shake = Vector2.zero;
					}
					this.gameObject.transform.localPosition = m_HomePos + (Vector3)shake;
				}
			}
		}
		
		/// <summary>
		/// Runs after Update, so the borrowed offset wins over any local shake, and the link is
		/// dropped once the parts report a shake time of zero.
		/// </summary>
		private void LateUpdate()
		{
			if( m_HpGp == null ){
				return;
			}
			this.gameObject.transform.localPosition = m_HomePos + (Vector3)m_HpGp.m_LocalOfs;
			if( m_HpGp.m_shakeTime == 0 ){
				m_shakeTime = 0;
				m_HpGp = null;
			}
		}
		
		/// <summary>
		/// With a null argument the gauge shakes by itself for 0.5 s; otherwise LateUpdate follows
		/// the given parts' offset.
		/// </summary>
		public void AnimDamage( mbHpGaugeParts hpgp )
		{
			m_shakeTime = 0.50f;
			m_HpGp = hpgp;
		}
	}
}
