/// <summary>
/// Memory figures for the debug indicator: managed heap in use and total reserved.
/// </summary>
public static class meminfo
{
	public static new string ToString()
	{
		float used = System.GC.GetTotalMemory( false ) / ( 1024f * 1024f );
		float total = System.GC.GetGCMemoryInfo().TotalCommittedBytes / ( 1024f * 1024f );
		return string.Format( "{0,5:0.0}MB/{1,5:0.0}MB", used, total );
	}
}
