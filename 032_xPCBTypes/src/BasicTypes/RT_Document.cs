using System;
using System.Linq;

namespace BasicTypes
{
    /// <summary>
    /// Command Type enumeration.
    /// </summary>
    public enum TCommandType : byte
    {
        ///<summary>Command executed when Aborting simulation.</summary>
        eAbortSimulation,                    //  abort a simulation run while in execution
        ///<summary>Command executed when adding plot.</summary>
        eAddPlot,                            //  add a plot to the chart below the current one
        ///<summary>Command executed when adding wave to plot.</summary>
        eAddWaveToPlot,                      //  add a wave to the end of the currently selected plot
        ///<summary>Command executed when adding Y-axis.</summary>
        eAddYAxis,                           //  add a second Y axis for the currently selected plot
        ///<summary>Command executed when opening chart settings dialog.</summary>
        eChartSettings,                      //  open the board object settings dialog for the entire chart
        ///<summary>Command executed when clearing.</summary>
        eClear,
        ///<summary>Command executed when creating Fast Fourier chart.</summary>
        eCreateFFTChart,                     //  create a Fast Fourier chart, based upon the pre-existing waves in a simulation chart

        ///<summary>Command executed when copying.</summary>
        eCopy,                               //  for now, the same as Cut to Clipboard but will be an overlay copy
        ///<summary>Command executed when copying to clipboard.</summary>
        eCopyToClip,                         //  replace the desktop clipboard with this image of this object
        ///<summary>Command executed when copying to clipboard as text.</summary>
        eCopyToClipAsText,                   //  copies the current measruments and their relevant data in a text format
        /// <summary>
        /// No explicit values are assigned, so each command's byte value is its position. Moving or
        /// inserting a member renumbers every command after it.
        /// </summary>
        eCrossProbeChoose,
        eCrossProbeNotify,
        ///<summary>Command executed when moving cursor A.</summary>
        eCursorA,                            //  move cursor A to the indidcated position along the X-Axis
        ///<summary>Command executed when moving cursor B.</summary>
        eCursorB,                            //  move cursor B to the indidcated position along the X-Axis
        ///<summary>Command executed when cutting.</summary>
        eCut,                                //  erase target, save in Do buffer, place copy on desk-top clipboard

        ///<summary>Command executed when deleting.</summary>
        eDelete,                             //  delete this object -- just does the housekeeping of notifying other relevant objects about the deletion
        ///<summary>Command executed when deleting chart.</summary>
        eDeleteChart,                        //  close and erase this chart from being refreshed
        ///<summary>Command executed when duplicating chart.</summary>
        eDuplicateChart,
        /// <summary>
        /// Position fixes its value, like every member of this enum.
        /// </summary>
        eEditWaveform,
        ///<summary>Command executed when exporting chart.</summary>
        eExportChart,
        ///<summary>Command executed when exporting plot.</summary>
        eExportPlot,                         //  export text data from target plot into .csv/.txt file
        ///<summary>Command executed when exporting waveforms.</summary>
        eExportWaveform,                     //  export text data from target wave into' .csv/.txt file
        ///<summary>Command executed when fitting waveforms.</summary>
        eFitWaveforms,                       //  scale all waveforms to fit on thier respective displayed plots
        ///<summary>Command executed when formatting wave.</summary>
        eFormatWave,                         //  re-Format target wave according to user-entered styles etc. 
        /// <summary>
        /// Position fixes its value, like every member of this enum.
        /// </summary>
        eImportWaveforms,
        ///<summary>Command executed when inserting plot.</summary>
        eInsertPlot,                         //  add a plot to the chart above the current one
        ///<summary>Command executed when modifying wave colors.</summary>
        eModifyWaveColors,
        ///<summary>Command executed when moving wave cursors.</summary>
        eMoveWaveCursor,                     //  reposition (one or more) cursors per target wave data in a specific cursorless plot or cell
        ///<summary>Command executed when Creating new chart.</summary>
        eNewChart,                           //  create a new chart, defaulting to waveless state
        ///<summary>Command executed when pasting.</summary>
        ePaste,                              //  paste this waveform into this chart
        ///<summary>Command executed when opening plot settings dialog.</summary>
        ePlotSettings,                       //  open the board object settings dialog for the selected x, y or gridarea
        ///<summary>Command executed when printing document.</summary>
        ePrintDocument,                      //  tiled print this wave on the default printer
        ///<summary>Command executed when recalling waveforms.</summary>
        eRecallWaveform,                     //  read in target waveform from mutli-column CSV/TXT
        ///<summary>Command executed when removing waves.</summary>
        eRemoveWave,                         //  remove all references to this wave from the current chart as well as update the spice export atom
        ///<summary>Command executed when removing plots.</summary>
        eRemovePlot,                         //  remove plot
        ///<summary>Command executed when removing Y-axis.</summary>
        eRemoveYAxis,                        //  remove a Y-Axis from the currently selected plot
        ///<summary>Command executed when clearing filters.</summary>
        eClearFilter,                        //  remove the current analysis filter settings
        ///<summary>Command executed when scrolling cursor.</summary>
        eScroll,                             //  scroll the cursor by the indicated amount along the X-Axis
        ///<summary>Command executed when setting current analysis.</summary>
        eSetCurrentAnalysis,                 //  update all waves, plots and the chart if at least one wave in this chart has this analysis; otherwise start a new chart
        ///<summary>Command executed when setting up document options.</summary>
        eSetupDocumentOptions,
        ///<summary>Command executed when setting up printer.</summary>
        eSetupPrinter,
        ///<summary>Command executed when setup scaling.</summary>
        eSetupScaling,
        ///<summary>Command executed when displaying source data.</summary>
        eSourceData,                         //  revert back to original voltage and current wave values for the statistics gathering
        ///<summary>Command executed when storing wave form.</summary>
        eStoreWaveform,
        ///<summary>Command executed when opening Y-axis settings dialog.</summary>
        eYAxisSettings,                       //  open the board object settings dialog for the Y-axis
        ///<summary>Command executed when zooming.</summary>
        eZoom,                               //  execute a zoom in or out
        ///<summary>Command executed when opening X-axis settings dialog.</summary>
        eXAxisSettings                       //  open the board object settings dialog for the X-axis
    } // end of TCommandType enumeration

    /// <summary>
    /// Variable Type enumeration.
    /// </summary>
    public enum TVariableType : byte
    {
        ///<summary>General type variable.</summary>
        eVariableType_General = 0,
        ///<summary>Digital type variable.</summary>
        eVariableType_Digital = 1
    } // end of TVariableType enumeration

    /// <summary>
    /// Viewable Primitive Id enumeration.
    /// </summary>
    public enum TViewablePrimitiveId : byte
    {
        ///<summary>None</summary>
        eViewablePrimitive_None,                              //  not used
        ///<summary>Chart Title</summary>
        eViewablePrimitive_ChartTitle,                        //  the title displayed across the top of the corresponding chart
        ///<summary>Wave Legend</summary>
        eViewablePrimitive_WaveLegend,                        //  the entire grid of wave labels from all plots in the chart
        ///<summary>Plot Title</summary>
        eViewablePrimitive_PlotTitle,                         //  the title on the plot's nameplate block
        /// <summary>
        /// Listed in all five gesture lists in Consts: right-click, left-click, double-click,
        /// graphically editable and mouse event.
        /// </summary>
        eViewablePrimitive_WaveLabel,                         //  wave name block under the chart title within the plot nameplate block
        /// <summary>
        /// Left-click, double-click and mouse event only, not right-click.
        /// </summary>
        eViewablePrimitive_ScrollArrow,                       //  scrolling function indicator on the standard wave labeling scheme
        /// <summary>
        /// Right-click, left-click and graphically editable.
        /// </summary>
        eViewablePrimitive_SelectionButton,                   //  selection status on all three wave labeling schemes
        /// <summary>
        /// Appears in none of the gesture lists in Consts.
        /// </summary>
        eViewablePrimitive_MeasurementCursorData,             //  delta cursor measurement data
        /// <summary>
        /// Standard block: values 8 to 15. Each cellular member at 16 to 23 is its standard
        /// counterpart plus 8, so inserting into one block breaks that pairing. This member is in
        /// the right-click list only.
        /// </summary>
        eViewablePrimitive_StandardChart,                     //  the target chart for this object is using standard waveform layout styles (one plot per time 'page')
        /// <summary>
        /// Right-click, left-click, double-click, graphically editable and zoom-at-cursor.
        /// </summary>
        eViewablePrimitive_StandardPlot,                      //  the wave plot plus all labels etc. -- for standard single plot scheme
        /// <summary>
        /// Appears in none of the gesture lists in Consts.
        /// </summary>
        eViewablePrimitive_StandardWave,                      //  the target instance for this object will be the waveform itself
        eViewablePrimitive_StandardMeasurementCursor,         //  this object will be the particular cursor
        /// <summary>
        /// Graphically editable and mouse event, but in no click list.
        /// </summary>
        eViewablePrimitive_StandardGridArea,                  //  the grid area (inside of axes)
        eViewablePrimitive_StandardGridlines,                 //  hairlines only (within the standard cell grid-area rectangle)
        /// <summary>
        /// Right-click and double-click, but not left-click.
        /// </summary>
        eViewablePrimitive_StandardXAxis,                     //  the X-Axis object
        /// <summary>
        /// Right-click, left-click and double-click.
        /// </summary>
        eViewablePrimitive_StandardYAxis,                     //  the Y-Axis object
        /// <summary>
        /// Value 16, the cellular counterpart of StandardChart (8). Right-click only.
        /// </summary>
        eViewablePrimitive_CellularChart,                     //  the target chart for this object is using cellular waveform layout and special grid labeling scheme
        /// <summary>
        /// Right-click, left-click, double-click, graphically editable, mouse event and
        /// zoom-at-cursor.
        /// </summary>
        eViewablePrimitive_CellularPlot,                      //  the wave plot plus all labels etc. -- for cell plot scheme
        eViewablePrimitive_CellularWave,                      //  the target instance for this object will be the waveform itself
        eViewablePrimitive_CellularMeasurementCursor,         //  this object will be the particular cursor
        eViewablePrimitive_CellularGridArea,                  //  the grid area (inside of axes)
        eViewablePrimitive_CellularGridlines,                 //  hairlines only (within the cell grid-area rectangle)
        eViewablePrimitive_CellularXAxis,                     //  the X-Axis object
        eViewablePrimitive_CellularYAxis,                     //  the Y-Axis object
        /// <summary>
        /// Value 24, the first member after the paired standard and cellular blocks.
        /// </summary>
        eViewablePrimitive_TableChart,                     //  the target chart for this object is using table layout
        /// <summary>
        /// Listed in every gesture list except zoom-at-cursor.
        /// </summary>
        eViewablePrimitive_TableWave,                         //  the target instance for this object will be the waveform table row (affected by mouse clicks) on the table chart
        eViewablePrimitive_PoleZeroStandardWave,              //  wave for pole zero plot uses polylines instead of spline
        eViewablePrimitive_PoleZeroCellularWave,              //  wave for pole zero plot uses polylines instead of spline for cell plot
        eViewablePrimitive_HistogramStandardWave,             //  wave for histogram display rather than drawing a line graph
        eViewablePrimitive_HistogramCellularWave,             // wave for a histogram cell plot
        eViewablePrimitive_MeasTableChart,                    //  Another table, used when base AD measurement are represented as a table
        eViewablePrimitive_SensTableChart,                    //  Another table, used when sensitivity measurement are represented as a table
        /// <summary>
        /// Value 32, the last member. Appending here keeps every existing value unchanged.
        /// </summary>
        eViewablePrimitive_DigitalWave
    } // end of TViewablePrimitiveId enumeration
}
