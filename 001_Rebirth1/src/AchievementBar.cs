using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton banner that shows an achievement-clear message, waits, then plays its finish tweens;
/// it hides itself when they end.
/// </summary>
public class AchievementBar : UniqueComponent<AchievementBar>
{
	/// <summary>
	/// メッセージプロパティ
	/// </summary>
	public string Message
	{
		get { return message.text; }
		set { message.text = value; }
	}
	
	/// <summary>
	/// The message.
	/// </summary>
	[SerializeField]
	private UILabel message;
	
	/// <summary>
	/// The finish tween list.
	/// </summary>
	[SerializeField]
	private UITweener[] finishTweenList;
	
	/// <summary>
	///  表示待ちのタイム
	/// </summary>
	[SerializeField]
	private float waitShowSeconds = 3f;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		deactivate();
	}
	
	/// <summary>
	/// Close this instance.
	/// </summary>
	void close()
	{
		deactivate();
	}
	
	/// <summary>
	/// このクラスを開きます
	/// </summary>
	/// <param name="clearCount">Clear count.</param>
	public void open(long clearCount)
	{
		// Activate before touching the label or starting the coroutine, because StartCoroutine
		// needs an active object.
		activate(true);
		Message = string.Format(Localization.Get("Label_Common_Achievement_Clear"), clearCount);

		StartCoroutine(execute());
		
		// Marks achievement points as not all received, then refreshes that state.
		MenuHelper.IsAPAllReceipt = false;
		MenuHelper.UpdateAPWork();
	}

	public IEnumerator execute()
	{
		foreach(UITweener tween in finishTweenList)
		{
			// Rewind every tween first so a banner opened again never starts halfway through.
			tween.ResetToBeginning();
		}
		
		yield return new WaitForSeconds(waitShowSeconds);
		
		foreach(UITweener tween in finishTweenList)
		{
			tween.Play();
		}
	}
	
	/// <summary>
	/// Ons the tween finished.
	/// </summary>
	public void onTweenFinished()
	{
		close();
    }
}
