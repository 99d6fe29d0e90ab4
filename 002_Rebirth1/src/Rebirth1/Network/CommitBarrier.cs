/*
 * Runs a batch of committers and waits for all of them before calling back. The static execute
 * spawns a CommitBarrier from a prefab, hands it the committer list and callback, and starts two
 * coroutines. One coroutine starts one commit per frame. The other polls every frame until every
 * committer reports Completed, and meanwhile advances the shared loading bar kept in the gv
 * singleton. When all are done it settles the bar, empties the list, invokes the callback and
 * calls suicide.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Rebirth1.Network
{
	public class CommitBarrier : MyMonoBehaviour
	{

		#region PUBLIC

		public delegate void CompleteCallback();

		#endregion PUBLIC


		#region PRIVATE

		/// <summary>
		/// Set by execute before the coroutines start. It must be non-null, because it is invoked
		/// unconditionally at the end of the wait.
		/// </summary>
		private CompleteCallback Callback { get; set; }

		private List<ICommitter> Committers { get; set; }

		#endregion PRIVATE


		#region PUBLIC

		/// <summary>
		/// Execute the specified callback.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public static void execute(List<ICommitter> committers, CompleteCallback callback)
		{
			// Each batch gets its own instance, so Callback and Committers are never shared
			// between batches.
			GameObject obj = PrefabFactory.create("Utils/CommitBarrier", "CommitBarrier", null, true);
			DebugUtils.Assert(obj != null);

			CommitBarrier cb = obj.GetComponent<CommitBarrier>();
			DebugUtils.Assert(cb != null);

			cb.Callback = callback;
			cb.Committers = committers;

			cb.execute();
		}

		#endregion PUBLIC


		#region PRIVATE

		/// <summary>
		/// Execute this instance.
		/// </summary>
		private void execute()
		{
			// Both coroutines start together, so polling can begin before every commit has been
			// issued. For a CommitterBase this is harmless, because Completed stays false until
			// its database call finishes.
			StartCoroutine(commitSequence());
			StartCoroutine(waitAllComeplete());
		}

		/// <summary>
		/// Determines whether this instance is all complete.
		/// </summary>
		/// <returns><c>true</c> if this instance is all complete; otherwise, <c>false</c>.</returns>
		bool isAllComplete()
		{
			// An empty list counts as complete. The wait loop is then skipped, and the callback
			// runs straight away inside execute.
			for (int i = 0; i < Committers.Count; i++)
			{
				if (!Committers[i].Completed)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Commits the sequence.
		/// </summary>
		/// <returns>The sequence.</returns>
		IEnumerator<int> commitSequence()
		{
			for (int i = 0; i < Committers.Count; i++)
			{
				Committers[i].commit();

				// Yielding after each commit spreads the committers' SQL building and database
				// calls over successive frames.
				yield return 0;
			}

			Logger.info("[CommitBarrier] All commit started " + DateTime.Now);
		}

		/// <summary>
		/// デプロイ完了フラグをチェック
		/// </summary>
		/// <returns>The all comeplete.</returns>
		IEnumerator<int> waitAllComeplete()
		{
			while (!isAllComplete())
			{
				int comp = 0;
				if(UniqueComponent<gv>.Instance.HttpRequestLoadingViewer != null){
					// The short count grows by one for every polling frame. It drives a slow
					// time-based creep of the bar while no committer finishes.
					UniqueComponent<gv>.Instance.NowloadingProgressShortCount++;

					for (int i = 0; i < Committers.Count; i++)
					{
						if (Committers[i].Completed)
						{
							comp++;
						}
					}
					if(Committers.Count > 0){
						// Worked example: with 4 committers and 1 done, the cap limitProgress is
						// 0.5. With DivideNum 2 and Divide 0.5 the cap becomes 0.25 + 0.49 = 0.74,
						// which keeps the bar below the next committer's share of this segment.
						float progress = (float)comp / (float)Committers.Count;
						float limitProgress = (float)(comp + 1)/ (float)Committers.Count;
						
						if (UniqueComponent<gv>.Instance.NowloadingProgressDivideNum > 0)
						{
							progress /= (float)UniqueComponent<gv>.Instance.NowloadingProgressDivideNum;
							progress += UniqueComponent<gv>.Instance.NowloadingProgressDivide;
							limitProgress /= (float)UniqueComponent<gv>.Instance.NowloadingProgressDivideNum;
							limitProgress += (UniqueComponent<gv>.Instance.NowloadingProgressDivide - 0.01f);
						}
						
						// The time-based value starts at the segment start and gains 0.01 every 20
						// polling frames. With ShortCount 100 it is 0.5 + 0.05 = 0.55, and
						// setProgress takes the smaller of this and the cap.
						float countProgress = (UniqueComponent<gv>.Instance.NowloadingProgressDivide + ((float)UniqueComponent<gv>.Instance.NowloadingProgressShortCount / 2000f));
						float setProgress = (countProgress> limitProgress)? limitProgress : countProgress;
						
						if(setProgress > progress){
							progress = setProgress;
						}
						// While the bar is more than 0.02 behind the target, it moves 0.01 per
						// frame, so a large jump animates instead of snapping. The assignment
						// after the loop then sets it to setProgress exactly.
						while (setProgress - 0.02f > UniqueComponent<gv>.Instance.NowProgress)
						{
							UniqueComponent<gv>.Instance.HttpRequestLoadingViewer.progress(UniqueComponent<gv>.Instance.NowProgress + 0.01f);
							UniqueComponent<gv>.Instance.NowProgress += 0.01f;
							yield return 0;
						}
						UniqueComponent<gv>.Instance.HttpRequestLoadingViewer.progress(setProgress);
						UniqueComponent<gv>.Instance.NowProgress = setProgress;
					}
				}
				yield return 0;
			}

			Logger.info("[CommitBarrier] All commit complete " + DateTime.Now);
			
			if(UniqueComponent<gv>.Instance.HttpRequestLoadingViewer != null){
				//次のphpを待つため、99％くらいまで到達させる
				float countProgress = UniqueComponent<gv>.Instance.NowProgress + 0.01f;
				// Taken when no segments are configured or when this segment would end above 0.98.
				// The bar ramps to 0.98 and then jumps to full. For example, NowProgress 0.5 gives
				// steps of (0.98 - 0.51) / 10 = 0.047, which takes roughly ten frames.
				if(UniqueComponent<gv>.Instance.NowloadingProgressDivideNum == 0 || (UniqueComponent<gv>.Instance.NowloadingProgressDivide + (1f / (float)UniqueComponent<gv>.Instance.NowloadingProgressDivideNum)) > 0.98f){
					float oneCount = (0.98f - countProgress)/10f;
					oneCount = (oneCount < 0.01f)? 0.01f : oneCount;
					while(countProgress <= 0.98f){
						UniqueComponent<gv>.Instance.HttpRequestLoadingViewer.progress(countProgress);
						UniqueComponent<gv>.Instance.NowProgress = countProgress;
						countProgress += oneCount;
						yield return 0;
					}
					UniqueComponent<gv>.Instance.HttpRequestLoadingViewer.progress(1f);
					UniqueComponent<gv>.Instance.NowProgress = 1f;
				}else if(UniqueComponent<gv>.Instance.NowloadingProgressDivideNum > 0){
					// Otherwise the segment start advances by one share, 1/DivideNum. The bar
					// ramps to that new start in steps of at least 0.01, ready for the next batch.
					UniqueComponent<gv>.Instance.NowloadingProgressDivide = UniqueComponent<gv>.Instance.NowloadingProgressDivide + (1f / (float)UniqueComponent<gv>.Instance.NowloadingProgressDivideNum);
					float oneCount = (UniqueComponent<gv>.Instance.NowloadingProgressDivide - countProgress)/10f;
					oneCount = (oneCount < 0.01f)? 0.01f : oneCount;
					while(countProgress < UniqueComponent<gv>.Instance.NowloadingProgressDivide){
						UniqueComponent<gv>.Instance.HttpRequestLoadingViewer.progress(countProgress);
						UniqueComponent<gv>.Instance.NowProgress = countProgress;
						countProgress += oneCount;
						yield return 0;
					}
					UniqueComponent<gv>.Instance.HttpRequestLoadingViewer.progress(UniqueComponent<gv>.Instance.NowloadingProgressDivide);
					UniqueComponent<gv>.Instance.NowProgress = UniqueComponent<gv>.Instance.NowloadingProgressDivide;
				}
				
				// Counts finished segments, and only when a loading viewer is present.
				UniqueComponent<gv>.Instance.NowloadingProgressDivideNumNow += 1;
			}

			// Committers holds the caller's own list reference, so this clear also empties the
			// list the caller passed in.
			Committers.Clear();

			// 必ず。
			Callback.Invoke();

			suicide();
		}

		#endregion PRIVATE
	}
}
