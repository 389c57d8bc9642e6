// Stand-in for CSLA .NET, which the package registry here does not serve: only the members that
// Dravidor.Business.Csla calls, written from those callers.
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace Csla
{
	/// <summary>
	/// Makes an object with its public constructor and calls its DataPortal_XYZ or Child_XYZ method
	/// (private ones too, on the type or a base) whose parameters fit the arguments.
	/// </summary>
	public static class DataPortal
	{
		public static T Create<T>(object criteria) { return Run<T>("DataPortal_Create", false, criteria); }
		public static T Fetch<T>(object criteria) { return MarkOld(Run<T>("DataPortal_Fetch", true, criteria)); }
		public static Task<T> FetchAsync<T>(object criteria) { return Task.Run(() => Fetch<T>(criteria)); }
		public static void Delete<T>(object criteria) { Run<T>("DataPortal_Delete", true, criteria); }
		public static Task DeleteAsync<T>(object criteria) { return Task.Run(() => Delete<T>(criteria)); }
		public static T CreateChild<T>(params object[] parameters) { return Run<T>("Child_Create", false, parameters); }
		public static T FetchChild<T>(params object[] parameters) { return MarkOld(Run<T>("Child_Fetch", true, parameters)); }

		private static T Run<T>(string methodName, bool required, params object[] arguments)
		{
			T result = Activator.CreateInstance<T>();
			if (!Call(result, methodName, arguments) && required)
				throw new MissingMethodException(typeof(T).FullName, methodName);
			return result;
		}
		/// <summary>
		/// A fetched editable object is not new; other objects have no MarkOld.
		/// </summary>
		private static T MarkOld<T>(T result)
		{
			Call(result, "MarkOld");
			return result;
		}
		private static bool Call(object target, string methodName, params object[] arguments)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == methodName && Fits(m.GetParameters(), arguments));
				if (method == null) continue;
				method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
				return true;
			}
			return false;
		}
		private static bool Fits(ParameterInfo[] parameters, object[] arguments)
		{
			return parameters.Length == arguments.Length
				&& parameters.All(p => arguments[p.Position] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(arguments[p.Position]));
		}
	}
}
