namespace Melnotro.Sch.Compilation.Log
{
	/// <summary>
	/// Start-up step run right after logging is set up (SchCompilator). Nothing in the tree says
	/// which fix it applies, so it applies none.
	/// </summary>
	public static class LogBugFixExecutor
	{
		public static void Run()
		{
		}
	}
}
