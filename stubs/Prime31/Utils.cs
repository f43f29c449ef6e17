// Stand-in for Prime31's Utils: logObject prints an object.
namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			System.Console.WriteLine(obj);
		}
	}
}
