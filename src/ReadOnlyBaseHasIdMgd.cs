/*
 * Adds a managed Guid Id whose setter is protected and writes through LoadProperty, and returns
 * that Id from GetIdValue.
 */
using System;

namespace Dravidor.Business.Csla
{
	[Serializable]
	public abstract class ReadOnlyBaseHasIdMgd<T> : CoreReadOnlyBaseMgd<T>, IHasId
		where T : ReadOnlyBaseHasIdMgd<T>
	{
		#region Business Properties
		public static readonly global::Csla.PropertyInfo<System.Guid> IdProperty = RegisterProperty<System.Guid>(p => p.Id, StringsBiz.Id);
		public virtual System.Guid Id
		{
			get { return GetProperty(IdProperty); }
			protected set { LoadProperty(IdProperty, value); }
		}
		#endregion

		protected override object GetIdValue() { return Id; }
	}
}
