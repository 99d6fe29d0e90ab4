using UnityEngine;

namespace Rebirth1.Chase
{
	/// <summary>
	/// Chase controls read once a frame: flick up to jump, flick down to slide, tap left/right half
	/// to attack that side (or the arrow keys and space), steering by tilt when the gyro setting is
	/// on, else by the horizontal axis.
	/// </summary>
	public class cChaseInput
	{
		const float FLICK_RATE = 0.08f;		// 画面の高さに対するフリック判定の長さ

		public static bool GyroSensor = GameSetting.GyroSensor;

		public bool enable = true;
		public bool isNeglectPlayerMode;	// enable に関係なく入力を読む（チュートリアル指）

		public bool isJump;
		public bool isSlide;
		public bool isLeftAttack;
		public bool isRightAttack;
		public float handle;
		public float accel;

		bool m_Touching;
		Vector3 m_TouchStart;
		bool m_FlickUp;
		bool m_FlickDown;
		bool m_TapLeft;
		bool m_TapRight;

		public void Update(float delta)
		{
			isJump = m_FlickUp || Input.GetKeyDown(KeyCode.UpArrow);
			isSlide = m_FlickDown || Input.GetKeyDown(KeyCode.DownArrow);
			isLeftAttack = m_TapLeft || Input.GetKeyDown(KeyCode.Z);
			isRightAttack = m_TapRight || Input.GetKeyDown(KeyCode.X);
			m_FlickUp = m_FlickDown = m_TapLeft = m_TapRight = false;

			if (GyroSensor) {
				handle = Mathf.Clamp(Input.acceleration.x * 2.0f, -1.0f, 1.0f);
			} else {
				handle = Input.GetAxis("Horizontal");
			}
			accel = Input.GetAxis("Vertical");

			if (!enable && !isNeglectPlayerMode) {
				isJump = isSlide = isLeftAttack = isRightAttack = false;
				handle = 0.0f;
				accel = 0.0f;
			}
		}

		public void OnGUI()
		{
			if (Input.GetMouseButtonDown(0)) {
				m_Touching = true;
				m_TouchStart = Input.mousePosition;
			}
			if (m_Touching && Input.GetMouseButtonUp(0)) {
				m_Touching = false;
				Vector3 d = Input.mousePosition - m_TouchStart;
				float flick = Screen.height * FLICK_RATE;
				if (d.y > flick && d.y > Mathf.Abs(d.x)) {
					m_FlickUp = true;
				} else if (d.y < -flick && -d.y > Mathf.Abs(d.x)) {
					m_FlickDown = true;
				} else if (m_TouchStart.x < Screen.width * 0.5f) {
					m_TapLeft = true;
				} else {
					m_TapRight = true;
				}
			}
		}
	}
}
