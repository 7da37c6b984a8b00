/*
 * Returns an object's runtime type name, cut at its first dot.
 */
namespace Melnotro.HealthChecker
{
	public class ClassNameGetter
	{
		public static string Get(object obj)
		{
			return obj.GetType().Name.Split('.')[0];
		}
	}
}
