using UnityEngine;

/// <summary>
/// Label auto scale.
/// 最大幅に合わせてオートスケール
/// </summary>
public class LabelAutoScale : MonoBehaviour
{

	/// <summary>
	/// The maximum width.
	/// </summary>
	[SerializeField]
	private int maxWidth;

	/// <summary>
	/// The label.
	/// </summary>
	private UILabel label;

	/// <summary>
	/// 最小の幅比率
	/// </summary>
	[SerializeField]
	private float minScale = 0.6f;

	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start()
	{
		label = gameObject.GetComponent<UILabel>();
		// When no width is set, the label's current width becomes the limit.
		if(maxWidth <= 0)
		{
			GetUILabelWidth();
		}
		if(minScale <= 0f)
		{
			minScale = 0.6f;
		}
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		if(label == null)
		{
			return;
		}

		Vector3 createScale = new Vector3(1f,1f,1f);

		// 最大幅より大きければ、スケールする
		if(maxWidth > 0 && label.width > maxWidth)
		{
			// The x factor shrinks the label to fit, e.g. maxWidth 200 and width 400 give 0.5.
			createScale.x = (float)maxWidth / (float)label.width;
			if(createScale.x < minScale)
			{
				// Below minScale, y shrinks as well, e.g. x 0.3 with minScale 0.6 gives y 0.5.
				createScale.y = createScale.x / minScale;
			}
		}

		transform.localScale = createScale;
	}

	/// <summary>
	/// コンテキスト用メソッド
	/// </summary>
	[ContextMenu("現在のUILabelのWidthを取得")]
	private void GetUILabelWidth()
	{
		label = gameObject.GetComponent<UILabel>();
		if(label == null)
		{
			return;
		}
		maxWidth = label.width;
	}

	/// <summary>
	/// コンテキスト用メソッド
	/// </summary>
	[ContextMenu("現在の設定でスケールを更新する")]
	private void UpdateScale()
	{
		label = gameObject.GetComponent<UILabel>();
		Update();
	}
}
