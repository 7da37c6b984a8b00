/*
 * Handles schematic sheet events raised while a version 4 file loads, routing each event code to a
 * handler that checks the event's owner type before acting. The main path rebuilds every placed
 * component from a list of cached library components sent by the event. Each sheet component holds
 * an index into that list. The cached entry is replicated and receives the instance state of the
 * placed component: position, colours, parameters, implementations, designator, rotation and
 * mirroring. The result is then copied back onto the sheet component, and a display mode is worked
 * out from a slot bit mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melnotro.Edp.Classes.Utils;
using Melnotro.Edp.Interfaces;
using Melnotro.Sch.DataModel.EngineObjects;
using Melnotro.Sch.DataModel.EngineObjects.Iterator;
using Melnotro.Sch.DataModel.Events.Interfaces;
using Melnotro.Sch.DataModel.Extensions;
using Melnotro.Sch.DataModel.Objects;
using Melnotro.Sch.Interfaces;
using Melnotro.Sch.Interfaces.Objects;
using RT_SafeInterfaceList;
using SCHInterfaces;
using T = Rt_Schematic.T;

namespace Melnotro.Sch.DataModel.ImportExport.EventHandlers
{
	public class SchSheetV4LoadEventHandler : SchDocumentV4LoadEventHandler
	{
      public SchSheetV4LoadEventHandler(bool provideStatus) : base(provideStatus) {}

      /// <summary>
      /// Returns false for a null event, for a code with no case, and whenever the chosen handler's
      /// cast or owner check fails. Code 6 goes to the base class's static creating handler.
      /// </summary>
      public override bool HandleEvent(int argCode, ISchDataEvent argEvent)
      {
         if (argEvent == null)
         {
            return false;
         }
         switch (argCode)
         {
            case 8:
               return HandleDataObjectAfterImportEvent(argEvent as ISchDataDataObjectImportExportEvent);

            case 6:
               return SchDocumentV4LoadEventHandler.HandleDataObjectCreatingEvent(argEvent as ISchDataDataObjectCreatingEvent);

            case 7:
               return HandleDataObjectDestroyingEvent(argEvent as ISchDataDataObjectDestroyingEvent);

            case 15:
               return HandleUpdateComponentListEvent(argEvent as ISchDataUpdateComponentListEvent);

            case 12:
               return HandleAddComponentSimImplementationEvent(argEvent as ISchDataAddComponentSimImplementationEvent);
         }
         return false;
      }

      private static bool HandleAddComponentSimImplementationEvent(ISchDataAddComponentSimImplementationEvent argEvent)
      {
         // Only a component owner is accepted; a null event, a null component or any other owner
         // type gives false.
         if ((!((argEvent != null ? argEvent.GetComponent()?.GetOwner() : null) is ISchComponent sch_component)))
         {
            return false;
         }
         SchDataImporterExporterUtils.AddSimImplementationToComponent(sch_component, argEvent.GetSimulationType(), argEvent.GetSimulationModel(), argEvent.GetSimulationFile(), argEvent.GetSimulationPins(), argEvent.GetSimulationNetlist(), argEvent.GetSimulationDefaults());
         return true;
      }

      private static bool HandleDataObjectAfterImportEvent(ISchDataDataObjectImportExportEvent importExportEvent)
      {
         // The owner must be an SchContainedObject; the object ID then picks the more specific
         // interface that the owner must also implement.
         if ((!((importExportEvent != null ? importExportEvent.GetDataObject()?.GetOwner() : null) is SchContainedObject schContainedObject))) return false;

         var objectID = importExportEvent.GetDataObject().GetObjectID();

         switch (objectID)
         {
            case T.SCH_OBJID_LIBCOMPONENT:
               if ((!(schContainedObject is ISchComponent component)))  return false;

               // Components run through the shared base import step before their size state is
               // set.
               SchDocumentV4LoadEventHandler.HandleComponentDataObjectAfterImportEvent(component);
               component.SetState_xSizeySize();
               return true;

            case T.SCH_OBJID_SHEET:
               if ((!(schContainedObject is ISheet sheet))) return false;

               sheet.SetState_xSizeySize();
               return true;

            case T.SCH_OBJID_SHEET_NAME:
               if ((!(schContainedObject is IParameterSet parameterSet)))  return false;

               parameterSet.OffsetParameters_Default();
               return true;
         }
         return false;
      }

      private static bool HandleUpdateComponentListEvent(ISchDataUpdateComponentListEvent argEvent)
      {
         // The document owner must be an SchSheet, or the component list is left untouched.
         if ((!((argEvent != null ? argEvent.GetDocument()?.GetOwner() : null) is SchSheet schSheet))) return false;

         var componentList = new List<SchComponent>();

         var listObjects = argEvent.GetComponentList();

         var count = listObjects.Count();

         for (var i = 0; i < count; i++)
         {
            if (listObjects.Get(i).GetOwner() is SchComponent component)
            {
               componentList.Add(component);
            }
            else
            {
               // A null placeholder keeps position i equal to the event list's index, so the
               // stored cache indices read in UpdateComponentsV4AfterLoad still point at the right
               // entries.
               componentList.Add(null);
            }
         }

         UpdateComponentsV4AfterLoad(schSheet, componentList);

         return true;
      }

      /// <summary>
      /// For each library component on the sheet, a replicate of its cached entry takes the sheet
      /// component's instance state, and is then copied back over the sheet component. The sheet
      /// component therefore ends up with the cached library data plus its own placement,
      /// parameters and display settings.
      /// </summary>
      private static void UpdateComponentsV4AfterLoad(SchSheet sheet, IReadOnlyList<SchComponent> cachedComponents)
      {
         var objects = SchIterator.GetObjects<SchComponent>(sheet.GetDataObject(), 0, T.SCH_OBJID_LIBCOMPONENT);

         foreach (var sheetComponent in objects)
         {
            // This field is used as the index into cachedComponents; an index at or past the
            // list's count is skipped, and so is a null entry.
            var cacheIndex = sheetComponent.GetState_GeneralField();

            if (cacheIndex >= cachedComponents.Count) continue;
            
            var schComponent = cachedComponents[cacheIndex];

            if (schComponent == null) continue;

            if ((!(schComponent.I_Replicate_ForgetOriginal() is SchComponent replicate)))
               continue;

            // Both values are read here, before the copy back onto sheetComponent further down can
            // replace its state.
            var state_LineNumber = sheetComponent.GetState_LongGeneralField2();

            var displaySlotMask = replicate.GetState_GeneralField2();

            replicate.SetState_CurrentPartID(sheetComponent.GetState_CurrentPartID());

            replicate.SetState_DisplayMode(sheetComponent.GetState_DisplayMode());

            replicate.SetState_LibReference(sheetComponent.GetState_LibReference());

            replicate.SetState_LibraryPath(sheetComponent.GetState_LibraryPath());

            replicate.SetState_SheetPartFileName(sheetComponent.GetState_SheetPartFileName());

            replicate.SetState_UniqueId(sheetComponent.GetState_UniqueId());

            replicate.SetState_ShowHiddenPins(sheetComponent.GetState_ShowHiddenPins());

            replicate.SetState_ShowHiddenFields(sheetComponent.GetState_ShowHiddenFields());

            replicate.SetState_AreaColor(sheetComponent.GetState_AreaColor());

            replicate.SetState_Color(sheetComponent.GetState_Color());

            replicate.SetState_PinColor(sheetComponent.GetState_PinColor());

            replicate.SetState_OverideColors(sheetComponent.GetState_OverideColors());

            replicate.SetState_DisplayFieldNames(sheetComponent.GetState_DisplayFieldNames());

            var state_Location = sheetComponent.GetState_Location();

            // The move comes first, so the rotation and mirroring below pivot on the replicate's
            // final location.
            replicate.MoveToXY(state_Location.X, state_Location.Y);

            CopyParameters(sheetComponent, replicate);

            CopyImplementations(sheetComponent, replicate);

            var state_Designator = replicate.GetState_Designator();

            // The sheet component's designator state is copied into the replicate's own designator
            // object.
            sheetComponent.GetState_Designator().I_CopyTo_ForgetOriginal(state_Designator);

            var state_Orientation = sheetComponent.GetState_Orientation();

            if (state_Orientation != T.SCH_TR90_NONE)
            {
               // The DontMoveParams variants are used because the parameters were already copied
               // in their placed positions.
               replicate.RotateBy90DontMoveParams(state_Location, state_Orientation);
            }

            if (sheetComponent.GetState_IsMirrored())
            {
               replicate.MirrorDontMoveParams(state_Location);

               replicate.SetState_IsMirrored(true);
            }

            SchDataImporterExporterUtils.ReduceComponentCommonPins((ISchDataComponent) replicate.GetDataObject());

            // The fully prepared replicate now overwrites the sheet component, which stays in the
            // sheet's object list.
            replicate.I_CopyTo_ForgetOriginal(sheetComponent);

            sheetComponent.SetHiddenNetForHiddenPins();

            sheetComponent.UpdatePrimitivesAccessibility();

            sheetComponent.ConvertLibraryData_OldToNew();

            // Bit N of displaySlotMask marks a valid display slot. The mode is the number of set bits below
            // bit N; for example, displaySlotMask = 0b1011 and N = 3 give mode 2.
            if ((displaySlotMask & 1 << state_LineNumber) != 0)
            {
               // This display mode replaces the one copied at the SetState_DisplayMode call above.
               // If the bit for state_LineNumber is clear, the copied mode is kept.
               var displayMode = 0;

               for (var j = 0; j < state_LineNumber; j++)
               {
                  if ((displaySlotMask & 1 << j) != 0)
                  {
                     displayMode++;
                  }
               }

               sheetComponent.SetState_DisplayMode((byte) displayMode);
            }
         }
      }

      /// <summary>
      /// Moves the placed component's parameters onto the replicate. Part-field values go first
      /// into the SIM implementations. After that, any pair of parameters with the same general
      /// field value above 100 is matched up.
      /// </summary>
      private static void CopyParameters(SchComponent instantiatedComponent, SchComponent placedComponent)
      {
         // This runs first because it removes the part-field parameters it uses from
         // instantiatedComponent, so the matching loop below does not see them.
         ReduceSimImplementationParameters(instantiatedComponent, placedComponent);

         var instantiatedParameters = new SafeInterfaceList();

         instantiatedComponent.GetState_AllParameters(instantiatedParameters);

         var placedParameters = new SafeInterfaceList();

         placedComponent.GetState_AllParameters(placedParameters);

         foreach (var placedParameter in placedParameters.GetItems<SchParameter>())
         {
            foreach (var instantiatedParameter in instantiatedParameters.GetItems<SchParameter>())
            {
               // Values at or below 100 never match. For example, two parameters that both hold
               // 105 are paired, while two that both hold 50 are not.
               if (instantiatedParameter.GetState_GeneralField() != placedParameter.GetState_GeneralField() || placedParameter.GetState_GeneralField() <= 100) continue;

               // The instantiated parameter takes the placed name, so the lookup on the next line
               // finds the placed parameter with that same name.
               instantiatedParameter.SetState_Name(placedParameter.GetState_Name());

               var state_ParameterByName = placedComponent.GetState_ParameterByName(instantiatedParameter.GetState_Name());

               // The parameter is taken out of the component while the instantiated state is
               // copied into it, and then added back.
               placedComponent.RemoveContainedObject(state_ParameterByName);

               instantiatedParameter.I_CopyTo_ForgetOriginal(state_ParameterByName);

               placedComponent.AddContainedObject(state_ParameterByName);
            }
         }

         instantiatedComponent.GetState_Comment().I_CopyTo_ForgetOriginal(placedComponent.GetState_Comment());

         SchDataImporterExporterUtils.ReduceComponentUnnecessaryParameters((ISchDataComponent) placedComponent.GetDataObject());

         ReduceAliasesInComponent(placedComponent);
      }

      /// <summary>
      /// For each implementation on the placed component, finds one with the same model name and
      /// type on the replicate, or creates it with the same description, datafile links and
      /// parameters. That implementation then becomes the only current one of its model type. When
      /// several share a type, the last one handled stays current.
      /// </summary>
      private static void CopyImplementations(SchComponent instantiatedComponent, SchComponent placedComponent)
      {
         foreach (var instantiatedImplementation in SchIterator.GetObjects<SchImplementation>(instantiatedComponent.GetDataObject(), 0, T.SCH_OBJID_IMPLEMENTATION))
         {
            var state_ModelName = instantiatedImplementation.GetState_ModelName();

            var state_ModelType = instantiatedImplementation.GetState_ModelType();

            var placedImplementation = placedComponent.GetState_ImplementationByModelNameAndType(state_ModelName, state_ModelType);

            if (placedImplementation == null)
            {
               placedImplementation = placedComponent.AddImplementation(state_ModelName, state_ModelType, instantiatedImplementation.GetState_Description());

               placedImplementation.CopyDatafileLinksFrom((IImplementation) instantiatedImplementation);

               instantiatedImplementation.CopyParametersTo(placedImplementation);
            }

            foreach (var implementation in SchIterator.GetObjects<SchImplementation>(placedComponent.GetDataObject(), 0, T.SCH_OBJID_IMPLEMENTATION))
            {
               // Model types are compared without regard to case, so "SIM" and "sim" count as one
               // group.
               if (string.Equals(implementation.GetState_ModelType(), state_ModelType, StringComparison.OrdinalIgnoreCase))
               {
                  implementation.SetState_IsCurrent(false);
               }
            }

            placedImplementation.SetState_IsCurrent(true);
         }

         placedComponent.ValidateImplementationsCurrentState();
      }

      /// <summary>
      /// Fills each "Part Field1" to "Part Field16" parameter of the placed component's SIM
      /// implementations. Each of those parameters holds the name of a parameter on the
      /// instantiated component. For example, "Part Field3" holding "Value" takes the text "10k"
      /// when the instantiated "Value" reads "10k", and "Value" is then removed.
      /// </summary>
      private static void ReduceSimImplementationParameters(SchComponent instantiatedComponent, SchComponent placedComponent)
      {
         var safeInterfaceList = new SafeInterfaceList();

         placedComponent.GetState_ImplementationsByModelType(safeInterfaceList, "SIM");

         foreach (var schImplementation in safeInterfaceList.GetItems<SchImplementation>())
         {
            // The "TempSimDefaults" parameter may be missing; a null is passed on to the default
            // lookup and the removal at the end is skipped.
            var state_ParameterByName = schImplementation.GetState_ParameterByName("TempSimDefaults") as SchParameter;

            for (var i = 1; i < 17; i++)
            {
               var schDataParameter = SchDataUtils.FindFirstParameterByText(schImplementation.GetDataObject(), "Part Field" + i);

               if (schDataParameter == null)
               {
                  continue;
               }

               var schParameter = instantiatedComponent.GetState_ParameterByName(schDataParameter.GetText());

               if ((schParameter != null))
               {
                  var state_Text = schParameter.GetState_Text();

                  // An empty or "*" text falls back to the default for field number i, or to an
                  // empty string when there is no default.
                  if (string.IsNullOrEmpty(state_Text) || state_Text == "*")
                  {
                     var defaultSimulationParameterValue = SchDataImporterExporterUtils.GetDefaultSimulationParameterValue(i, state_ParameterByName?.GetDataObject() as ISchDataParameter);

                     schDataParameter.SetText(!string.IsNullOrEmpty(defaultSimulationParameterValue) ? defaultSimulationParameterValue : string.Empty);
                  }
                  else
                  {
                     schDataParameter.SetText(state_Text);
                  }

                  instantiatedComponent.RemoveParameter(schParameter);
               }
               else
               {
                  // A field whose named parameter does not exist on the instantiated component is
                  // cleared rather than left with its old text.
                  schDataParameter.SetText(string.Empty);
               }
            }

            if (state_ParameterByName != null)
            {
               schImplementation.RemoveContainedObject(state_ParameterByName);
            }
         }
      }

      /// <summary>
      /// Does nothing unless the component has at least one SIM implementation. It then refreshes
      /// the library reference and simulation implementation from the current comment text and
      /// removes every "Alias" parameter.
      /// </summary>
      private static void ReduceAliasesInComponent(SchComponent placedComponent)
      {
         var simImplementations = new SafeInterfaceList();

         placedComponent.GetState_ImplementationsByModelType(simImplementations, "SIM");

         if (simImplementations.GetCount_ISafeInterfaceList() == 0) return;

         SchDataImporterExporterUtils.UpdateComponentLibReferenceAndSimulationImplementation((ISchDataComponent) placedComponent.GetDataObject(), placedComponent.GetState_LibReference(), placedComponent.GetState_Comment().GetState_Text());

         var parameters = new SafeInterfaceList();

         placedComponent.GetState_AllParameters(parameters);

         // The loop runs over a list filled beforehand, so removing parameters from the component
         // does not change what is iterated.
         foreach (var parameter in parameters.GetItems<SchParameter>())
         {
            if (string.Equals(parameter.GetState_Name(), "Alias", StringComparison.OrdinalIgnoreCase))
            {
               placedComponent.RemoveParameter(parameter);
            }
         }
      }
      
   }
}
