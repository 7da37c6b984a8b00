using System;
using Melnotro.Dxf.EntityWrappers;
using RT_ExpImpDxf;
using Teigha.DatabaseServices;

namespace Melnotro.Dxf.Tools
{
    public static class EntityWrapper
    {
        /// <summary>
        /// Use this method if you must implicitly define type of IAcadArc.
        /// Otherwise use <see cref="WrapTypedEntity(Entity)"/>.
        /// </summary>
        public static IAcadArc WrapArc(Arc original) => new ArcWrapper(original);

        /// <summary>
        /// Use this method if you must implicitly define type of IAcadLine.
        /// Otherwise use <see cref="WrapTypedEntity(Entity)"/>.
        /// </summary>
        public static IAcadLine WrapLine(Line original) => new LineWrapper(original);

        /// <summary>
        /// Use this method if you must implicitly define type of BaseEntityWrapper.
        /// Otherwise use <see cref="WrapTypedEntity(Entity)"/>.
        /// </summary>
        public static BaseEntityWrapper WrapEntity(Entity original) => new BaseEntityWrapper(original);

        /// <summary>
        /// This method provides only IAcadBlock interface implemented in BlockWrapper
        /// </summary>
        public static BlockWrapper WrapBlock(BlockTableRecord original) => new BlockWrapper(original);

        /// <summary>
        /// if <paramref name="entity"/> do not require implicit type <see cref="BaseEntityWrapper" />
        /// is wrapped
        /// </summary>
        public static BaseEntityWrapper WrapTypedEntity(Entity entity)
        {
            // Picks the wrapper by the wrapped class name, not by a CLR type test, so the cast on
            // each branch relies on that name matching the type.
            var type = WrapperAttributeReader.GetEntityName(entity);
            switch (type)
            {
                case "AcDbLine":
                    return new LineWrapper(entity as Line);
                case "AcDbArc":
                    return new ArcWrapper(entity as Arc);
                case "AcDbCircle":
                    return new CircleWrapper(entity as Circle);
                case "AcDbSpline":
                    return new SplineWrapper(entity as Spline);
                case "AcDbPolyline":
                    return new LWPolylineWrapper(entity as Polyline);
                case "AcDbText":
                    return new TextWrapper(entity as DBText);
                case "AcDbPoint":
                    return new PointWrapper(entity as DBPoint);
                case "AcDbMText":
                    return new MTextWrapper(entity as MText);
                case "AcDbEllipse":
                    return new EllipseWrapper(entity as Ellipse);
                case "AcDbHatch":
                    return new HatchWrapper(entity as Hatch);
                case "AcDbTrace":
                    return new TraceWrapper(entity as Trace);
                case "AcDbSolid":
                    return new SolidWrapper(entity as Solid);
                case "AcDbRegion":
                    return new RegionWrapper(entity as Region);
                case "AcDbLeader":
                    return new LeaderWrapper(entity as Leader);
                case "AcDbMline":
                    return new MLineWrapper(entity as Mline);
                case "AcDb2dPolyline":
                    return new Polyline2dWrapper(entity as Polyline2d);
                case "AcDbWipeout":
                    return new WipeoutWrapper(entity as Wipeout);
                case "AcDbBlockReference":
                    return new BlockReferenceWrapper(entity as BlockReference);
                default:
                    // Any name that starts with "ACDB" and ends with "DIMENSION" gets a
                    // DimensionWrapper, whatever its case. Rotated, aligned and similar kinds all
                    // take this path.
                    if (IsDimension(type))
                        return new DimensionWrapper(entity as Dimension);

                    // Types with no specific wrapper still expose a name and a layer through the
                    // base wrapper.
                    return WrapEntity(entity);
            }
        }

        private static bool IsDimension(string entityName) => entityName.StartsWith("ACDB", StringComparison.OrdinalIgnoreCase)
                && entityName.EndsWith("DIMENSION", StringComparison.OrdinalIgnoreCase);
    }
}
