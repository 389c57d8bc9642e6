/*
 * An abstract base for read-only CSLA objects that requires singular and plural friendly names,
 * exposes them through IFriendlyName, and offers RP as a short form of RegisterProperty.
 */
using System;
using System.Linq.Expressions;

namespace Dravidor.Business.Csla
{
	[Serializable]
	public abstract class CoreReadOnlyBaseMgd<T> : global::Csla.ReadOnlyBase<T>, IFriendlyName
		where T : CoreReadOnlyBaseMgd<T>
	{
		protected abstract string FriendlyNameSingular { get; }
		protected abstract string FriendlyNamePlural { get; }
		string IFriendlyName.FriendlyNameSingular { get { return FriendlyNameSingular; } }
		string IFriendlyName.FriendlyNamePlural { get { return FriendlyNamePlural; } }
		/// <summary>
		/// Registers the property named by the lambda, with its display name.
		/// </summary>
		protected static global::Csla.PropertyInfo<P> RP<P>(Expression<Func<T, object>> property, string friendlyName = null)
		{
			return RegisterProperty<P>(property, friendlyName);
		}
	}
}
