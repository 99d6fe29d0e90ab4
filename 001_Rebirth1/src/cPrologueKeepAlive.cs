/*
 * Waits until the "Chase" scene is loaded, then sends keep-alive requests until one succeeds or
 * that scene is left, pausing 3 seconds after each failure. The listener callbacks write the
 * result that the coroutine polls.
 */
using System.Collections;
using Rebirth1.Network;
using UnityEngine;

public class cPrologueKeepAlive : KeepAliveListener.IEventListener
{
	private cPrologueKeepAlive.eResult result { get; set; }

	public static IEnumerator Sequence()
	{
		cPrologueKeepAlive inst = new cPrologueKeepAlive();
		while (!cPrologueKeepAlive.isChaseScene())
		{
			yield return null;
		}
		for (;;)
		{
			if (!cPrologueKeepAlive.isChaseScene())
			{
				break;
			}
			inst.sendKeepAlive();
			// Waits at least one frame, then keeps waiting while the request is unanswered,
			// because sendKeepAlive has just set the result to WAIT.
			do
			{
				yield return null;
			}
			while (inst.result == cPrologueKeepAlive.eResult.WAIT);
			if (inst.result == cPrologueKeepAlive.eResult.SUCCESS)
			{
				break;
			}
			yield return new WaitForSeconds(3f);
		}
		inst = null;
		yield break;
	}

	private static bool isChaseScene()
	{
		return Application.loadedLevelName == "Chase";
	}

	private void sendKeepAlive()
	{
		// WAIT is set before the request is sent, so a callback that arrives quickly is not
		// overwritten.
		this.result = cPrologueKeepAlive.eResult.WAIT;
		RequestHelper.keepAlive(this);
	}

	public void onKeepAlive()
	{
		Logger.info("====Success KeepAlive");
		this.result = cPrologueKeepAlive.eResult.SUCCESS;
	}

	public void onKeepAliveFailed(int errorCode)
	{
		Logger.info("====Failed KeepAlive:" + errorCode);
		this.result = cPrologueKeepAlive.eResult.FAILED;
	}

	private enum eResult
	{
		WAIT,
		SUCCESS,
		FAILED
	}
}
