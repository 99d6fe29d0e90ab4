/*
 * Shows the mission reward window for the rewards stored in gv.Instance.MissionReward. open
 * activates the component, sets up the window and starts its sequence coroutine, and Update polls
 * the window's IsEnd to call close. close clears the stored rewards and invokes the callback.
 */
using UnityEngine;
using Rebirth1.Network;

public class MissionReward : UniqueComponent<MissionReward> {

	public delegate void CompleteCallback();

	[SerializeField]
	private Rebirth1.Duel.mbMissionResult rewardWindow;

	// --------------------------------------

	// ハンドラ
	private CompleteCallback Callback { get; set; }

	private void Start() {
		this.deactivate();
	}

	private void Update() {
		if(this.rewardWindow.IsEnd) {
			close();
		}
	}

	public void open(CompleteCallback callback = null) {
		this.activate();
		this.Callback = callback;

		this.rewardWindow.ListPanelDepth = 1100;
		this.rewardWindow.setup(gv.Instance.MissionReward);
		this.StartCoroutine(this.rewardWindow.sequence());
	}

	public void close() {
		this.deactivate();
		// The rewards are cleared here so that they won't be shown again.
		gv.Instance.MissionReward = null;

		if (this.Callback != null) {
			this.Callback();
		}
	}
}
