using System.Collections.Generic;

namespace Rebirth1.Network
{
	/// <summary>
	/// Shared commit flow: each row in Data becomes a delete or an update SQL, and all of it runs
	/// as one database call.
	/// </summary>
	public abstract class CommitterBase : ICommitter
	{
		protected CommitterBase()
		{
		}

		/// <summary>
		/// ソートしたデータ
		/// </summary>
		/// <value>The sort data.</value>
		protected List<object> Data { get; set; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Rebirth1.Network.CommitterBase"/> is completed.
		/// </summary>
		/// <value><c>true</c> if completed; otherwise, <c>false</c>.</value>
		public bool Completed { get; private set; }

		/// <summary>
		/// データだけセットする
		/// </summary>
		/// <param name="data">Data.</param>
		public void stage(List<object> data)
		{
			// Sets the rows without running anything. Nested committers use this with getSql to
			// merge their statements into a parent's list.
			Data = data;
		}

		/// <summary>
		/// Commit the specified data.
		/// </summary>
		/// <param name="data">Data.</param>
		public void commit(List<object> data)
		{
			Data = data;

			commit();
		}

		/// <summary>
		/// Commit this instance.
		/// </summary>
		public virtual void commit()
		{
			List<string> sqlList = new List<string>();

			// Each element must be a string-keyed dictionary, or the foreach cast throws. A null
			// Data throws too.
			foreach (Dictionary<string, object> data in Data)
			{
				List<string> sql = null;
				// Only rows with a deleted flag that is true are deleted. A missing flag means
				// replace.
				if (data.ContainsKey("deleted") && ((bool)data["deleted"]))
				{
					sql = createDeleteSql(data);
				}
				else
				{
					sql = createUpdateSql(data);
				}

				// Null or empty results are skipped here. getSql does not check this, and AddRange
				// throws on null.
				if ((sql != null) && (sql.Count > 0))
				{
					sqlList.AddRange(sql);
				}
			}

			// complete runs as the database callback. It sets the Completed flag that
			// CommitBarrier polls.
			Database.Instance.execute(sqlList, complete);
		}

		/// <summary>
		/// SQLのクエリだけ取得
		/// </summary>
		/// <returns>The sql.</returns>
		public virtual List<string> getSql()
		{
			List<string> sqlList = new List<string>();
			foreach (Dictionary<string, object> data in Data)
			{
				if (data.ContainsKey("deleted") && ((bool)data["deleted"]))
				{
					sqlList.AddRange(createDeleteSql(data));
				}
				else
				{
					sqlList.AddRange(createUpdateSql(data));
				}
			}
			return sqlList;
		}

		/// <summary>
		/// Complete this instance.
		/// </summary>
		public void complete()
		{
			// Drops the rows before raising Completed, so a later commit() without new data
			// throws.
			Data = null;

			Completed = true;
		}

		#region ICommitter

		/// <summary>
		/// Createes the update sql.
		/// </summary>
		/// <returns>The update sql.</returns>
		/// <param name="data">Data.</param>
		public abstract List<string> createUpdateSql(Dictionary<string, object> data);

		/// <summary>
		/// Createes the delete sql.
		/// </summary>
		/// <returns>The delete sql.</returns>
		/// <param name="data">Data.</param>
		public abstract List<string> createDeleteSql(Dictionary<string, object> data);

		#endregion ICommitter
	}
}
