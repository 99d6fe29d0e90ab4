using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityLibs;

/// <summary>
/// Singleton component that hands out random loading tips while skipping the most recently shown
/// indices.
/// </summary>
public class tips : UniqueComponent<tips>
{

	#region PUBLIC

	/// <summary>
	/// Gets or sets the loading tips list.
	/// </summary>
	/// <value>The loading tips list.</value>
	public List<LoadingTips> LoadingTipsList { get; set; }

	/// <summary>
	/// Gets or sets the loading tips index history.
	/// <remarks>Using set.count as the max compare count</remarks>
	/// </summary>
	/// <value>The loading tips index history.</value>
	Queue<int> LoadingTipsIndexHistory { get; set; }

	/// <summary>
	/// Determines whether this instance is alive loading tips.
	/// </summary>
	/// <returns><c>true</c> if this instance is alive loading tips; otherwise, <c>false</c>.</returns>
	public bool isAliveLoadingTips()
	{
		return ((LoadingTipsList != null) && (LoadingTipsList.Count > 0));
	}

	/// <summary>
	/// Gets the loading tips.
	/// </summary>
	/// <returns>The loading tips.</returns>
	public LoadingTips getLoadingTips()
	{
		// Null or empty list returns null, so callers should check isAliveLoadingTips first.
		if ((LoadingTipsList == null) || (LoadingTipsList.Count == 0))
		{
			return null;
		}

		if (LoadingTipsIndexHistory == null)
		{
			LoadingTipsIndexHistory = new Queue<int>();
		}

		int index = 0;

		while (LoadingTipsIndexHistory.Count >= LoadingTipsList.Count)
		{
			LoadingTipsIndexHistory.Dequeue();
		}

		// Retries until the drawn index is not in the history. The trim rule keeps history shorter
		// than the list, so a free index always exists.
		while (true)
		{
			index = Random.Range(0, LoadingTipsList.Count);

			bool isHit = false;

			foreach (int num in LoadingTipsIndexHistory)
			{
				if (index == num)
				{
					isHit = true;
					break;
				}
			}

			if (!isHit)
			{
				break;
			}
		}

		LoadingTipsIndexHistory.Enqueue(index);

		// Keeps at most 3 recent indices, and never as many as the list holds. With 2 tips the
		// history stays at 1, so tips alternate. With 1 tip it stays empty, so that tip repeats.
		if (LoadingTipsIndexHistory.Count > 3 || LoadingTipsIndexHistory.Count >= LoadingTipsList.Count)
		{
			LoadingTipsIndexHistory.Dequeue();
		}

		return LoadingTipsList[index];
	}

	#endregion PUBLIC

	#region CLASS

	/// <summary>
	/// Loading tips.
	/// </summary>
	public class LoadingTips
	{
		public LoadingTips()
		{
		}

		public LoadingTips(Dictionary<string, object> dic)
		{
			// Both keys must be present, or the dictionary indexer throws.
			this.Name = dic["name"].ToString();
			this.Description = dic["description"].ToString();
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description { get; set; }
	}

	#endregion CLASS

}
