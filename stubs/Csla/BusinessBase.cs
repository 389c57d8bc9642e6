// Stand-in for CSLA .NET, which the package registry here does not serve: only the members that
// Dravidor.Business.Csla calls, written from those callers.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Csla.Core;

namespace Csla
{
	/// <summary>
	/// Editable business object: managed properties, business rules, and Save() through the
	/// DataPortal_XYZ methods of the derived type.
	/// </summary>
	public abstract class BusinessBase<T> : ManagedObjectBase<T>, INotifyPropertyChanged
		where T : BusinessBase<T>
	{
		private bool m_bypassPropertyChecks;
		private bool m_isDeleted;

		protected BusinessBase()
		{
			BusinessRules = new Rules.BusinessRules(this);
			// The static PropertyInfo fields of T may not be set yet; its rules need them.
			RuntimeHelpers.RunClassConstructor(typeof(T).TypeHandle);
			AddBusinessRules();
		}

		public event PropertyChangedEventHandler PropertyChanged;
		protected Rules.BusinessRules BusinessRules { get; }
		public bool IsNew { get; private set; } = true;
		public bool IsValid { get { return BrokenRulesCollection.Count == 0; } }
		public List<Rules.BrokenRule> BrokenRulesCollection { get { return BusinessRules.GetBrokenRules(); } }

		/// <summary>
		/// Adds a rule for each DataAnnotations validation attribute on a registered property.
		/// </summary>
		protected virtual void AddBusinessRules()
		{
			foreach (IPropertyInfo property in RegisteredProperties)
			{
				foreach (ValidationAttribute attribute in typeof(T).GetProperty(property.Name).GetCustomAttributes<ValidationAttribute>())
					BusinessRules.AddRule(new Rules.DataAnnotation(property, attribute));
			}
		}

		#region Properties
		protected P GetProperty<P>(PropertyInfo<P> property, P field)
		{
			return field;
		}
		protected void SetProperty<P>(PropertyInfo<P> property, P newValue)
		{
			if (Equals(GetProperty(property), newValue)) return;
			LoadProperty(property, newValue);
			PropertyHasChanged(property);
		}
		protected void SetProperty<P>(PropertyInfo<P> property, ref P field, P newValue)
		{
			if (Equals(field, newValue)) return;
			field = newValue;
			PropertyHasChanged(property);
		}
		/// <summary>
		/// Makes the value with the factory on the first read.
		/// </summary>
		protected P LazyGetProperty<P>(PropertyInfo<P> property, Func<P> valueGenerator)
		{
			P value = GetProperty(property);
			if (value == null)
			{
				value = valueGenerator();
				LoadProperty(property, value);
			}
			return value;
		}
		/// <summary>
		/// Until disposed, SetProperty only stores the value.
		/// </summary>
		protected IDisposable BypassPropertyChecks
		{
			get
			{
				m_bypassPropertyChecks = true;
				return new Bypass(() => m_bypassPropertyChecks = false);
			}
		}
		private sealed class Bypass(Action dispose) : IDisposable
		{
			public void Dispose() { dispose(); }
		}
		private void PropertyHasChanged(IPropertyInfo property)
		{
			if (m_bypassPropertyChecks) return;
			BusinessRules.CheckRules(property);
			OnPropertyChanged(property);
		}
		protected void OnPropertyChanged(IPropertyInfo property)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(property.Name));
		}
		#endregion

		#region Save
		public void Delete()
		{
			m_isDeleted = true;
		}
		/// <summary>
		/// Deletes, inserts or updates the object through the data portal methods.
		/// </summary>
		/// <exception cref="Rules.ValidationException">The object is not valid and not deleted.</exception>
		public T Save()
		{
			if (m_isDeleted)
			{
				DataPortal_DeleteSelf();
				m_isDeleted = false;
				IsNew = true;
				return (T)this;
			}
			if (!IsValid)
				throw new Rules.ValidationException("Object is not valid and can not be saved: " + string.Join(" ", BrokenRulesCollection.Select(r => r.Description)));
			if (IsNew) DataPortal_Insert();
			else DataPortal_Update();
			MarkOld();
			return (T)this;
		}
		/// <summary>
		/// Called by the data portal after a fetch, and after a save.
		/// </summary>
		private void MarkOld()
		{
			IsNew = false;
		}
		protected virtual void DataPortal_Insert() { throw new NotSupportedException(); }
		protected virtual void DataPortal_Update() { throw new NotSupportedException(); }
		protected virtual void DataPortal_DeleteSelf() { throw new NotSupportedException(); }
		#endregion
	}
}
