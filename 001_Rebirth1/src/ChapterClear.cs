using UnityEngine;
using System.Diagnostics;

/// <summary>
/// チャプタークリア演出
/// </summary>
public class ChapterClear : UniqueComponent<ChapterClear>
{
	/// <summary>
	/// The directon second.
	/// </summary>
	[SerializeField]
	private float directionSecond;

	/// <summary>
	/// The tweens.
	/// </summary>
	[SerializeField]
	private UITweener[] tweens;

	/// <summary>
	/// The stopwatch.
	/// </summary>
	private Stopwatch stopwatch;

	/// <summary>
	/// Gets or sets the target.
	/// </summary>
	/// <value>The target.</value>
	private GameObject Target
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the click message.
	/// </summary>
	/// <value>The click message.</value>
	private string ClickMessage
	{
		get;
		set;
	}

	/// <summary>
	/// Gets or sets the callback.
	/// </summary>
	/// <value>The callback.</value>
	private ChapterClear.CompleteCallback Callback
	{
		get;
		set;
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		deactivate();
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if (stopwatch != null) {
			// Closes by itself once directionSecond has passed since open.
			if (stopwatch.ElapsedMilliseconds >= directionSecond*1000.0f) {
				close();
			}
		}
    }

	/// <summary>
	/// Open the specified callback.
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void open(ChapterClear.CompleteCallback callback = null)
	{
		activate(true);
		Callback = callback;

		foreach(UITweener tween in tweens)
		{
			tween.ResetToBeginning();
			tween.Play();
		}

		stopwatch = new Stopwatch ();
		stopwatch.Start ();
	}

	/// <summary>
	/// Sets the click yes message.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="clickMessage">Click message.</param>
	public void setClickYesMessage(GameObject target, string clickMessage)
	{
		Target = target;
		ClickMessage = clickMessage;
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void close()
	{
		deactivate ();

		// When a new chapter is open, a Yes/No box offers to go to it, and Yes sends ClickMessage
		// to Target.
		if (UniqueComponent<gv>.Instance.NewChapter)
		{
			string message = string.Format(Localization.Get("Message_ChapterClear_NextChapter"), Localization.Get(UniqueComponent<gv>.Instance.ClearChapterName));
			UniqueComponent<MessageBox>.Instance.open(
				Localization.Get("Caption_ChapterClear"),
				message,
				MessageBox.Kind.YesNo,
				(MessageBox.Selected selected) => {
					if (selected == MessageBox.Selected.Yes)
					{
						if(Target != null)
						{
							Target.SendMessage(ClickMessage);
						}
					}

					// The callback runs for either choice.
					if (Callback != null)
					{
						Callback.Invoke();
					}
				},
				MessageBox.Selected.No,
				"Label_MessageBox_Ok",
				"Label_ChapterClear_NextChapter",
				"Label_ChapterClear_Close"
			);
		}
		else
		{
			string message = string.Format(Localization.Get("Message_ChapterClear"), Localization.Get(UniqueComponent<gv>.Instance.ClearChapterName));
			UniqueComponent<MessageBox>.Instance.open(
				Localization.Get("Caption_ChapterClear"),
				message,
				MessageBox.Kind.Ok,
				(MessageBox.Selected selected) => {
					// In the single-button box, the callback runs only when Ok is chosen.
					if (selected == MessageBox.Selected.Ok)
					{
						if (Callback != null)
						{
							Callback.Invoke();
						}
					}
				},
				MessageBox.Selected.No,
				"Label_MessageBox_Ok",
				"Label_MessageBox_Yes",
				"Label_MessageBox_No"
			);
		}

		// Cleared right away, before the box is answered.
		UniqueComponent<gv>.Instance.ChapterClear = false;
	}

	/// <summary>
	/// This instance has a <see cref="ChapterClear"/> to call when chapter clear.
	/// It getter/setter instance.
	/// </summary>
	public delegate void CompleteCallback();
}
