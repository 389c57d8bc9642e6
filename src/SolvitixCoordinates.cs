/*
 * Holds a coordinate frame as one origin point and three axis vectors, each a child business
 * object kept in the CSLA field manager. The four children are created lazily: reading any of
 * them, or any Display text built from them, first makes an empty child through the data portal if
 * none is loaded. GetSolvitixCoordinates sends twelve numbers through the data portal to
 * Child_Fetch, which builds the four children from them in groups of three. CopyFrom copies values
 * into the existing children instead of replacing them.
 */
using System;
using Csla;
using Csla.Data;
using Csla.Serialization;

namespace Dravidor.Business.Csla
{
  [Serializable]
  public class SolvitixCoordinates : BusinessBaseMgd<SolvitixCoordinates>
  {
    #region Methods

    #region Public
    public void CopyFrom(SolvitixCoordinates coords)
    {
      // Each side is read through its property, so a child not yet loaded on either object is
      // created empty first; a null coords throws NullReferenceException here.
      this.Origin.CopyFrom(coords.Origin);
      this.XAxis.CopyFrom(coords.XAxis);
      this.YAxis.CopyFrom(coords.YAxis);
      this.ZAxis.CopyFrom(coords.ZAxis);
    }
    #endregion //Public
    #endregion //Methods

    #region Properties

    #region Static Properties

    #region Lazy Load properties (not read when loading object)

    /// <summary>
    /// The LazyLoad registration pairs with LazyGetProperty in the getter, which creates the child
    /// on first read.
    /// </summary>
    public static readonly PropertyInfo<SolvitixPoint> OriginProperty = RegisterProperty<SolvitixPoint>(p => p.Origin,
                                                                            Csla.StringsBiz.Origin,
                                                                            RelationshipTypes.LazyLoad);
    public SolvitixPoint Origin
    {
      // If no value is loaded yet, the factory creates an empty SolvitixPoint child, loads it and
      // returns it; later reads return that same instance.
      get { return this.LazyGetProperty(OriginProperty, 
                                                () => DataPortal.CreateChild<SolvitixPoint>()); }
      // LoadProperty stores the child without running rules or raising change events, and in this
      // class only Child_Fetch assigns it.
      private set { LoadProperty(OriginProperty, value); }
    }

    /// <summary>
    /// Registered for its friendly name; the value is computed from Origin on every read and is not
    /// stored in the field manager.
    /// </summary>
    public static readonly PropertyInfo<string> OriginDisplayProperty = RegisterProperty<string>(p => p.OriginDisplay,
                                                                                                 Csla.StringsBiz.Origin);
    public string OriginDisplay
    {
      // Reading this creates an empty Origin first if none is loaded yet.
      get { return this.Origin.Display; }
    }

    public static readonly PropertyInfo<SolvitixVector> XAxisProperty = RegisterProperty<SolvitixVector>(p => p.XAxis,
                                                                       Csla.StringsBiz.XAxis,
                                                                       RelationshipTypes.LazyLoad);
    public SolvitixVector XAxis
    {
      // Same lazy pattern as Origin, with a SolvitixVector child.
      get { return this.LazyGetProperty(XAxisProperty,
                                                () => DataPortal.CreateChild<SolvitixVector>()); }
      private set { LoadProperty(XAxisProperty, value); }
    }

    public static readonly PropertyInfo<string> XAxisDisplayProperty = RegisterProperty<string>(p => p.XAxisDisplay,
                                                                 Csla.StringsBiz.XAxis);
    public string XAxisDisplay
    {
      get { return this.XAxis.Display; }
    }

    public static readonly PropertyInfo<SolvitixVector> YAxisProperty = RegisterProperty<SolvitixVector>(p => p.YAxis,
                                                                       Csla.StringsBiz.YAxis,
                                                                       RelationshipTypes.LazyLoad);
    public SolvitixVector YAxis
    {
      get { return this.LazyGetProperty(YAxisProperty, 
                                                () => DataPortal.CreateChild<SolvitixVector>()); }
      private set { LoadProperty(YAxisProperty, value); }
    }

    public static readonly PropertyInfo<string> YAxisDisplayProperty = RegisterProperty<string>(p => p.YAxisDisplay,
                                                                 Csla.StringsBiz.YAxis);
    public string YAxisDisplay
    {
      get { return this.YAxis.Display; }
    }

    public static readonly PropertyInfo<SolvitixVector> ZAxisProperty = RegisterProperty<SolvitixVector>(p => p.ZAxis,
                                                                       Csla.StringsBiz.ZAxis,
                                                                       RelationshipTypes.LazyLoad);
    public SolvitixVector ZAxis
    {
      get { return this.LazyGetProperty(ZAxisProperty, 
                                                () => DataPortal.CreateChild<SolvitixVector>()); }
      private set { LoadProperty(ZAxisProperty, value); }
    }

    public static readonly PropertyInfo<string> ZAxisDisplayProperty = RegisterProperty<string>(p => p.ZAxisDisplay,
                                                                 Csla.StringsBiz.ZAxis);
    public string ZAxisDisplay
    {
      get { return this.ZAxis.Display; }
    }
    #endregion
    #endregion

    #region Instance Properties

    #endregion

    #endregion

    #region Factory Methods

    public static SolvitixCoordinates NewSolvitixCoordinates()
    {
      return DataPortal.CreateChild<SolvitixCoordinates>();
    }

    public static SolvitixCoordinates GetSolvitixCoordinates(
	    double originX, double originY, double originZ, 
      double xAxisX, double xAxisY, double xAxisZ,
      double yAxisX, double yAxisY, double yAxisZ,
      double zAxisX, double zAxisY, double zAxisZ)
    {
      // The twelve values are boxed into one argument array, and the data portal passes them to
      // Child_Fetch; since all are doubles, the array order alone decides which value lands in
      // which child.
      return DataPortal.FetchChild<SolvitixCoordinates>(new object[] { 
        originX, originY, originZ, xAxisX, xAxisY, xAxisZ, 
        yAxisX, yAxisY, yAxisZ, zAxisX, zAxisY, zAxisZ });
    }
    #endregion

    #region Constructor
    public SolvitixCoordinates() { }
    #endregion

    #region Data Access

    #region Child

    private void Child_Fetch(double originX, double originY, double originZ,
      double xAxisX, double xAxisY, double xAxisZ,
      double yAxisX, double yAxisY, double yAxisZ,
      double zAxisX, double zAxisY, double zAxisZ)
    {
      // BypassPropertyChecks suspends authorization and validation rules while the children are
      // assigned, so the fetch is not blocked by them.
      using (BypassPropertyChecks)
      {
        // set private properties
        this.Origin = SolvitixPoint.GetSolvitixPoint(originX, originY, originZ);
        // Each group of three arguments becomes its own child object, in factory parameter order:
        // origin, then the X, Y and Z axes.
        this.XAxis = SolvitixVector.GetSolvitixVector(xAxisX, xAxisY, xAxisZ);
        this.YAxis = SolvitixVector.GetSolvitixVector(yAxisX, yAxisY, yAxisZ);
        this.ZAxis = SolvitixVector.GetSolvitixVector(zAxisX, zAxisY, zAxisZ);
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
      // The singular and plural names are the same Coordinates string.
      get { return Csla.StringsBiz.Coordinates; }
    }

    protected override string FriendlyNamePlural
    {
      get { return Csla.StringsBiz.Coordinates; }
    }

    #endregion
  }
}
