/*
 * Describes and locates issues tied to a single primitive. The description joins a caller-supplied
 * prefix, the primitive's descriptor, an optional in-component flag and an optional coordinate
 * text. Once the primitive no longer lives on the board, it falls back to a shared
 * deprecated-issue text instead. The point comes from GetViolationCoordPoint: either the
 * primitive's centre or the x1/y1 corner of its bounding rectangle, then shifted by the board
 * origin. The index argument is ignored, so every entry of a record maps to the same text and
 * point.
 */
using Basic;
using DXP;
using RT_PCB;

namespace Melnotro.HealthChecker.Converters
{
    public class HealthCheckBasePrimitiveRecordConverter : BasicRecordToIssuesConverter<IPCB_HealthCheckPrimitiveRecord>
    {
        private readonly string violationPrefix;
        /// <summary>
        /// When true, the " | InComponent = ..." part is left out of the description.
        /// </summary>
        private readonly bool skipInComponent;
        /// <summary>
        /// True takes the centre from the utilities; false takes the bounding rectangle's x1/y1
        /// corner.
        /// </summary>
        private readonly bool useCenter;
        private readonly bool skipCustomCoords;

        public HealthCheckBasePrimitiveRecordConverter(IPCB_HealthCheckRecord argRecord, IPCB_Board argBoard, string argViolationPrefix, bool argSkipInComponent = false, bool argSkipCustomCoords = false, bool argUseCenter = true)
            : base(argRecord, argBoard)
        {
            this.violationPrefix = argViolationPrefix;
            this.skipInComponent = argSkipInComponent;
            this.skipCustomCoords = argSkipCustomCoords;
            this.useCenter = argUseCenter;
        }

        public override string GetViolationDescription(int argIndex)
        {
            // Checked first, so a deleted primitive yields the deprecated text before any of its
            // state is read.
            if (!RecordToIssuesConverterUtils.IsPrimitiveInBoardAlive(this.Record.GetPrimitive()))
            {
                return RecordToIssuesConverterUtils.DepricatedIssue;
            }

            TCoordPoint coord;
            // The point is computed even when skipCustomCoords keeps it out of the text. Example:
            // with both skip flags false and prefix "Hole", the result reads "Hole: <descriptor> |
            // <InComponent> = True <coords>".
            GetViolationCoordPoint(argIndex, out coord);
            IPCB_Primitive primitive = this.Record.GetPrimitive();
            return violationPrefix + ": " + RecordToIssuesConverterUtils.GetDescriptorString(primitive) +
                        (skipInComponent? string.Empty: string.Format(" | {0} = {1}", Strings.InComponent, primitive.GetState_InComponent())) +
                        (skipCustomCoords ? string.Empty : " " + RecordToIssuesConverterUtils.GetCoordRepresentation(coord, Board));
        }

        public override bool GetViolationCoordPoint(int argIndex, out TCoordPoint argCoord)
        {
            argCoord = new TCoordPoint();
            IPCB_Primitive primitive = this.Record.GetPrimitive();
            if (useCenter)
            {
                argCoord = RecordToIssuesConverterUtils.GetCenterCoordFromPrimitive(primitive);
            }
            else
            {
                TCoordRect rect = primitive.BoundingRectangle();
                argCoord.x = rect.x1;
                argCoord.y = rect.y1;
            }
            
            // Both branches pass through the origin-offset helper, so centre and corner points are
            // reported the same way.
            argCoord = RecordToIssuesConverterUtils.GetCoordWithOriginOffset(argCoord, this.Board);

            // Always true; no case here reports a missing point.
            return true;
        }
    }
}
