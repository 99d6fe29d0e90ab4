/*
 * Stretches the object to the screen size in pixels and tiles its texture to match. The ratio uses
 * integer division, so 1920×1080 gives 1, and the scale becomes (19.2, 10.8).
 */
using UnityEngine;

namespace Test.BRASALIO
{
	public class TestQteGuardAlphaMask_test : MonoBehaviour
	{
		[SerializeField]
		private string shaderParam = "_MainTex";

		[SerializeField]
		private float tilingFactor = 0.01f;

		private void Start()
		{
			UpdateRenderSetting();
		}

		private void UpdateRenderSetting()
		{
			int ratio = Screen.width / Screen.height;
			Vector2 tex_scale = new Vector2(ratio * (float)Screen.width * tilingFactor, (float)Screen.height * tilingFactor);
			renderer.material.SetTextureScale(shaderParam, tex_scale);
			transform.localScale = new Vector3((float)Screen.width, (float)Screen.height, 1.0f);
		}
	}
}
