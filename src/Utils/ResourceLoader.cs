using System.Reflection;

namespace LanteLor.Droid.Utils
{
	/// <summary>
	/// Finds drawables by the names the configuration gives.
	/// </summary>
	public static class ResourceLoader
	{
		/// <summary>
		/// Returns the Resource.Drawable id with that name, or 0 when there is none.
		/// </summary>
		public static int GetResourceIdByName (string name)
		{
			if (string.IsNullOrEmpty (name))
			{
				return 0;
			}

			FieldInfo field = typeof(Resource.Drawable).GetField (name, BindingFlags.Public | BindingFlags.Static);
			return field != null ? (int)field.GetValue (null) : 0;
		}
	}
}
