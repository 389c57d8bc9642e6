// Stand-in for CSLA .NET, which the package registry here does not serve: only the members that
// Dravidor.Business.Csla calls, written from those callers.
using System;
using System.ComponentModel;

namespace Csla
{
	/// <summary>
	/// Read-only business object with managed properties.
	/// </summary>
	public abstract class ReadOnlyBase<T> : Core.ManagedObjectBase<T> where T : ReadOnlyBase<T>
	{
		/// <summary>
		/// The value that identifies the object; derived types override it.
		/// </summary>
		protected virtual object GetIdValue() { return null; }
	}

	/// <summary>
	/// Read-only list: adding an item while IsReadOnly is set throws.
	/// </summary>
	public abstract class ReadOnlyListBase<T, C> : BindingList<C> where T : ReadOnlyListBase<T, C>
	{
		public bool IsReadOnly { get; protected set; } = true;

		protected override void InsertItem(int index, C item)
		{
			if (IsReadOnly) throw new NotSupportedException("The list is read-only.");
			base.InsertItem(index, item);
		}
	}

	/// <summary>
	/// Editable list; AddNew() returns what AddNewCore() made and added.
	/// </summary>
	public abstract class BusinessListBase<T, C> : BindingList<C> where T : BusinessListBase<T, C>
	{
	}
}
