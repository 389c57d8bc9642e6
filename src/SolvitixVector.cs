/*
 * Holds one three-dimensional vector as a CSLA child object with X, Y and Z values and implements
 * IVector3d. NewSolvitixVector creates an empty one through the data portal, and GetSolvitixVector
 * fetches one filled from three numbers. SolvitixCoordinates uses it for its three axes, and it
 * mirrors SolvitixPoint except that it has no fetch from another interface value.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Serialization;

namespace Dravidor.Business.Csla
{
  [Serializable]
  public class SolvitixVector : BusinessBaseMgd<SolvitixVector>, Dravidor.Business.Geometry.IVector3d
  {
    #region Methods

    #region Public
    /// <summary>
    /// Goes through the public setters, so rules and change notification run for each component; a
    /// null vector throws NullReferenceException.
    /// </summary>
    public void CopyFrom(Dravidor.Business.Csla.SolvitixVector vector)
    {
      this.X = vector.X;
      this.Y = vector.Y;
      this.Z = vector.Z;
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
			// Same format as SolvitixPoint.Display: at most two decimals, trailing zeros dropped.
			get { return String.Format("{0:0.##}, {1:0.##}, {2:0.##}", this.X, this.Y, this.Z); }
    }
    #endregion
    #endregion

    #region Instance Properties

    #endregion

    #endregion

    #region Factory Methods

    public static SolvitixVector NewSolvitixVector()
    {
      return DataPortal.CreateChild<SolvitixVector>();
    }

    public static SolvitixVector GetSolvitixVector(double x, double y, double z)
    {
      // The data portal passes the three boxed doubles, in this order, to Child_Fetch below.
      return DataPortal.FetchChild<SolvitixVector>(new object[] { x, y, z });
    }
    #endregion

    #region Constructor
    public SolvitixVector() { }
    #endregion

    #region Data Access

    #region Child

    private void Child_Fetch(double x, double y, double z)
    {
      // BypassPropertyChecks keeps authorization and validation rules out of the way while the
      // fetched values are loaded, unlike CopyFrom.
      using (BypassPropertyChecks)
      {
        this.X = x; this.Y = y; this.Z = z;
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
      get { return Csla.StringsBiz.Vector; }
    }

    protected override string FriendlyNamePlural
    {
      get { return Csla.StringsBiz.Vectors; }
    }

    #endregion
  }
}
