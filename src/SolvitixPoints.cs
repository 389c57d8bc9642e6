/*
 * Holds an editable list of SolvitixPoint children, filled from any sequence of IPoint3d values
 * and convertible back to a list of another IPoint3d type.
 */
using System;
using System.Collections.Generic;
using Csla;
using Dravidor.Business;

namespace Dravidor.Business.Csla
{
  [Serializable]
  public class SolvitixPoints : BusinessListBase<SolvitixPoints, SolvitixPoint>
	{
		#region Methods

		#region Public
		/// <summary>
		/// Makes a fresh T for each point and copies the three values, so changes to the result do
		/// not reach this list; an empty list gives an empty result.
		/// </summary>
		public List<T> ToList<T>() where T : Dravidor.Business.Geometry.IPoint3d, new()
		{
			List<T> list = new List<T>();
			foreach (SolvitixPoint point in this)
			{
				T copy = new T();
				copy.X = point.X;
				copy.Y = point.Y;
				copy.Z = point.Z;
				list.Add(copy);
			}
			return list;
		}

		#endregion
		#endregion

    #region Factory Methods

    public static SolvitixPoints NewPoints()
    {
      return DataPortal.CreateChild<SolvitixPoints>();
    }

		public static SolvitixPoints GetPoints(IEnumerable<Dravidor.Business.Geometry.IPoint3d> data)
    {
			return DataPortal.FetchChild<SolvitixPoints>(new object[] { data });
    }

    #endregion

    #region Constructor
    public SolvitixPoints() { }
    #endregion

    #region Data Access

    #region Child

		private void Child_Fetch(IEnumerable<Dravidor.Business.Geometry.IPoint3d> data)
    {
      // A null sequence leaves the list empty; ListChanged events are off while items are added
      // and turned back on afterwards.
      if (data != null)
      {
        this.RaiseListChangedEvents = false;
        foreach (Dravidor.Business.Geometry.IPoint3d point in data)
        {
          SolvitixPoint item = DataPortal.FetchChild<SolvitixPoint>(new object[] { point });
          Add(item);
        }
        this.RaiseListChangedEvents = true;
      }
    }
    #endregion

    #endregion

    #region Overrides

		/// <summary>
		/// Data binding's add-new goes through here, appending a freshly created point.
		/// </summary>
		protected override SolvitixPoint AddNewCore()
		{
			Dravidor.Business.Csla.SolvitixPoint item = SolvitixPoint.NewSolvitixPoint();
			this.Add(item);
			return item;
		}
		#endregion
	}
}
