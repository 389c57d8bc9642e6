using System;

namespace Dravidor.Business.Csla
{
	/// <summary>
	/// An object identified by a Guid.
	/// </summary>
	public interface IHasId
	{
		Guid Id { get; }
	}
}
