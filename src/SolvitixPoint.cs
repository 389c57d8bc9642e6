/*
 * Holds one three-dimensional point as a CSLA child object with X, Y and Z values and implements
 * IPoint3d. Instances come from the data portal: NewSolvitixPoint creates an empty one, and the
 * two GetSolvitixPoint overloads fetch one filled either from three numbers or by copying another
 * IPoint3d. Display formats the three values as text.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Serialization;

namespace Dravidor.Business.Csla
{
  [Serializable]
  public class SolvitixPoint : BusinessBaseMgd<SolvitixPoint>, Dravidor.Business.Geometry.IPoint3d
  {
    #region Methods

    #region Public
    /// <summary>
    /// Uses the public setters, so rules and change notification run for each of the three
    /// assignments, unlike Child_Fetch; a null point throws NullReferenceException.
    /// </summary>
    public void CopyFrom(Dravidor.Business.Csla.SolvitixPoint point)
    {
      this.X = point.X;
      this.Y = point.Y;
      this.Z = point.Z;
    }
    #endregion
    #endregion

    #region Properties

    #region Static Properties

    #region Lazy Load properties (not read when loading object)

    #endregion

    #region Immediate Load Properties (read when loading object)


    public static readonly PropertyInfo<double> XProperty = RegisterProperty<double>(p => p.X, "X");
    public double X
    {
      get { return this.GetProperty(XProperty); }
      set { this.SetProperty(XProperty, value); }
    }

    public static readonly PropertyInfo<double> YProperty = RegisterProperty<double>(p => p.Y, "Y");
    public double Y
    {
      get { return this.GetProperty(YProperty); }
      set { this.SetProperty(YProperty, value); }
    }

    public static readonly PropertyInfo<double> ZProperty = RegisterProperty<double>(p => p.Z, "Z");
    public double Z
    {
      get { return this.GetProperty(ZProperty); }
      set { this.SetProperty(ZProperty, value); }
    }

    public static readonly PropertyInfo<string> DisplayProperty = RegisterProperty<string>(p => p.Display, Csla.StringsBiz.Display);
    public string Display
    {
			// Each value is shown with at most two decimals and no trailing zeros: X 1.5, Y 2, Z
			// 3.456 gives "1.5, 2, 3.46".
			get { return String.Format("{0:0.##}, {1:0.##}, {2:0.##}", this.X, this.Y, this.Z); }
    }
    #endregion
    #endregion

    #region Instance Properties

    #endregion

    #endregion

    #region Factory Methods

    public static SolvitixPoint NewSolvitixPoint()
    {
      return DataPortal.CreateChild<SolvitixPoint>();
    }

    public static SolvitixPoint GetSolvitixPoint(double x, double y, double z)
    {
      return DataPortal.FetchChild<SolvitixPoint>(new object[] { x, y, z });
    }
		public static SolvitixPoint GetSolvitixPoint(Dravidor.Business.Geometry.IPoint3d point)
		{
			// The single boxed IPoint3d argument makes the data portal pick the Child_Fetch
			// overload that takes an IPoint3d.
			return DataPortal.FetchChild<SolvitixPoint>(new object[] { point });
		}
    #endregion

    #region Constructor
    public SolvitixPoint() { }
    #endregion

    #region Data Access

    #region Child

    private void Child_Fetch(double x, double y, double z)
    {
      using (BypassPropertyChecks)
      {
        this.X = x; this.Y = y; this.Z = z;
      }
    }

		/// <summary>
		/// Copies the three coordinates out of the given point, so the new object keeps no
		/// reference to it.
		/// </summary>
		private void Child_Fetch(Dravidor.Business.Geometry.IPoint3d point)
		{
			using (BypassPropertyChecks)
			{
				this.X = point.X; this.Y = point.Y; this.Z = point.Z;
			}
		}

    private void Child_Insert()
    {
    }

    private void Child_Update()
    {
    }
    #endregion

    #endregion

    #region Naming Strings

    protected override string FriendlyNameSingular
    {
      get { return Csla.StringsBiz.Point; }
    }

    protected override string FriendlyNamePlural
    {
      get { return Csla.StringsBiz.Points; }
    }

    #endregion
  }
}
