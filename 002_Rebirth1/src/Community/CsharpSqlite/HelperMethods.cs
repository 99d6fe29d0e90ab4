/*
 * Reports whether the code runs under medium trust; it always answers false.
 */
namespace Community.CsharpSqlite
{
	internal static class HelperMethods
	{
		public static bool IsRunningMediumTrust()
		{
			return false;
		}
	}
}
