// Stand-in for Prime31's Utils: logObject prints an object, or a list's items.
namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			System.Collections.IEnumerable items = obj as System.Collections.IEnumerable;
			if (items != null && !(obj is string))
			{
				foreach (object item in items)
					System.Console.WriteLine(item);
			}
			else
				System.Console.WriteLine(obj);
		}
	}
}
