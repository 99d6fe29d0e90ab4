/// <summary>
/// Weekdays with WEEK_NONE at 0, so WEEK_SUNDAY is 1, one above System.DayOfWeek.Sunday.
/// </summary>
public enum eDayOfWeek
{
	WEEK_NONE,
	WEEK_SUNDAY,
	WEEK_MONDAY,
	WEEK_TUESDAY,
	WEEK_WEDNESDAY,
	WEEK_THURSDAY,
	WEEK_FRIDAY,
	WEEK_SATURDAY,
}
