// Stand-in for CSLA .NET, which the package registry here does not serve: only the members that
// Dravidor.Business.Csla calls, written from those callers.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Csla.Core
{
	/// <summary>
	/// A registered property: its name and the name shown to users.
	/// </summary>
	public interface IPropertyInfo
	{
		string Name { get; }
		string FriendlyName { get; }
	}

	/// <summary>
	/// Holds the values of the managed properties of one object, and the properties registered
	/// for the type T.
	/// </summary>
	public abstract class ManagedObjectBase<T>
	{
		internal static List<IPropertyInfo> RegisteredProperties { get; } = new List<IPropertyInfo>();
		private readonly Dictionary<IPropertyInfo, object> m_fieldValues = new Dictionary<IPropertyInfo, object>();

		/// <summary>
		/// Registers the property named by the lambda. Child objects are only made when first read
		/// (LazyGetProperty), so a relationship needs nothing more here.
		/// </summary>
		protected static PropertyInfo<P> RegisterProperty<P>(Expression<Func<T, object>> propertyLambda, string friendlyName = null, RelationshipTypes relationship = RelationshipTypes.None)
		{
			Expression body = propertyLambda.Body is UnaryExpression conversion ? conversion.Operand : propertyLambda.Body;
			PropertyInfo<P> result = new PropertyInfo<P>(((MemberExpression)body).Member.Name, friendlyName);
			RegisteredProperties.Add(result);
			return result;
		}
		protected P GetProperty<P>(PropertyInfo<P> property)
		{
			return m_fieldValues.TryGetValue(property, out object value) ? (P)value : default(P);
		}
		/// <summary>
		/// Stores the value without any rule check or change event.
		/// </summary>
		protected void LoadProperty<P>(PropertyInfo<P> property, P value)
		{
			m_fieldValues[property] = value;
		}
	}
}

namespace Csla
{
	public class PropertyInfo<T> : Core.IPropertyInfo
	{
		internal PropertyInfo(string name, string friendlyName)
		{
			Name = name;
			FriendlyName = friendlyName ?? name;
		}
		public string Name { get; }
		public string FriendlyName { get; }
	}

	public enum RelationshipTypes
	{
		None,
		LazyLoad
	}

	public abstract class CriteriaBase<T> where T : CriteriaBase<T>
	{
	}
}

// Named only in using directives: one type each, so that the namespaces exist.
namespace Csla.Data
{
	internal static class NamespaceMarker { }
}
namespace Csla.Serialization
{
	internal static class NamespaceMarker { }
}
