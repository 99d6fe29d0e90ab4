/*
 * Sets the sibling UIRoot to fixed-size scaling on Awake, and also in the editor. Its manual
 * height is taken from manualHeight and grows when the screen is relatively taller than
 * manualWidth by manualHeight, so the full target width stays visible.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
[ExecuteInEditMode]
public class NGUIUtilScalableUIRoot : MyMonoBehaviour{

	//---------------------------------
	// 画面解像度が設定値よりも大きくなった場合でも、ここで設定した解像度を維持する
	//---------------------------------

	private UIRoot	root;

	[SerializeField]
	public	int manualWidth = 960;			// 保持したい解像度[幅]
	[SerializeField]
	public	int manualHeight = 640;			// 保持したい解像度[高さ]

	private void Awake()
	{
		root = base.GetComponent<UIRoot>();

		// Non-positive targets leave the UIRoot untouched, which also avoids dividing by zero
		// below.
		if(manualWidth <= 0 || manualHeight <= 0)
			return;

		// 解像度が設定値より大きくなっていた場合でも、ここで設定した解像度を保つ設定に変更します
		int resultHeight = manualHeight;
		// The ratio of the screen aspect to the target aspect. For example, a 1024x768 screen
		// gives (768*960)/(1024*640) = 1.125, so the height becomes 720; a 1136x640 screen gives
		// about 0.845 and the height stays at 640.
		float diff = (float)(Screen.height * manualWidth) / (float)(Screen.width * manualHeight);
		if(diff > 1f)
		{
			resultHeight = (int)(resultHeight * diff);
		}

		// NGUIのルートをスケール固定に変更します
		if(root.scalingStyle != UIRoot.Scaling.FixedSize){
			root.scalingStyle = UIRoot.Scaling.FixedSize;
		}

		if(root.manualHeight != resultHeight){
			root.manualHeight = resultHeight;
		}

		// The minimum and maximum are widened to 1 and int.MaxValue so that they don't bound the
		// computed height.
		if(root.minimumHeight > 1){
			root.minimumHeight = 1;
		}

		if(root.maximumHeight < int.MaxValue){
			root.maximumHeight = int.MaxValue;
		}
	}
}
