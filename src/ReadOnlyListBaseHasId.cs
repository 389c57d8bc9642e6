using System;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// Read-only list whose items are found by their Id.
	/// </summary>
	[Serializable]
	public abstract class ReadOnlyListBaseHasId<T, C> : global::Csla.ReadOnlyListBase<T, C>
		where T : ReadOnlyListBaseHasId<T, C>
		where C : IHasId
	{
		/// <summary>
		/// Returns null when no item has the Id.
		/// </summary>
		public C GetItem(Guid id)
		{
			foreach (C item in this)
			{
				if (item.Id == id) return item;
			}
			return default(C);
		}
	}
}
