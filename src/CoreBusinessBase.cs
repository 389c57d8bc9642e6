using System;
using System.Linq.Expressions;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Base for editable business objects whose properties are registered with RP.
	/// </summary>
	[Serializable]
	public abstract class CoreBusinessBase<T> : BusinessBaseMgd<T>
		where T : CoreBusinessBase<T>
	{
		/// <summary>
		/// Registers the property named by the lambda, with its display name.
		/// </summary>
		protected static global::Csla.PropertyInfo<P> RP<P>(Expression<Func<T, object>> property, string friendlyName = null)
		{
			return RegisterProperty<P>(property, friendlyName);
		}
	}
}
