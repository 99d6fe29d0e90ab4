using System.Linq.Expressions;
using UnityLibs;

namespace UnityLibs
{
	#region Column

	/// <summary>
	/// Column.
	/// </summary>
	public class Column
	{
		// Condition type.
		public enum ConditionType
		{
			/// <summary>
			/// None adds no comparison operator for this column.
			/// </summary>
			None,
			Eq,		// Equal
			Ne,		// Not equal
			Lt,		// Less than <
			Le,		// Less than or equal <=
			Gt,		// Great than >
			Ge,		// Great than or equal >=
			/// <summary>
			/// Compares with IS, for null and boolean tests.
			/// </summary>
			Is,		// is [null, not null, true, false, etc.]
		};

		// Conjuction type.
		public enum ConjuctionType
		{
			/// <summary>
			/// None is used for the first column of a WHERE clause. Later columns use And or Or to
			/// join onto the previous one.
			/// </summary>
			None,
			Or,
			And,
		};


		/// <summary>
		/// Condition and conjunction default to None, so a bare name and value gives a plain column
		/// with no comparison.
		/// </summary>
		public Column(string name,
					  object data,
					  ConditionType condition = ConditionType.None,
					  ConjuctionType conjuction = ConjuctionType.None)
		{
			this.Name = name;
			this.Data = data;
			this.Condition = condition;
			this.Conjuction = conjuction;
		}

		/// <summary>
		/// Gets or sets the data.
		/// </summary>
		/// <value>The data.</value>
		public object Data { get; set; }

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the condition.
		/// </summary>
		/// <value>The condition.</value>
		public ConditionType Condition { get; set; }

		/// <summary>
		/// Gets or sets the conjuction.
		/// </summary>
		/// <value>The conjuction.</value>
		public ConjuctionType Conjuction { get; set; }
	}

	#endregion // Column
}
