using UnityEngine;

/// <summary>
/// コラボの時出すバナー
/// </summary>
public class CollaborationMenu : UniqueComponent<CollaborationMenu> {

	[SerializeField]
	private UISprite bannerSprite;

	/// <summary>
	/// 送る先
	/// </summary>
	/// <value>The target.</value>
	private GameObject Target
	{
		get;
		set;
	}
	
	/// <summary>
	/// Gets or sets the message.
	/// </summary>
	/// <value>The message.</value>
	private string Message
	{
		get;
		set;
	}

	// Use this for initialization
	void Start () {
		deactivate ();
				
	}

	public void show(GameObject target, string message, string assetName){
		activate (true);

		Target = target;
		Message = message;

		AssetBundleHelper.Instance.loadIcon (bannerSprite.gameObject, assetName, onFinish_LoadIcon);
	}

	public void hide(){
		deactivate ();
	}

	public void onFinish_LoadIcon(GameObject obj){
		// Resizes the banner to the loaded sprite once the icon has arrived.
		bannerSprite.MakePixelPerfect ();
	}


	public void onClick_Close()
	{
		// Only sends when both a target and a message were given to show.
		if (Target != null && !string.IsNullOrEmpty(Message)) {
			Target.SendMessage (Message);
		}
	}

}
