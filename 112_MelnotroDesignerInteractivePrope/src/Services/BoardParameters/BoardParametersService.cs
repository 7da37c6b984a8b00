/*
 * Keeps an in-memory list of board parameters for a PCB document and raises events when entries
 * are added, removed or edited. UpdateParameters rebuilds that list from scratch. It binds a
 * temporary text primitive to the board, feeds it each special string and reads back the resolved
 * text. It then filters the entries by library mode and by whether the board is 3D routed.
 * AddParameter and RemoveParameter call an IBoardParametersSource first and change the list only
 * when that call succeeds, and FillParameterDefinition derives group, display name and description
 * from a parameter's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.BoardParameters;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.DataObjects.Documents;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Enums;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Helpers;
using Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Properties;
using EventArgs = System.EventArgs;

namespace Melnotro.Designer.InteractiveProperties.Providers.PCB.DataModel.Services.BoardParameters
{
    using global::PCB;
    using PCBInterfaces;
    using RT_PCB;

    /// <summary>
    /// The single list field is the store that GetParameters reads and that the add, remove and
    /// update methods change; the special-string table and the 3D filter set are read-only lookups
    /// shared by those methods.
    /// </summary>
    public class BoardParametersService : IBoardParametersService
    {
        /// <summary>
        /// Fallback name used by AddParameter when the caller passes a null or empty name.
        /// </summary>
        public const string DefaultParameterName = "Parameter";

        /// <summary>
        /// Created once in the constructor and never replaced, so references handed out by
        /// GetParameters stay valid; UpdateParameters clears and refills its contents.
        /// </summary>
        private readonly List<BoardParameterDataObject> boardParameters;
        /// <summary>
        /// Raised after a parameter has been created in the source and appended to the list; the
        /// argument is the new entry.
        /// </summary>
        public event EventHandler<BoardParameterDataObject> ParameterAdded;
        /// <summary>
        /// Raised only after the source confirms removal and the entry has been taken out of the
        /// list.
        /// </summary>
        public event EventHandler<BoardParameterDataObject> ParameterRemoved;
        /// <summary>
        /// Raised for both name and value edits, so handlers can't tell from the argument alone
        /// which of the two changed.
        /// </summary>
        public event EventHandler<BoardParameterDataObject> ParameterEdited;

        public BoardParametersService()
        {
            this.boardParameters = new List<BoardParameterDataObject>();
        }

        /// <summary>
        /// Maps special-string keys, which start with a dot, to a display name, description, group
        /// and library flag. Keys compare without regard to case, so ".pcb_file_name" finds the
        /// ".Pcb_File_Name" entry. Names that aren't found here are treated as user project
        /// parameters. The keys ".VersionControl_ProjFolderRevNumber" and
        /// ".VersionControl_PrjFolderRevNumber" use the same resource strings, so they show the
        /// same display name. Only ".Comment", ".Designator" and ".Pattern" set the library flag to
        /// true.
        /// </summary>
        private readonly Dictionary<string, ParameterInfo> specialStringToDefinitionMap = new Dictionary<string, ParameterInfo>(StringComparer.OrdinalIgnoreCase){
            {".Application_BuildNumber", new ParameterInfo(Resources.BoardParameters_Application_BuildNumberName, Resources.BoardParameters_Application_BuildNumberDesc, ParameterGroup.System)},
            {".ComputerName", new ParameterInfo(Resources.BoardParameters_ComputerNameName, Resources.BoardParameters_ComputerNameDesc, ParameterGroup.System)},
            {".Item", new ParameterInfo(Resources.BoardParameters_ItemName, Resources.BoardParameters_ItemDesc, ParameterGroup.System)},
            {".Legend", new ParameterInfo(Resources.BoardParameters_LegendName, Resources.BoardParameters_LegendDesc, ParameterGroup.System)},
            {".ModifiedDate", new ParameterInfo(Resources.BoardParameters_ModifiedDateName, Resources.BoardParameters_ModifiedDateDesc, ParameterGroup.System)},
            {".ModifiedTime", new ParameterInfo(Resources.BoardParameters_ModifiedTimeName, Resources.BoardParameters_ModifiedTimeDesc, ParameterGroup.System)},
            {".Plot_File_Name", new ParameterInfo(Resources.BoardParameters_Plot_File_NameName, Resources.BoardParameters_Plot_File_NameDesc, ParameterGroup.System)},
            {".Pcb_File_Name_No_Path", new ParameterInfo(Resources.BoardParameters_Pcb_File_Name_No_PathName, Resources.BoardParameters_Pcb_File_Name_No_PathDesc, ParameterGroup.System)},
            {".PCBConfigurationName", new ParameterInfo(Resources.BoardParameters_PCBConfigurationNameName, Resources.BoardParameters_PCBConfigurationNameDesc, ParameterGroup.System)},
            {".Pcb_File_Name", new ParameterInfo(Resources.BoardParameters_Pcb_File_NameName, Resources.BoardParameters_Pcb_File_NameDesc, ParameterGroup.System)},
            {".Pcb3d_Substrate_File_Name", new ParameterInfo(Resources.BoardParameters_Pcb3d_Substrate_File_NameName, Resources.BoardParameters_Pcb3d_Substrate_File_NameDesc, ParameterGroup.System)},            
            {".Print_Date", new ParameterInfo(Resources.BoardParameters_Print_DateName, Resources.BoardParameters_Print_DateDesc, ParameterGroup.System)},
            {".Print_Scale", new ParameterInfo(Resources.BoardParameters_Print_ScaleName, Resources.BoardParameters_Print_ScaleDesc, ParameterGroup.System)},
            {".Print_Time", new ParameterInfo(Resources.BoardParameters_Print_TimeName, Resources.BoardParameters_Print_TimeDesc, ParameterGroup.System)},
            {".Printout_Name", new ParameterInfo(Resources.BoardParameters_Printout_NameName, Resources.BoardParameters_Printout_NameDesc, ParameterGroup.System)},
            {".Project", new ParameterInfo(Resources.BoardParameters_ProjectName, Resources.BoardParameters_ProjectDesc, ParameterGroup.System)},
            {".ProjectRev", new ParameterInfo(Resources.BoardParameters_ProjectRevName, Resources.BoardParameters_ProjectRevDesc, ParameterGroup.System)},
            {".VariantName", new ParameterInfo(Resources.BoardParameters_VariantNameName, Resources.BoardParameters_VariantNameDesc, ParameterGroup.System)},
            {".Layer_Name", new ParameterInfo(Resources.BoardParameters_Layer_NameName, Resources.BoardParameters_Layer_NameDesc, ParameterGroup.System)},
            {".Layer_ID", new ParameterInfo(Resources.BoardParameters_Layer_IdName, Resources.BoardParameters_Layer_IdDesc, ParameterGroup.System)},
            
            //Version Control
            {".ItemAndRevision", new ParameterInfo(Resources.BoardParameters_ItemAndRevisionName, Resources.BoardParameters_ItemAndRevisionDesc, ParameterGroup.VersionControl)},
            {".ItemRevision", new ParameterInfo(Resources.BoardParameters_ItemRevisionName, Resources.BoardParameters_ItemRevisionDesc, ParameterGroup.VersionControl)},           
            {".ItemRevisionBase", new ParameterInfo(Resources.BoardParameters_ItemRevisionBaseName, Resources.BoardParameters_ItemRevisionBaseDesc, ParameterGroup.VersionControl)},
            {".ItemRevisionLevel1", new ParameterInfo(Resources.BoardParameters_ItemRevisionLevel1Name, Resources.BoardParameters_ItemRevisionLevel1Desc, ParameterGroup.VersionControl)},
            {".ItemRevisionLevel1AndBase.Legend", new ParameterInfo(Resources.BoardParameters_ItemRevisionLevel1AndBase_LegendName, Resources.BoardParameters_ItemRevisionLevel1AndBase_LegendDesc, ParameterGroup.VersionControl)},
            {".ItemRevisionLevel2", new ParameterInfo(Resources.BoardParameters_ItemRevisionLevel2Name, Resources.BoardParameters_ItemRevisionLevel2Desc, ParameterGroup.VersionControl)},             
            {".ItemRevisionLevel2AndLevel1", new ParameterInfo(Resources.BoardParameters_ItemRevisionLevel2AndLevel1Name, Resources.BoardParameters_ItemRevisionLevel2AndLevel1Desc, ParameterGroup.VersionControl)},
            {".ItemRevisionLevel1AndBase", new ParameterInfo(Resources.BoardParameters_ItemRevisionLevel1AndBaseName, Resources.BoardParameters_ItemRevisionLevel1AndBaseDesc, ParameterGroup.VersionControl)},            
            {".VersionControl_ProjFolderRevNumber", new ParameterInfo(Resources.BoardParameters_VersionControl_ProjFolderRevNumberName, Resources.BoardParameters_VersionControl_ProjFolderRevNumberDesc, ParameterGroup.VersionControl)},
            {".VersionControl_RevNumber", new ParameterInfo(Resources.BoardParameters_VersionControl_RevNumberName, Resources.BoardParameters_VersionControl_RevNumberDesc, ParameterGroup.VersionControl)},            
            {".VersionControl_PrjFolderRevNumber", new ParameterInfo(Resources.BoardParameters_VersionControl_ProjFolderRevNumberName, Resources.BoardParameters_VersionControl_ProjFolderRevNumberDesc, ParameterGroup.VersionControl)},
            
            {".DRCViolation_Count", new ParameterInfo(Resources.BoardParameters_DRCViolation_CountName, Resources.BoardParameters_DRCViolation_CountDesc, ParameterGroup.Board)},
            {".Board_Area", new ParameterInfo(Resources.BoardParameters_Board_AreaName, Resources.BoardParameters_Board_AreaDesc, ParameterGroup.Board)},
            {".Total_Thickness", new ParameterInfo(Resources.BoardParameters_Total_ThicknessName, Resources.BoardParameters_Total_ThicknessDesc, ParameterGroup.Board)},
            {".Total_Thickness(Board Layer Stack)", new ParameterInfo(Resources.BoardParameters_Total_ThicknessLSMName, Resources.BoardParameters_Total_ThicknessLSMDesc, ParameterGroup.Board)},
            {".Temp_Rise", new ParameterInfo(Resources.BoardParameters_Temp_RiseName, Resources.BoardParameters_Temp_RiseDesc, ParameterGroup.Board)},
            {".Ambient_Temp", new ParameterInfo(Resources.BoardParameters_Ambient_TempName, Resources.BoardParameters_Ambient_TempDesc, ParameterGroup.Board)},            
            {".Layer_Count", new ParameterInfo(Resources.BoardParameters_Layer_CountName, Resources.BoardParameters_Layer_CountDesc, ParameterGroup.Board)},
            {".Board_Width", new ParameterInfo(Resources.BoardParameters_Board_WidthName, Resources.BoardParameters_Board_WidthDesc, ParameterGroup.Board)},
            {".Board_Height", new ParameterInfo(Resources.BoardParameters_Board_HeightName, Resources.BoardParameters_Board_HeightDesc, ParameterGroup.Board)},
            {".Board_Size", new ParameterInfo(Resources.BoardParameters_Board_SizeName, Resources.BoardParameters_Board_SizeDesc, ParameterGroup.Fab)},
            {".Total_Thickness(BBG Stackup)", new ParameterInfo(Resources.BoardParameters_Total_Thickness_BBG_Stackup_Name, Resources.BoardParameters_Total_Thickness_BBG_Stackup_Desc, ParameterGroup.Fab)},
            {".SolderMask_Top", new ParameterInfo(Resources.BoardParameters_SolderMask_TopName, Resources.BoardParameters_SolderMask_TopDesc, ParameterGroup.Fab)},
            {".SolderMask_Bottom", new ParameterInfo(Resources.BoardParameters_SolderMask_BottomName, Resources.BoardParameters_SolderMask_BottomDesc, ParameterGroup.Fab)},
            {".Overlay_Top", new ParameterInfo(Resources.BoardParameters_Overlay_TopName, Resources.BoardParameters_Overlay_TopDesc, ParameterGroup.Fab)},
            {".Overlay_Bottom", new ParameterInfo(Resources.BoardParameters_Overlay_BottomName, Resources.BoardParameters_Overlay_BottomDesc, ParameterGroup.Fab)},
            {".Copper_Width_Min", new ParameterInfo(Resources.BoardParameters_Copper_Width_MinName, Resources.BoardParameters_Copper_Width_MinDesc, ParameterGroup.Fab)},
            {".Clearance_Min", new ParameterInfo(Resources.BoardParameters_Clearance_MinName, Resources.BoardParameters_Clearance_MinDesc, ParameterGroup.Fab)},
            {".SurfaceFinish_Top", new ParameterInfo(Resources.BoardParameters_SurfaceFinish_TopName, Resources.BoardParameters_SurfaceFinish_TopDesc, ParameterGroup.Fab)},
            {".SurfaceFinish_Bottom", new ParameterInfo(Resources.BoardParameters_SurfaceFinish_BottomName, Resources.BoardParameters_SurfaceFinish_BottomDesc, ParameterGroup.Fab)},
            {".ViaHole_Size_Min", new ParameterInfo(Resources.BoardParameters_ViaHole_Size_MinName, Resources.BoardParameters_ViaHole_Size_MinDesc, ParameterGroup.Fab)},
            {".AnnularRing_Min", new ParameterInfo(Resources.BoardParameters_AnnularRing_MinName, Resources.BoardParameters_AnnularRing_MinDesc, ParameterGroup.Fab)},
            {".Aspect_Ratio", new ParameterInfo(Resources.BoardParameters_Aspect_RatioName, Resources.BoardParameters_Aspect_RatioDesc, ParameterGroup.Fab)},
            {".Overlay_Text_Min", new ParameterInfo(Resources.BoardParameters_Overlay_Text_MinName, Resources.BoardParameters_Overlay_Text_MinDesc, ParameterGroup.Fab)},
            {".Overlay_Line_Min", new ParameterInfo(Resources.BoardParameters_Overlay_Line_MinName, Resources.BoardParameters_Overlay_Line_MinDesc, ParameterGroup.Fab)},
            {".SolderMask_Expansion_Min", new ParameterInfo(Resources.BoardParameters_SolderMask_Expansion_MinName, Resources.BoardParameters_SolderMask_Expansion_MinDesc, ParameterGroup.Fab)},
            {".SolderMask_Sliver_Min", new ParameterInfo(Resources.BoardParameters_SolderMask_Sliver_MinName, Resources.BoardParameters_SolderMask_Sliver_MinDesc, ParameterGroup.Fab)},
            {".Outline_Edge_Clearance_Min", new ParameterInfo(Resources.BoardParameters_Outline_Edge_Clearance_MinName, Resources.BoardParameters_Outline_Edge_Clearance_MinDesc, ParameterGroup.Fab)},
            {".Cutout_Edge_Clearance_Min", new ParameterInfo(Resources.BoardParameters_Cutout_Edge_Clearance_MinName, Resources.BoardParameters_Cutout_Edge_Clearance_MinDesc, ParameterGroup.Fab)},
            {".Board_Type", new ParameterInfo(Resources.BoardParameters_Board_TypeName, Resources.BoardParameters_Board_TypeDesc, ParameterGroup.Fab)},
            {".IPC4761_ViaTypes", new ParameterInfo(Resources.BoardParameters_IPC4761_ViaTypesName, Resources.BoardParameters_IPC4761_ViaTypesDesc, ParameterGroup.Fab)},
            {".Impedance_Control", new ParameterInfo(Resources.BoardParameters_Impedance_ControlName, Resources.BoardParameters_Impedance_ControlDesc, ParameterGroup.Fab)},
            {".Copper_Weight", new ParameterInfo(Resources.BoardParameters_Copper_WeightName, Resources.BoardParameters_Copper_WeightDesc, ParameterGroup.Fab)},
            {".Hole_Size_Min", new ParameterInfo(Resources.BoardParameters_Hole_Size_MinName, Resources.BoardParameters_Hole_Size_MinDesc, ParameterGroup.Fab)},
            {".Hole_Size_Num", new ParameterInfo(Resources.BoardParameters_Hole_Size_NumName, Resources.BoardParameters_Hole_Size_NumDesc, ParameterGroup.Fab)},
            {".CopperOuter_Weight_Max", new ParameterInfo(Resources.BoardParameters_CopperOuter_Weight_MaxName, Resources.BoardParameters_CopperOuter_Weight_MaxDesc, ParameterGroup.Fab)},
            {".CopperInner_Weight_Max", new ParameterInfo(Resources.BoardParameters_CopperInner_Weight_MaxName, Resources.BoardParameters_CopperInner_Weight_MaxDesc, ParameterGroup.Fab)},

            {".Comment", new ParameterInfo(Resources.BoardParameters_CommentName, Resources.BoardParameters_CommentDesc,ParameterGroup.Components, true)},
            {".Component_Count", new ParameterInfo(Resources.BoardParameters_Component_CountName, Resources.BoardParameters_Component_CountDesc, ParameterGroup.Components)},
            {".Designator", new ParameterInfo(Resources.BoardParameters_DesignatorName, Resources.BoardParameters_DesignatorDesc, ParameterGroup.Components, true)},
            {".Pattern", new ParameterInfo(Resources.BoardParameters_PatternName, Resources.BoardParameters_PatternDesc, ParameterGroup.Components, true)},
            {".ComponentArea", new ParameterInfo(Resources.BoardParameters_ComponentAreaName, Resources.BoardParameters_ComponentAreaDesc, ParameterGroup.Components)},
            {".ComponentArea_Top", new ParameterInfo(Resources.BoardParameters_ComponentArea_TopName, Resources.BoardParameters_ComponentArea_TopDesc, ParameterGroup.Components)},
            {".ComponentArea_Bottom", new ParameterInfo(Resources.BoardParameters_ComponentArea_BottomName, Resources.BoardParameters_ComponentArea_BottomDesc, ParameterGroup.Components)},
            {".ComponentDensity", new ParameterInfo(Resources.BoardParameters_ComponentDensityName, Resources.BoardParameters_ComponentDensityDesc, ParameterGroup.Components)},
            {".ComponentDensity_Top", new ParameterInfo(Resources.BoardParameters_ComponentDensity_TopName, Resources.BoardParameters_ComponentDensity_TopDesc, ParameterGroup.Components)},
            {".ComponentDensity_Bottom", new ParameterInfo(Resources.BoardParameters_ComponentDensity_BottomName, Resources.BoardParameters_ComponentDensity_BottomDesc, ParameterGroup.Components)},
            {".ComponentTop_Count", new ParameterInfo(Resources.BoardParameters_ComponentTop_CountName, Resources.BoardParameters_ComponentTop_CountDesc, ParameterGroup.Components)},
            {".ComponentBottom_Count", new ParameterInfo(Resources.BoardParameters_ComponentBottom_CountName, Resources.BoardParameters_ComponentBottom_CountDesc, ParameterGroup.Components)},
            {".ComponentSMD_Count", new ParameterInfo(Resources.BoardParameters_ComponentSMD_CountName, Resources.BoardParameters_ComponentSMD_CountDesc, ParameterGroup.Components)},
            {".ComponentThru_Count", new ParameterInfo(Resources.BoardParameters_ComponentThru_CountName, Resources.BoardParameters_ComponentThru_CountDesc, ParameterGroup.Components)},
            {".ComponentMixed_Count", new ParameterInfo(Resources.BoardParameters_ComponentMixed_CountName, Resources.BoardParameters_ComponentMixed_CountDesc, ParameterGroup.Components)},
            
            {".Net_Count", new ParameterInfo(Resources.BoardParameters_Net_CountName, Resources.BoardParameters_Net_CountDesc, ParameterGroup.Primitives)},
            {".Net_Unrouted_Count", new ParameterInfo(Resources.BoardParameters_Net_Unrouted_CountName, Resources.BoardParameters_Net_Unrouted_CountDesc, ParameterGroup.Primitives)},
            {".Net_Names_On_Layer", new ParameterInfo(Resources.BoardParameters_Net_Names_On_LayerName, Resources.BoardParameters_Net_Names_On_LayerDesc, ParameterGroup.Primitives)},            
            {".DifferentialPair_Count", new ParameterInfo(Resources.BoardParameters_DifferentialPair_CountName, Resources.BoardParameters_DifferentialPair_CountDesc, ParameterGroup.Primitives)},
            {".Percent_Routed", new ParameterInfo(Resources.BoardParameters_Percent_RoutedName, Resources.BoardParameters_Percent_RoutedDesc, ParameterGroup.Primitives)},
            {".Track_Count", new ParameterInfo(Resources.BoardParameters_Track_CountName, Resources.BoardParameters_Track_CountDesc, ParameterGroup.Primitives)},
            {".Hole_Count", new ParameterInfo(Resources.BoardParameters_Hole_CountName, Resources.BoardParameters_Hole_CountDesc, ParameterGroup.Primitives)},
            {".SlotHole_Count", new ParameterInfo(Resources.BoardParameters_SlotHole_CountName, Resources.BoardParameters_SlotHole_CountDesc, ParameterGroup.Primitives)},
            {".SquareHole_Count", new ParameterInfo(Resources.BoardParameters_SquareHole_CountName, Resources.BoardParameters_SquareHole_CountDesc, ParameterGroup.Primitives)},
            {".PadThru_Count", new ParameterInfo(Resources.BoardParameters_PadThru_CountName, Resources.BoardParameters_PadThru_CountDesc, ParameterGroup.Primitives)},
            {".PadSMD_Count", new ParameterInfo(Resources.BoardParameters_PadSMD_CountName, Resources.BoardParameters_PadSMD_CountDesc, ParameterGroup.Primitives)},
            {".Via_Count", new ParameterInfo(Resources.BoardParameters_Via_CountName, Resources.BoardParameters_Via_CountDesc, ParameterGroup.Primitives)},
            {".Thru_Via_Count", new ParameterInfo(Resources.BoardParameters_Thru_Via_CountName, Resources.BoardParameters_Thru_Via_CountDesc, ParameterGroup.Primitives)},
            {".BlindVia_Count", new ParameterInfo(Resources.BoardParameters_BlindVia_CountName, Resources.BoardParameters_BlindVia_CountDesc, ParameterGroup.Primitives)},
            {".BuriedVia_Count", new ParameterInfo(Resources.BoardParameters_BuriedVia_CountName, Resources.BoardParameters_BuriedVia_CountDesc, ParameterGroup.Primitives)},
            {".StackedVia_Count", new ParameterInfo(Resources.BoardParameters_StackedVia_CountName, Resources.BoardParameters_StackedVia_CountDesc, ParameterGroup.Primitives)},
            {".MicroVia_Count", new ParameterInfo(Resources.BoardParameters_MicroVia_CountName, Resources.BoardParameters_MicroVia_CountDesc, ParameterGroup.Primitives)},
            {".BackDrill_Count", new ParameterInfo(Resources.BoardParameters_BackDrill_CountName, Resources.BoardParameters_BackDrill_CountDesc, ParameterGroup.Primitives)},
            {".Arc_Count", new ParameterInfo(Resources.BoardParameters_Arc_CountName, Resources.BoardParameters_Arc_CountDesc, ParameterGroup.Primitives)},
            {".Fill_Count", new ParameterInfo(Resources.BoardParameters_Fill_CountName, Resources.BoardParameters_Fill_CountDesc, ParameterGroup.Primitives)},
            {".Pad_Count", new ParameterInfo(Resources.BoardParameters_Pad_CountName, Resources.BoardParameters_Pad_CountDesc, ParameterGroup.Primitives)},
            {".Poly_Count", new ParameterInfo(Resources.BoardParameters_Poly_CountName, Resources.BoardParameters_Poly_CountDesc, ParameterGroup.Primitives)},
            {".String_Count", new ParameterInfo(Resources.BoardParameters_String_CountName, Resources.BoardParameters_String_CountDesc, ParameterGroup.Primitives)}};

        /// <summary>
        /// Holds display names (resource strings), not special-string keys, because
        /// UpdateParameters tests it against DisplayName; any entry whose display name is listed
        /// here is hidden on a 3D-routed board. The set uses the default case-sensitive comparer,
        /// so each string must match the ParameterInfo name exactly.
        /// </summary>
        private readonly HashSet<string> parametersDisabledfor3DRoutedBoardMap = new HashSet<string>() { Resources.BoardParameters_BlindVia_CountName,
                                                                                                        Resources.BoardParameters_Board_HeightName,
                                                                                                        Resources.BoardParameters_BuriedVia_CountName,
                                                                                                        Resources.BoardParameters_CopperInner_Weight_MaxName,
                                                                                                        Resources.BoardParameters_CopperOuter_Weight_MaxName,
                                                                                                        Resources.BoardParameters_Fill_CountName,
                                                                                                        Resources.BoardParameters_Hole_CountName,
                                                                                                        Resources.BoardParameters_Hole_Size_MinName,
                                                                                                        Resources.BoardParameters_Layer_CountName,
                                                                                                        Resources.BoardParameters_LegendName,
                                                                                                        Resources.BoardParameters_MicroVia_CountName,
                                                                                                        Resources.BoardParameters_Net_Names_On_LayerName,
                                                                                                        Resources.BoardParameters_Hole_Size_NumName,
                                                                                                        Resources.BoardParameters_Poly_CountName,
                                                                                                        Resources.BoardParameters_SlotHole_CountName,
                                                                                                        Resources.BoardParameters_SolderMask_BottomName,
                                                                                                        Resources.BoardParameters_SolderMask_TopName,
                                                                                                        Resources.BoardParameters_SquareHole_CountName,
                                                                                                        Resources.BoardParameters_StackedVia_CountName,
                                                                                                        Resources.BoardParameters_Thru_Via_CountName,
                                                                                                        Resources.BoardParameters_Total_ThicknessName,
                                                                                                        Resources.BoardParameters_Total_Thickness_BBG_Stackup_Name,
                                                                                                        Resources.BoardParameters_Via_CountName};


        public IEnumerable<BoardParameterDataObject> GetParameters()
        {
            // Returns the live list itself rather than a copy. Callers see later changes, and
            // enumerating it while UpdateParameters or AddParameter changes it makes the List
            // enumerator throw.
            return this.boardParameters;
        }

        /// <summary>
        /// Creates the parameter in the source first and mirrors it locally only when the source
        /// hands back an IParameter. Example: an empty name and a null value become "Parameter" and
        /// an empty string before the source call.
        /// </summary>
        public void AddParameter(IBoardParametersSource source, string name, string value)
        {
            // Without a source nothing is created, no entry is added and no event is raised.
            if(source == null)
            {
                return;
            }

            if(string.IsNullOrEmpty(name))
            {
                name = DefaultParameterName;
            }

            // A null value is replaced by an empty string, so neither the source nor the data
            // object receives null.
            if(value == null)
            {
                value = string.Empty;
            }

            // A null result means the source didn't create the parameter; the method then ends
            // without touching the list or raising ParameterAdded.
            RT_Workspace.IParameter parameter = source.AddParameter(name, value);
            if (parameter != null)
            {
                var newParameter = new BoardParameterDataObject(name, value, parameter);
                // Group and display name are derived before the entry is published, so
                // ParameterAdded handlers see a complete object. A plain name such as "Parameter"
                // falls into the Project group with display name "Parameter".
                FillParameterDefinition(newParameter);
                // The entry is added before the event, so handlers that call GetParameters already
                // find it.
                this.boardParameters.Add(newParameter);
                this.OnParameterAdded(newParameter);
            }
        }

        /// <summary>
        /// Removes only entries whose CanEdit is true; the source decides whether removal succeeds,
        /// and the local list and the event follow its answer.
        /// </summary>
        public void RemoveParameter(IBoardParametersSource source, BoardParameterDataObject removedParameter)
        {
            // CanEdit is read before source is checked, so removedParameter must not be null.
            if(!removedParameter.CanEdit || source == null)
            {
                return;
            }

            // When the source returns false, the entry stays in the list and ParameterRemoved is
            // not raised.
            if (source.RemoveParameter(removedParameter.Parameter))
            {
                // List.Remove deletes the first matching entry; if the entry isn't present the
                // call changes nothing, yet the event below still fires.
                this.boardParameters.Remove(removedParameter);
                this.OnParameterRemoved(removedParameter);
            }
        }

        /// <summary>
        /// A rename can move an entry into or out of the special-string table, so the definition is
        /// recomputed before handlers are told. Example: renaming to ".Board_Area" switches the
        /// group to Board and the display name to that entry's resource string. This method makes
        /// no source call of its own.
        /// </summary>
        public void EditParameterName(BoardParameterDataObject boardParameter, string name)
        {
            boardParameter.Name = name;
            this.FillParameterDefinition(boardParameter);
            this.OnParameterEdited(boardParameter);
        }

        /// <summary>
        /// Group and display name depend only on the name, so a value change needs no definition
        /// refresh; as with renaming, no source method is called here.
        /// </summary>
        public void EditParameterValue(BoardParameterDataObject boardParameter, string value)
        {
            boardParameter.Value = value;
            this.OnParameterEdited(boardParameter);
        }

        /// <summary>
        /// Rebuilds the list from the board's special strings. It raises none of the add, remove or
        /// edit events, so listeners have to re-read GetParameters afterwards.
        /// </summary>
        public void UpdateParameters(IBoardParametersSource source)
        {
            // Clearing comes first, so each early return below leaves an empty list rather than
            // stale entries.
            boardParameters?.Clear();

            // A null source, or a board that isn't an IPCB_Board4, gives null here and ends the
            // update; a board that isn't fully loaded yet also yields no entries.
            RT_PCB.IPCB_Board4 board = source?.GetBoard() as RT_PCB.IPCB_Board4;

            if (board == null || !board.BoardIsFullyLoaded())
            {
                return;
            }

            // A text object serves as the resolver: setting its text to a special string and
            // reading the text back yields the evaluated value. If the factory returns anything
            // other than IPCB_Text, the update stops with an empty list.
            if (GlobalVars.PCBServer.PCBObjectFactory(TObjectId.eTextObject, TDimensionKind.eNoDimension, TObjectCreationMode.eCreate_Default) is not IPCB_Text resolver)
            {
                return;
            }

            // Binding the text to the source's board makes each special string resolve against
            // that board.
            resolver.SetState_Board((RT_PCB.IPCB_Board)board);

            // The list of special strings comes from the PCB server's current board, while the
            // values are resolved against the board bound above.
            foreach (var specialString in this.GetSpecialStrings())
            {
                resolver.SetState_Text(specialString);

                // Each entry is created with the raw special string as its name.
                // FillParameterDefinition has to run before the group test below, because Group is
                // set only there.
                var specialStringValue = new BoardParameterDataObject(specialString);

                this.FillParameterDefinition(specialStringValue);

                // Version-control entries get an extra post-processing call on the resolver before
                // their text is read. If the resolver doesn't implement IPCB_Primitive2, the call
                // is skipped and the text is read as is.
                if(specialStringValue.Group == ParameterGroup.VersionControl )
                {
                    (resolver as RT_PCB.IPCB_Primitive2)?.Import_FromUser_PostProcess();
                }
                // The value is read for every string, including those the filters below then drop.
                specialStringValue.Value = resolver.GetState_Text();

                // Library sources keep only the entries flagged as library parameters (".Comment",
                // ".Designator", ".Pattern"), and board sources keep the rest. Unmapped names keep
                // whatever flag the data object already had.
                if (specialStringValue.IsLibraryParameter != source.IsLibrary)
                {
                    continue;
                }

                // On a 3D-routed board, names in the disabled set are dropped. On any other board
                // only the substrate file name entry is dropped, so that entry appears only for
                // 3D-routed boards.
                if(board is RT_PCB.IPCB_Board3D b3 && b3.Is3DRouted())
                {
                    if(parametersDisabledfor3DRoutedBoardMap.Contains(specialStringValue.DisplayName))
                    {
                        continue;
                    }
                }
                else if (Resources.BoardParameters_Pcb3d_Substrate_File_NameName.Equals(specialStringValue.DisplayName))
                {
                    continue;
                }

                boardParameters?.Add(specialStringValue);
            }

            // DestroyPCBObject takes its argument by ref as the base primitive type, so the
            // resolver is first copied into a local of exactly that type. The resolver is released
            // only after the loop ends; the early returns above happen before it exists or when
            // the factory gave nothing usable.
            RT_PCB.IPCB_Primitive primitive = resolver;
            GlobalVars.PCBServer.DestroyPCBObject(ref primitive);
        }

        /// <summary>
        /// When the name is a known special string, copies group, display name, description and
        /// library flag from the table. Otherwise only group and display name are set, so
        /// description and library flag keep their earlier values, for example after a rename away
        /// from a special string.
        /// </summary>
        private void FillParameterDefinition(BoardParameterDataObject parameter)
        {
            if (this.specialStringToDefinitionMap.ContainsKey(parameter.Name))
            {
                ParameterInfo info = this.specialStringToDefinitionMap[parameter.Name];
                parameter.Group = info.Group;
                parameter.DisplayName = info.Name;
                parameter.Description = info.Description;
                parameter.IsLibraryParameter = info.IsLibraryParameter;
            }
            else
            {
                parameter.Group = ParameterGroup.Project;
                // Dots are trimmed from both ends for display only: ".MyParam." shows as
                // "MyParam", while Name keeps its dots.
                parameter.DisplayName = parameter.Name.Trim('.');
            }
        }

        private IEnumerable<string> GetSpecialStrings()
        {
            // Asks PcbHelper for the special strings of the board the PCB server reports as
            // current, not of the source passed to UpdateParameters.
            return PcbHelper.GetSpecialStrings(GlobalVars.PCBServer.GetCurrentPCBBoard());
        }

        /// <summary>
        /// Each raiser is virtual so a subclass can hook the notification. The null-conditional
        /// call makes raising with no subscribers a no-op, and the sender is always this service.
        /// </summary>
        protected virtual void OnParameterAdded(BoardParameterDataObject boardParameter)
        {
            this.ParameterAdded?.Invoke(this, boardParameter);
        }
        protected virtual void OnParameterRemoved(BoardParameterDataObject boardParameter)
        {
            this.ParameterRemoved?.Invoke(this, boardParameter);
        }
        protected virtual void OnParameterEdited(BoardParameterDataObject boardParameter)
        {
            this.ParameterEdited?.Invoke(this, boardParameter);
        }

        /// <summary>
        /// One table entry: resource-based display name, description, group and library flag, with
        /// the flag defaulting to false when the constructor argument is omitted.
        /// </summary>
        private class ParameterInfo
        {
            public ParameterInfo(string name, string description, ParameterGroup group, bool libraryParameter = false)
            {
                this.Name = name;
                this.Description = description;
                this.Group = group;
                this.IsLibraryParameter = libraryParameter;
            }

            public string Name { get; set; }
            public string Description { get; set; }

            public bool IsLibraryParameter { get; set; }

            public ParameterGroup Group { get; set; }
        }

    }
}
