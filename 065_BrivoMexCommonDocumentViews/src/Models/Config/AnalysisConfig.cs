/*
 * Maps simulation analysis models (operating point, DC sweep, AC sweep, transient) to and from a
 * flat keyed configuration string that the caller owns and passes by reference. Each public Set
 * method takes a mode. The load modes (Load and LoadProfile) push stored values into the model
 * through setter lambdas. The save path clears the indexed keys it owns, rewrites them from the
 * model, and marks the analysis as saved. Lists are stored as numbered key families such as
 * DC_Variable0, DC_Variable1, read from index zero until the first index whose driving key is
 * missing (or, for some families, empty), with nested families for measurements, histogram, plot
 * and sensitivity info under each expression. Saves also write legacy key sets, the DC primary and
 * secondary sources and the unprefixed Variable keys, derived from the enabled entries.
 */
using System.Collections.Generic;
using System.Linq;

using BrivoMex.Common.DocumentViews.Models.Analysis;
using BrivoMex.Common.DocumentViews.Models.Analysis.ACSweep;
using BrivoMex.Common.DocumentViews.Models.Analysis.DCSweep;
using BrivoMex.Common.DocumentViews.Models.Analysis.Measurements;
using BrivoMex.Common.DocumentViews.Models.Analysis.OperationPoint;
using BrivoMex.Common.DocumentViews.Models.Analysis.Transient;

namespace BrivoMex.Common.DocumentViews.Models.Config
{
    /// <summary>
    /// Holds no state: every method works only on the config string and model passed in. Keys are
    /// grouped by analysis prefix (TF_/PZ_/OP_, DC_, Noise_/AC_, TRAN_). The exceptions are
    /// AnalysesDataSavedIndex and the unprefixed Variable keys, which every save path rewrites, so
    /// the last save run determines them.
    /// </summary>
    public static class AnalysisConfig
    {
        #region Operation Point

        /// <summary>
        /// Reads or writes the operating-point model one key at a time. The two enum fields travel
        /// as short text codes produced by the Get...String helpers and parsed back by their
        /// FromStringValue counterparts. Only mode Save does extra work after the key mapping; the
        /// load modes stop there.
        /// </summary>
        public static void SetOp(ref string config, Analysis.OperationPoint.OperationPoint model, ParamSaveLoadType saveLoadType)
        {
            // TF_Analysis and TF_Enabled both carry TransferFunction, so a save writes the same
            // flag under two keys, and when loading the TF_Enabled call runs second; PZ_Analysis
            // and PZ_Enabled below form the same kind of pair for PoleZeroAnalysis.
            Utils.GetOrSetParam(ref config, "TF_Analysis", model.TransferFunction, x => model.TransferFunction = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TF_Enabled", model.TransferFunction, x => model.TransferFunction = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TF_Source", model.Source, x => model.Source = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TF_Reference", model.RefNode, x => model.RefNode = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "PZ_Analysis", model.PoleZeroAnalysis, x => model.PoleZeroAnalysis = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "PZ_Enabled", model.PoleZeroAnalysis, x => model.PoleZeroAnalysis = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "PZ_Node1", model.Input, x => model.Input = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "PZ_Node2", model.InputRef, x => model.InputRef = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "PZ_Node3", model.Output, x => model.Output = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "PZ_Node4", model.OutputRef, x => model.OutputRef = x, saveLoadType);
            // The stored value is the code text (POL, ZER or PZ), not the enum's numeric value; PZ
            // is the fallback passed for text that matches no code.
            Utils.GetOrSetParam(ref config, "PZ_AnalType", GetOperationPointPoleZeroAnalysisTypeString(model.AnalysisType),
                x => model.AnalysisType = GetOperationPointPoleZeroAnalysisTypeFromStringValue(x), saveLoadType);
            Utils.GetOrSetParam(ref config, "PZ_TfType", GetOperationPointPoleZeroTransferFunctionTypeString(model.TransferFunctionType),
                x => model.TransferFunctionType = GetOperationPointPoleZeroTransferFunctionTypeFromStringValue(x), saveLoadType);
            // On save, passing an empty list to SetExpressions removes the unprefixed Variable key
            // family and writes none back, then the operating-point flag and saved index are set.
            if (ParamSaveLoadType.Save == saveLoadType)
            {
                SetExpressions(ref config, new List<OutputExpression>());
                Utils.SetParamValue(ref config, "OP_Analysis", "True");
                Utils.SetParamValue(ref config, "AnalysesDataSavedIndex", "2");
            }
        }

        #endregion

        #region DC

        /// <summary>
        /// ShowMeasTableChart is mapped in both directions before the split; parameters and
        /// expressions are then loaded or saved as whole lists. Any mode other than Load or
        /// LoadProfile takes the save branch.
        /// </summary>
        public static void SetDc(ref string config, DCSweep model, ParamSaveLoadType saveLoadType)
        {
            Utils.GetOrSetParam(ref config, "DC_ShowMeasTableChart", model.ShowMeasTableChart, x => model.ShowMeasTableChart = x, saveLoadType);
            if (saveLoadType == ParamSaveLoadType.Load || saveLoadType == ParamSaveLoadType.LoadProfile)
            {
                LoadDcParameters(config, model, saveLoadType);
                LoadDcExpressions(config, model);
            }
            else
            {
                SaveDcParameters(ref config, model);
                SaveDcExpressions(ref config, model);
                Utils.SetParamValue(ref config, "DC_Analysis", "True");
                Utils.SetParamValue(ref config, "AnalysesDataSavedIndex", "4");
            }
        }

        /// <summary>
        /// Rebuilds model.Parameters from scratch. The current format is read first,
        /// DC_CustomSource0, 1, ... up to the first index whose value is missing or empty, so a
        /// parameter saved with an empty name ends the list at that index. Legacy keys are
        /// consulted only if the custom format yielded nothing (primary) or exactly one entry
        /// (secondary).
        /// </summary>
        private static void LoadDcParameters(string config, DCSweep model, ParamSaveLoadType saveLoadType)
        {
            model.Parameters.Clear();
            int i = 0;
            while (Utils.IsParamValueNotEmpty(config, "DC_CustomSource" + i))
            {
                // AddParameter appends the blank parameter to the model before its fields are
                // filled, so list order follows the key index.
                SetDcParameterN(ref config, AddParameter(model), i, saveLoadType);
                i++;
            }
            // backward compatibility
            if (model.Parameters.Count == 0 && Utils.IsParamValueNotEmpty(config, "DC_PrimarySource"))
            {
                SetDcPrimary(ref config, AddParameter(model), saveLoadType);
            }
            if (model.Parameters.Count == 1 && Utils.IsParamValueNotEmpty(config, "DC_SecondarySource"))
            {
                SetDcSecondary(ref config, AddParameter(model), saveLoadType);
            }
        }

        /// <summary>
        /// Creates a parameter with an empty name and fresh DefValueString values for its three
        /// bounds, appends it to the model's list and returns it for the caller to fill.
        /// </summary>
        private static DCSweepParameter AddParameter(DCSweep model)
        {
            var param = new DCSweepParameter(string.Empty, new DefValueString(), new DefValueString(), new DefValueString());
            model.Parameters.Add(param);
            return param;
        }

        /// <summary>
        /// Writes every parameter, enabled or not, under DC_Custom*{i}, then derives the legacy
        /// primary and secondary from the enabled ones only. Example: parameters A (disabled), B
        /// and C (enabled) are written at custom indices 0, 1 and 2, while B becomes the primary
        /// and C the secondary.
        /// </summary>
        private static void SaveDcParameters(ref string config, DCSweep model)
        {
            // Clearing first means a list that shrank, say from three parameters to one, leaves no
            // stale DC_Custom*1 or DC_Custom*2 keys, and the legacy keys start out blank when
            // fewer than two parameters are enabled.
            ClearDcParameters(ref config);

            // Save custom parameters while keeping enabled indexes
            for (int i = 0; i < model.Parameters.Count; i++)
            {
                DCSweepParameter param = model.Parameters[i];
                SetDcParameterN(ref config, param, i, ParamSaveLoadType.Save);
            }

            // backward compatibility
            List<DCSweepParameter> enabledParams = model.Parameters.Where(x => x.Enabled == true).ToList();

            if (enabledParams.Count > 0)
            {
                SetDcPrimary(ref config, enabledParams[0], ParamSaveLoadType.Save);
            }

            // With only one enabled parameter the secondary keys keep the empty values and False
            // flag set by ClearDcParameters.
            if (enabledParams.Count > 1)
            {
                SetDcSecondary(ref config, enabledParams[1], ParamSaveLoadType.Save);
            }
        }

        /// <summary>
        /// Removal is driven by DC_CustomEnabled{i}: the loop stops at the first index where
        /// RemoveParam returns false, so keys numbered after that index stay in the config.
        /// </summary>
        private static void ClearDcParameters(ref string config)
        {
            int i = 0;

            // Remove custom parameters
            while (Utils.RemoveParam(ref config, "DC_CustomEnabled" + i))
            {
                Utils.RemoveParam(ref config, "DC_CustomSource" + i);
                Utils.RemoveParam(ref config, "DC_CustomStart" + i);
                Utils.RemoveParam(ref config, "DC_CustomStop" + i);
                Utils.RemoveParam(ref config, "DC_CustomStep" + i);
                i++;
            }

            // backward compatibility
            Utils.SetParamValue(ref config, "DC_PrimarySource", string.Empty);
            Utils.SetParamValue(ref config, "DC_PrimaryStart", string.Empty);
            Utils.SetParamValue(ref config, "DC_PrimaryStop", string.Empty);
            Utils.SetParamValue(ref config, "DC_PrimaryStep", string.Empty);
            Utils.SetParamValue(ref config, "DC_EnableSecondary", bool.FalseString);
            Utils.SetParamValue(ref config, "DC_SecondarySource", string.Empty);
            Utils.SetParamValue(ref config, "DC_SecondaryStart", string.Empty);
            Utils.SetParamValue(ref config, "DC_SecondaryStop", string.Empty);
            Utils.SetParamValue(ref config, "DC_SecondaryStep", string.Empty);
        }

        /// <summary>
        /// Maps one parameter onto the DC_Primary* keys in either direction; a null parameter is
        /// ignored. The primary has no enabled key, so Enabled is neither saved nor loaded here,
        /// unlike in SetDcSecondary.
        /// </summary>
        private static void SetDcPrimary(ref string config, DCSweepParameter param, ParamSaveLoadType saveLoadType)
        {
            if (null == param)
            {
                return;
            }
            Utils.GetOrSetParam(ref config, "DC_PrimarySource", param.Name, x => param.Name = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_PrimaryStart", param.From, x => param.From = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_PrimaryStop", param.To, x => param.To = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_PrimaryStep", param.Step, x => param.Step = x, saveLoadType);

            // backward compatibility
            if ((saveLoadType == ParamSaveLoadType.Load || saveLoadType == ParamSaveLoadType.LoadProfile) &&
                string.Equals(param.Name, "Option[TEMP]", System.StringComparison.OrdinalIgnoreCase))
            {
                param.Name = "Temp";
            }
        }

        /// <summary>
        /// Same mapping as SetDcPrimary for the DC_Secondary* keys, plus DC_EnableSecondary, which
        /// maps to the parameter's Enabled flag.
        /// </summary>
        private static void SetDcSecondary(ref string config, DCSweepParameter param, ParamSaveLoadType saveLoadType)
        {
            if (null == param)
            {
                return;
            }
            Utils.GetOrSetParam(ref config, "DC_EnableSecondary", param.Enabled, x => param.Enabled = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_SecondarySource", param.Name, x => param.Name = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_SecondaryStart", param.From, x => param.From = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_SecondaryStop", param.To, x => param.To = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_SecondaryStep", param.Step, x => param.Step = x, saveLoadType);

            // backward compatibility
            if ((saveLoadType == ParamSaveLoadType.Load || saveLoadType == ParamSaveLoadType.LoadProfile) &&
                string.Equals(param.Name, "Option[TEMP]", System.StringComparison.OrdinalIgnoreCase))
            {
                param.Name = "Temp";
            }
        }

        /// <summary>
        /// Maps one parameter to the DC_Custom*{index} keys, where index is its position in
        /// model.Parameters. Example: index 1 uses DC_CustomEnabled1, DC_CustomSource1,
        /// DC_CustomStart1, DC_CustomStop1 and DC_CustomStep1.
        /// </summary>
        private static void SetDcParameterN(ref string config, DCSweepParameter param, int index, ParamSaveLoadType saveLoadType)
        {
            if (null == param)
            {
                return;
            }
            Utils.GetOrSetParam(ref config, "DC_CustomEnabled" + index, param.Enabled, x => param.Enabled = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_CustomSource" + index, param.Name, x => param.Name = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_CustomStart" + index, param.From, x => param.From = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_CustomStop" + index, param.To, x => param.To = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "DC_CustomStep" + index, param.Step, x => param.Step = x, saveLoadType);
        }

        /// <summary>
        /// Being public, it can be called on its own; it replaces model.OutputExpressions from the
        /// DC_Variable* key family and leaves Parameters untouched.
        /// </summary>
        public static void LoadDcExpressions(string config, DCSweep model)
        {
            LoadAnalysisModelExpressions(config,
                "DC_VariableEnabled", "DC_XVariable", "DC_Variable", "DC_VariableName",
                "DC_VariableUnits", "DC_VariablePlot", "DC_VariableAxis", "DC_VariableColor",
                model.OutputExpressions);
        }

        /// <summary>
        /// Saving through SaveAnalysisModelExpressions also rewrites the unprefixed Variable keys
        /// from the DC expressions.
        /// </summary>
        private static void SaveDcExpressions(ref string config, DCSweep model)
        {
            SaveAnalysisModelExpressions(ref config,
                "DC_VariableEnabled", "DC_XVariable", "DC_Variable", "DC_VariableName",
                "DC_VariableUnits", "DC_VariablePlot", "DC_VariableAxis", "DC_VariableColor",
                model.OutputExpressions);
        }

        #endregion

        #region AC

        /// <summary>
        /// Maps the AC model, including its noise settings, then loads or saves the output
        /// expressions. Noise_Start, Noise_Stop, Noise_TestPoints and Noise_SweepType are written
        /// from the AC frequency, point and sweep-type fields, but their setter lambdas discard the
        /// value, so on load those fields come only from the AC_* keys that follow.
        /// </summary>
        public static void SetAc(ref string config, ACSweep model, ParamSaveLoadType saveLoadType)
        {
            // Noise_Analysis and Noise_Enabled both map to NoiseAnalysis, like the TF and PZ pairs
            // in SetOp.
            Utils.GetOrSetParam(ref config, "Noise_Analysis", model.NoiseAnalysis, x => model.NoiseAnalysis = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_Enabled", model.NoiseAnalysis, x => model.NoiseAnalysis = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_Source", model.NoiseSource, x => model.NoiseSource = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_Output", model.OutputNode, x => model.OutputNode = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_Reference", model.RefNode, x => model.RefNode = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_Start", model.StartFrequency, x => { var _ = x; return; }, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_Stop", model.EndFrequency, x => { var _ = x; return; }, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_TestPoints", model.Points, x => { var _ = x; return; }, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_PointsPerSummary", model.NoisePointsPerSummary, x => model.NoisePointsPerSummary = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "Noise_SweepType", GetAcSweepTypeString(model.Type), x => { var _ = x; return; }, saveLoadType);
            Utils.GetOrSetParam(ref config, "AC_StartFrequency", model.StartFrequency, x => model.StartFrequency = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "AC_StopFrequency", model.EndFrequency, x => model.EndFrequency = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "AC_TestPoints", model.Points, x => model.Points = x, saveLoadType);
            // Sweep type is stored as DEC, OCT or LIN; text matching none of them is resolved with
            // Linear as the fallback passed in.
            Utils.GetOrSetParam(ref config, "AC_SweepType", GetAcSweepTypeString(model.Type), x => model.Type = GetAcSweepTypeFromStringValue(x), saveLoadType);
            Utils.GetOrSetParam(ref config, "AC_ShowMeasTableChart", model.ShowMeasTableChart, x => model.ShowMeasTableChart = x, saveLoadType);
            if (saveLoadType == ParamSaveLoadType.Load || saveLoadType == ParamSaveLoadType.LoadProfile)
            {
                LoadAcExpressions(config, model);
            }
            else
            {
                SaveAcExpressions(ref config, model);
                Utils.SetParamValue(ref config, "AC_Analysis", "True");
                Utils.SetParamValue(ref config, "AnalysesDataSavedIndex", "4");
            }
        }

        /// <summary>
        /// Callable on its own; replaces model.OutputExpressions from the AC_Variable* key family.
        /// </summary>
        public static void LoadAcExpressions(string config, ACSweep model)
        {
            LoadAnalysisModelExpressions(config,
                "AC_VariableEnabled", "AC_XVariable", "AC_Variable", "AC_VariableName",
                "AC_VariableUnits", "AC_VariablePlot", "AC_VariableAxis", "AC_VariableColor",
                model.OutputExpressions);
        }

        /// <summary>
        /// Also rewrites the unprefixed Variable keys, from the AC expressions.
        /// </summary>
        private static void SaveAcExpressions(ref string config, ACSweep model)
        {
            SaveAnalysisModelExpressions(ref config,
                "AC_VariableEnabled", "AC_XVariable", "AC_Variable", "AC_VariableName",
                "AC_VariableUnits", "AC_VariablePlot", "AC_VariableAxis", "AC_VariableColor",
                model.OutputExpressions);
        }

        #endregion

        #region Transient

        /// <summary>
        /// Maps the transient model field by field, then loads or saves its output expressions.
        /// TRAN_StepTime and TRAN_MaxStepTime both carry Step, and TRAN_FourierAnalysis and
        /// TRAN_FourierEnabled both carry Fourier, so each pair is written with one value, and when
        /// loading, the call for the second key of each pair runs last.
        /// </summary>
        public static void SetTran(ref string config, Analysis.Transient.Transient model, ParamSaveLoadType saveLoadType)
        {
            Utils.GetOrSetParam(ref config, "TRAN_StartTime", model.StartTime, x => model.StartTime = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_StopTime", model.StopTime, x => model.StopTime = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_StepTime", model.Step, x => model.Step = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_MaxStepTime", model.Step, x => model.Step = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_AlwaysSetDefaults", model.UsePeriods, x => model.UsePeriods = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_DefaultCycles", model.Periods, x => model.Periods = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_DefaultPointsPerCycle", model.Points, x => model.Points = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_UseInitialConditions", model.UIC, x => model.UIC = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_FourierAnalysis", model.Fourier, x => model.Fourier = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_FourierEnabled", model.Fourier, x => model.Fourier = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_FourierFundFreq", model.FundamentalFrequency, x => model.FundamentalFrequency = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_FourierNumHarmonics", model.NumberOfHarmonics, x => model.NumberOfHarmonics = x, saveLoadType);
            Utils.GetOrSetParam(ref config, "TRAN_ShowMeasTableChart", model.ShowMeasTableChart, x => model.ShowMeasTableChart = x, saveLoadType);
            if (saveLoadType == ParamSaveLoadType.Load || saveLoadType == ParamSaveLoadType.LoadProfile)
            {
                LoadTranExpressions(config, model);
            }
            else
            {
                SaveTranExpressions(ref config, model);
                Utils.SetParamValue(ref config, "TRAN_Analysis", "True");
                Utils.SetParamValue(ref config, "AnalysesDataSavedIndex", "4");
            }
        }

        /// <summary>
        /// Callable on its own; replaces model.OutputExpressions from the TRAN_Variable* key
        /// family.
        /// </summary>
        public static void LoadTranExpressions(string config, Analysis.Transient.Transient model)
        {
            LoadAnalysisModelExpressions(config,
                "TRAN_VariableEnabled", "TRAN_XVariable", "TRAN_Variable", "TRAN_VariableName",
                "TRAN_VariableUnits", "TRAN_VariablePlot", "TRAN_VariableAxis", "TRAN_VariableColor",
                model.OutputExpressions);
        }

        /// <summary>
        /// Also rewrites the unprefixed Variable keys, from the transient expressions.
        /// </summary>
        private static void SaveTranExpressions(ref string config, Analysis.Transient.Transient model)
        {
            SaveAnalysisModelExpressions(ref config,
                "TRAN_VariableEnabled", "TRAN_XVariable", "TRAN_Variable", "TRAN_VariableName",
                "TRAN_VariableUnits", "TRAN_VariablePlot", "TRAN_VariableAxis", "TRAN_VariableColor",
                model.OutputExpressions);
        }

        #endregion

        #region Analysis Output Expressions

        /// <summary>
        /// Loader shared by DC, AC and transient: the eight key stems are passed in, and expression
        /// i is built from stem+i, e.g. DC_Variable0 and DC_VariableName0. The loop continues while
        /// the Y-expression key exists, even with an empty value; that key alone decides whether
        /// index i is loaded, and the other seven are not checked.
        /// </summary>
        private static void LoadAnalysisModelExpressions(string config,
            string paramEnabledN, string paramXVariableN, string paramVariableN, string paramNameN, string paramUnitsN, string paramPlotN, string paramAxisN, string paramColorN, List<OutputExpression> expressions)
        {
            // Clearing first makes loading replace rather than append; the list object itself is
            // kept, so any other reference to model.OutputExpressions sees the new content.
            expressions.Clear();
            int i = 0;
            while (Utils.ParamExists(config, paramVariableN + i))
            {
                // Blank starting model; each key read below can overwrite one field through its
                // setter lambda.
                var expressionModel = new OutputExpression(string.Empty, string.Empty, string.Empty, string.Empty, 0, 0, 0x808080u);

                Utils.GetOrSetParam(ref config, paramEnabledN + i, expressionModel.Enabled, x => expressionModel.Enabled = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, paramXVariableN + i, expressionModel.ExpressionX, x => expressionModel.ExpressionX = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, paramVariableN + i, expressionModel.ExpressionY, x => expressionModel.ExpressionY = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, paramNameN + i, expressionModel.Name, x => expressionModel.Name = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, paramUnitsN + i, expressionModel.Units, x => expressionModel.Units = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, paramPlotN + i, expressionModel.Plot, x => expressionModel.Plot = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, paramAxisN + i, expressionModel.Axis, x => expressionModel.Axis = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, paramColorN + i, expressionModel.Color, x => expressionModel.Color = x, ParamSaveLoadType.Load);

                // Nested data is keyed under the Y-expression stem plus index, e.g.
                // DC_Variable0_Measurement0_Type, so the same stem and i are passed down.
                LoadMeasurements(ref config, paramVariableN, i, expressionModel);
                LoadMeasurementHistoInfo(ref config, paramVariableN, i, expressionModel);
                LoadMeasurementPlotInfo(ref config, paramVariableN, i, expressionModel);
                LoadMeasurementSensInfo(ref config, paramVariableN, i, expressionModel);

                expressions.Add(expressionModel);
                i++;
            }
        }

        /// <summary>
        /// Three steps in order: remove every prefixed key of the old list with its nested
        /// measurement, histogram, plot and sensitivity keys; write the current list; rewrite the
        /// unprefixed Variable keys. Removing first keeps a shorter list from leaving stale
        /// entries: with three saved expressions and two in the model, indices 0 to 2 are removed
        /// and only 0 and 1 are written back.
        /// </summary>
        private static void SaveAnalysisModelExpressions(ref string config,
            string paramEnabledN, string paramXVariableN, string paramVariableN, string paramNameN, string paramUnitsN, string paramPlotN, string paramAxisN, string paramColorN, List<OutputExpression> expressions)
        {
            // Remove all parameters
            int i = 0;
            // The loop is driven by the Y-expression key and stops at the first index where
            // RemoveParam returns false. Nested keys of an index are removed only inside this
            // loop, so they are cleared only for indices whose Y-expression key was present.
            while (Utils.RemoveParam(ref config, paramVariableN + i))
            {
                Utils.RemoveParam(ref config, paramEnabledN + i);
                Utils.RemoveParam(ref config, paramXVariableN + i);
                Utils.RemoveParam(ref config, paramNameN + i);
                Utils.RemoveParam(ref config, paramUnitsN + i);
                Utils.RemoveParam(ref config, paramPlotN + i);
                Utils.RemoveParam(ref config, paramAxisN + i);
                Utils.RemoveParam(ref config, paramColorN + i);

                RemoveMeasurements(ref config, paramVariableN, i);

                ClearMeasurementHistoInfo(ref config, paramVariableN, i);
                ClearMeasurementPlotInfo(ref config, paramVariableN, i);
                ClearMeasurementSensInfo(ref config, paramVariableN, i);

                i++;
            }

            // Save all given expressions while keeping enabled indexes
            for (int expressionIndex = 0; expressionIndex < expressions.Count; expressionIndex++)
            {
                OutputExpression expr = expressions[expressionIndex];
                Utils.GetOrSetParam(ref config, paramEnabledN + expressionIndex, expr.Enabled, x => expr.Enabled = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, paramXVariableN + expressionIndex, expr.ExpressionX, x => expr.ExpressionX = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, paramVariableN + expressionIndex, expr.ExpressionY, x => expr.ExpressionY = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, paramNameN + expressionIndex, expr.Name, x => expr.Name = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, paramUnitsN + expressionIndex, expr.Units, x => expr.Units = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, paramPlotN + expressionIndex, expr.Plot, x => expr.Plot = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, paramAxisN + expressionIndex, expr.Axis, x => expr.Axis = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, paramColorN + expressionIndex, expr.Color, x => expr.Color = x, ParamSaveLoadType.Save);

                SaveMeasurements(ref config, paramVariableN, expressionIndex, expr);
                SaveMeasurementHistoInfo(ref config, paramVariableN, expressionIndex, expr);
                SaveMeasurementPlotInfo(ref config, paramVariableN, expressionIndex, expr);
                SaveMeasurementSensInfo(ref config, paramVariableN, expressionIndex, expr);
            }

            // Save output expressions without the specific prefix
            SetExpressions(ref config, expressions);
        }

        /// <summary>
        /// Rewrites the unprefixed Variable* family from the enabled expressions only, renumbered
        /// from zero. Example: e0 (enabled), e1 (disabled), e2 (enabled) give Variable0 from e0 and
        /// Variable1 from e2, while the prefixed keys keep indices 0, 1 and 2. ExpressionX and
        /// Enabled are not written to this family.
        /// </summary>
        private static void SetExpressions(ref string config, List<OutputExpression> expressions)
        {
            int nIndex = 0;
            // Remove existing
            while (Utils.RemoveParam(ref config, "Variable" + nIndex))
            {
                Utils.RemoveParam(ref config, "VariablePlot" + nIndex);
                Utils.RemoveParam(ref config, "VariableAxis" + nIndex);
                Utils.RemoveParam(ref config, "VariableName" + nIndex);
                Utils.RemoveParam(ref config, "VariableUnits" + nIndex);
                Utils.RemoveParam(ref config, "VariableColor" + nIndex);
                nIndex++;
            }

            List<OutputExpression> enabledExpressions = expressions.Where(x => x.Enabled == true).ToList();

            // Add current
            for (int i = 0; i < enabledExpressions.Count; i++)
            {
                Utils.SetParamValue(ref config, "Variable" + i, enabledExpressions[i].ExpressionY);
                Utils.SetParamValue(ref config, "VariablePlot" + i, enabledExpressions[i].Plot.ToString());
                Utils.SetParamValue(ref config, "VariableAxis" + i, enabledExpressions[i].Axis.ToString());
                Utils.SetParamValue(ref config, "VariableName" + i, enabledExpressions[i].Name);
                Utils.SetParamValue(ref config, "VariableUnits" + i, enabledExpressions[i].Units);
                Utils.SetParamValue(ref config, "VariableColor" + i, enabledExpressions[i].Color.ToString());
            }
        }

        #endregion

        #region Measurements

        /// <summary>
        /// Deletes the measurement keys under one expression, e.g. DC_Variable2_Measurement0_Type,
        /// _Enabled, _Name, and DC_Variable2_Measurement0_ParameterValue0 with ParameterName0. The
        /// outer loop keys off each measurement's _Type and the inner loop off each ParameterValue;
        /// both stop at the first index RemoveParam reports as not removed.
        /// </summary>
        private static void RemoveMeasurements(ref string config, string paramVariableN, int variableIndex)
        {
            int i = 0;

            while (Utils.RemoveParam(ref config, paramVariableN + variableIndex + "_Measurement" + i + "_Type"))
            {
                string namePrefix = paramVariableN + variableIndex + "_Measurement" + i + "_";

                Utils.RemoveParam(ref config, namePrefix + "Enabled");
                Utils.RemoveParam(ref config, namePrefix + "Name");

                int n = 0;
                while (Utils.RemoveParam(ref config, namePrefix + "ParameterValue" + n))
                {
                    Utils.RemoveParam(ref config, namePrefix + "ParameterName" + n);
                    n++;
                }

                i++;
            }
        }

        /// <summary>
        /// Replaces expression.Measurements from the keys under paramVariableN+variableIndex. A
        /// measurement is loaded while its _Type key exists, and each of its parameters while its
        /// ParameterValue key exists. The measurement is added to the list before its parameters
        /// are read; the parameters are then appended to that same object.
        /// </summary>
        private static void LoadMeasurements(ref string config, string paramVariableN, int variableIndex,
            OutputExpression expression)
        {
            expression.Measurements.Clear();

            int i = 0;

            while (Utils.ParamExists(config, paramVariableN + variableIndex + "_Measurement" + i + "_Type"))
            {
                string namePrefix = paramVariableN + variableIndex + "_Measurement" + i + "_";

                var measurementModel = new Measurement(string.Empty, string.Empty);

                Utils.GetOrSetParam(ref config, namePrefix + "Enabled", measurementModel.Enabled, x => measurementModel.Enabled = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, namePrefix + "Name", measurementModel.Name, x => measurementModel.Name = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, namePrefix + "Type", measurementModel.Type, x => measurementModel.Type = x, ParamSaveLoadType.Load);

                expression.Measurements.Add(measurementModel);

                int n = 0;

                while (Utils.ParamExists(config, namePrefix + "ParameterValue" + n))
                {
                    var paramModel = new MeasurementParameter(string.Empty, string.Empty);

                    Utils.GetOrSetParam(ref config, namePrefix + "ParameterName" + n, paramModel.Name, x => paramModel.Name = x, ParamSaveLoadType.Load);
                    Utils.GetOrSetParam(ref config, namePrefix + "ParameterValue" + n, paramModel.Value, x => paramModel.Value = x, ParamSaveLoadType.Load);

                    measurementModel.Parameters.Add(paramModel);
                    n++;
                }

                i++;
            }
        }

        /// <summary>
        /// Writes each measurement and its parameters by position and does no clearing of its own;
        /// that is left to RemoveMeasurements in the removal loop of SaveAnalysisModelExpressions.
        /// Example: the second parameter of the first measurement of DC expression 3 goes to
        /// DC_Variable3_Measurement0_ParameterName1 and DC_Variable3_Measurement0_ParameterValue1.
        /// </summary>
        private static void SaveMeasurements(ref string config, string paramVariableN, int variableIndex, OutputExpression expression)
        {
            for (int i = 0; i < expression.Measurements.Count; i++)
            {
                Measurement meas = expression.Measurements[i];
                string prefix = paramVariableN + variableIndex + "_Measurement" + i + "_";

                Utils.GetOrSetParam(ref config, prefix + "Enabled", meas.Enabled, x => meas.Enabled = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, prefix + "Name", meas.Name, x => meas.Name = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, prefix + "Type", meas.Type, x => meas.Type = x, ParamSaveLoadType.Save);

                for (int j = 0; j < meas.Parameters.Count; j++)
                {
                    MeasurementParameter param = meas.Parameters[j];

                    Utils.GetOrSetParam(ref config, prefix + "ParameterName" + j, param.Name, x => param.Name = x, ParamSaveLoadType.Save);
                    Utils.GetOrSetParam(ref config, prefix + "ParameterValue" + j, param.Value, x => param.Value = x, ParamSaveLoadType.Save);
                }
            }
        }

        #endregion

        #region Measurement Histo Info

        /// <summary>
        /// Rebuilds MeasHistoInfoList; the entry at index k is loaded while the key made of stem,
        /// expression index, _MeasurementHisto_Name and k exists, even if it is empty. Each new
        /// info object is added to the list first and then filled by SetMeasurementHistoInfoN in
        /// load mode.
        /// </summary>
        private static void LoadMeasurementHistoInfo(ref string config, string paramVariableN, int variableIndex, OutputExpression expression)
        {
            expression.MeasHistoInfoList.Clear();

            int infoIndex = 0;
            string paramPrefix = paramVariableN + variableIndex + "_";

            while (Utils.ParamExists(config, paramPrefix + "MeasurementHisto_Name" + infoIndex))
            {
                var infoModel = new MeasurementHistoInfo();

                expression.MeasHistoInfoList.Add(infoModel);

                SetMeasurementHistoInfoN(ref config, paramPrefix, infoIndex, infoModel, ParamSaveLoadType.Load);

                infoIndex++;
            }
        }

        /// <summary>
        /// Writes each histogram entry at its list position; entries beyond the new count were
        /// already removed by ClearMeasurementHistoInfo earlier in the save.
        /// </summary>
        private static void SaveMeasurementHistoInfo(ref string config, string paramVariableN, int variableIndex, OutputExpression expression)
        {
            string paramPrefix = paramVariableN + variableIndex + "_";

            for (int i = 0; i < expression.MeasHistoInfoList.Count; i++)
            {
                MeasurementHistoInfo info = expression.MeasHistoInfoList[i];

                SetMeasurementHistoInfoN(ref config, paramPrefix, i, info, ParamSaveLoadType.Save);
            }
        }

        /// <summary>
        /// Removes histogram keys index by index, driven by the _Name key, stopping at the first
        /// index where that key cannot be removed.
        /// </summary>
        private static void ClearMeasurementHistoInfo(ref string config, string paramVariableN, int variableIndex)
        {
            string paramPrefix = paramVariableN + variableIndex + "_";
            int infoIndex = 0;

            while (Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_Name" + infoIndex))
            {
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_ChartId" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_MeasNum" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_Units" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_Plot" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_Axis" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_Color" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementHisto_BinsNumber" + infoIndex);

                infoIndex++;
            }
        }

        /// <summary>
        /// One mapping serves both directions, so load and save use the same eight key names.
        /// Example: prefix DC_Variable1_ and index 0 give DC_Variable1_MeasurementHisto_ChartId0
        /// through DC_Variable1_MeasurementHisto_BinsNumber0.
        /// </summary>
        private static void SetMeasurementHistoInfoN(ref string config, string prefix, int index, MeasurementHistoInfo info, ParamSaveLoadType saveLoadType)
        {
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_ChartId" + index, info.ChartId, x => info.ChartId = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_MeasNum" + index, info.MeasNum, x => info.MeasNum = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_Name" + index, info.Name, x => info.Name = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_Units" + index, info.Units, x => info.Units = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_Plot" + index, info.Plot, x => info.Plot = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_Axis" + index, info.Axis, x => info.Axis = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_Color" + index, info.Color, x => info.Color = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementHisto_BinsNumber" + index, info.BinsNumber, x => info.BinsNumber = x, saveLoadType);
        }

        #endregion

        #region Measurement Plot Info

        /// <summary>
        /// Unlike the histogram loader, this loop needs a non-empty MeasurementPlot_Name value, so
        /// the first plot entry whose name is empty or missing ends the list. Each entry's own
        /// parameter list is loaded right after its fields.
        /// </summary>
        private static void LoadMeasurementPlotInfo(ref string config, string paramVariableN, int variableIndex, OutputExpression expression)
        {
            expression.MeasPlotInfoList.Clear();

            int infoIndex = 0;
            string paramPrefix = paramVariableN + variableIndex + "_";

            while (Utils.IsParamValueNotEmpty(config, paramPrefix + "MeasurementPlot_Name" + infoIndex))
            {
                var infoModel = new MeasurementPlotInfo();

                expression.MeasPlotInfoList.Add(infoModel);

                SetMeasurementPlotInfoN(ref config, paramPrefix, infoIndex, infoModel, ParamSaveLoadType.Load);
                LoadMeasurementPlotInfoParameters(ref config, paramPrefix, infoIndex, infoModel);

                infoIndex++;
            }
        }

        /// <summary>
        /// Writes each plot entry and then its parameter pairs under the same index.
        /// </summary>
        private static void SaveMeasurementPlotInfo(ref string config, string paramVariableN, int variableIndex, OutputExpression expression)
        {
            string paramPrefix = paramVariableN + variableIndex + "_";

            for (int i = 0; i < expression.MeasPlotInfoList.Count; i++)
            {
                MeasurementPlotInfo info = expression.MeasPlotInfoList[i];
                SetMeasurementPlotInfoN(ref config, paramPrefix, i, info, ParamSaveLoadType.Save);
                SaveMeasurementPlotInfoParameters(ref config, paramPrefix, i, info);
            }
        }

        /// <summary>
        /// Removes each plot entry's fields and its parameter pairs, driven by the _Name key, up to
        /// the first index where it cannot be removed.
        /// </summary>
        private static void ClearMeasurementPlotInfo(ref string config, string paramVariableN, int variableIndex)
        {
            string paramPrefix = paramVariableN + variableIndex + "_";
            int infoIndex = 0;
            while (Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_Name" + infoIndex))
            {
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_ChartId" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_MeasNum" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_Units" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_Plot" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_Axis" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_Color" + infoIndex);
                Utils.RemoveParam(ref config, paramPrefix + "MeasurementPlot_XAxis" + infoIndex);
                RemoveMeasurementPlotInfoParameters(ref config, paramPrefix, infoIndex);
                infoIndex++;
            }
        }

        /// <summary>
        /// Same pattern as the histogram mapping, with XAxis in place of BinsNumber.
        /// </summary>
        private static void SetMeasurementPlotInfoN(ref string config, string prefix, int index, MeasurementPlotInfo info, ParamSaveLoadType saveLoadType)
        {
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_ChartId" + index, info.ChartId, x => info.ChartId = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_MeasNum" + index, info.MeasNum, x => info.MeasNum = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_Name" + index, info.Name, x => info.Name = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_Units" + index, info.Units, x => info.Units = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_Plot" + index, info.Plot, x => info.Plot = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_Axis" + index, info.Axis, x => info.Axis = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_Color" + index, info.Color, x => info.Color = x, saveLoadType);
            Utils.GetOrSetParam(ref config, prefix + "MeasurementPlot_XAxis" + index, info.XAxis, x => info.XAxis = x, saveLoadType);
        }

        /// <summary>
        /// Parameter keys put the entry index before an underscore, unlike the entry's own fields.
        /// Example: prefix DC_Variable1_ and infoIndex 0 give
        /// DC_Variable1_MeasurementPlot_0_ParameterName2, whereas the name field is
        /// DC_Variable1_MeasurementPlot_Name0. Removal is driven by ParameterName.
        /// </summary>
        private static void RemoveMeasurementPlotInfoParameters(ref string config, string prefix, int infoIndex)
        {
            string namePrefix = prefix + "MeasurementPlot_" + infoIndex;
            int paramIndex = 0;
            while (Utils.RemoveParam(ref config, namePrefix + "_ParameterName" + paramIndex))
            {
                Utils.RemoveParam(ref config, namePrefix + "_ParameterValue" + paramIndex);
                paramIndex++;
            }
        }

        /// <summary>
        /// Clears and refills info.Parameters while the _ParameterName key for index n exists; the
        /// value key with the same n is read alongside it.
        /// </summary>
        private static void LoadMeasurementPlotInfoParameters(ref string config, string prefix, int infoIndex, MeasurementPlotInfo info)
        {
            info.Parameters.Clear();

            string namePrefix = prefix + "MeasurementPlot_" + infoIndex;

            int paramIndex = 0;
            while (Utils.ParamExists(config, namePrefix + "_ParameterName" + paramIndex))
            {
                var parameterModel = new MeasurementPlotInfoParameter();

                Utils.GetOrSetParam(ref config, namePrefix + "_ParameterName" + paramIndex, parameterModel.Name, x => parameterModel.Name = x, ParamSaveLoadType.Load);
                Utils.GetOrSetParam(ref config, namePrefix + "_ParameterValue" + paramIndex, parameterModel.Value, x => parameterModel.Value = x, ParamSaveLoadType.Load);

                info.Parameters.Add(parameterModel);

                paramIndex++;
            }
        }

        /// <summary>
        /// Writes name and value pairs at their list index without clearing;
        /// RemoveMeasurementPlotInfoParameters does that during the removal step of the save.
        /// </summary>
        private static void SaveMeasurementPlotInfoParameters(ref string config, string prefix, int infoIndex, MeasurementPlotInfo info)
        {
            string namePrefix = prefix + "MeasurementPlot_" + infoIndex;

            for (int i = 0; i < info.Parameters.Count; i++)
            {
                MeasurementPlotInfoParameter param = info.Parameters[i];

                Utils.GetOrSetParam(ref config, namePrefix + "_ParameterName" + i, param.Name, x => param.Name = x, ParamSaveLoadType.Save);
                Utils.GetOrSetParam(ref config, namePrefix + "_ParameterValue" + i, param.Value, x => param.Value = x, ParamSaveLoadType.Save);
            }
        }

        #endregion

        #region Measurement Sens Info

        /// <summary>
        /// Sensitivity info is a single optional entry stored with index suffix 0, so only the two
        /// keys ending in 0 are removed.
        /// </summary>
        private static void ClearMeasurementSensInfo(ref string config, string paramVariableN, int variableIndex)
        {
            string paramPrefix = paramVariableN + variableIndex + "_";
            Utils.RemoveParam(ref config, paramPrefix + "MeasurementSens_ChartId" + "0");
            Utils.RemoveParam(ref config, paramPrefix + "MeasurementSens_MeasNum" + "0");
        }

        /// <summary>
        /// Sets MeasSensInfo to null first, so an expression without sensitivity keys ends up with
        /// none. The info is created only if the MeasNum0 key holds a non-empty value, and ChartId0
        /// is then read as well.
        /// </summary>
        private static void LoadMeasurementSensInfo(ref string config, string paramVariableN, int variableIndex, OutputExpression expression)
        {
            expression.MeasSensInfo = null;

            string paramPrefix = paramVariableN + variableIndex + "_";

            if (!Utils.IsParamValueNotEmpty(config, paramPrefix + "MeasurementSens_MeasNum" + "0"))
            {
                return;
            }

            var infoModel = new MeasurementSensInfo();
            Utils.GetOrSetParam(ref config, paramPrefix + "MeasurementSens_ChartId" + "0", infoModel.ChartId, x => infoModel.ChartId = x, ParamSaveLoadType.Load);
            Utils.GetOrSetParam(ref config, paramPrefix + "MeasurementSens_MeasNum" + "0", infoModel.MeasNum, x => infoModel.MeasNum = x, ParamSaveLoadType.Load);

            expression.MeasSensInfo = infoModel;
        }

        /// <summary>
        /// A null MeasSensInfo writes nothing; the removal step has already deleted the old keys,
        /// so the saved config then has no sensitivity entry for this expression.
        /// </summary>
        private static void SaveMeasurementSensInfo(ref string config, string paramVariableN, int variableIndex, OutputExpression expression)
        {
            string paramPrefix = paramVariableN + variableIndex + "_";

            MeasurementSensInfo info = expression.MeasSensInfo;

            if (null == info)
            {
                return;
            }

            Utils.GetOrSetParam(ref config, paramPrefix + "MeasurementSens_ChartId" + "0", info.ChartId, x => info.ChartId = x, ParamSaveLoadType.Save);
            Utils.GetOrSetParam(ref config, paramPrefix + "MeasurementSens_MeasNum" + "0", info.MeasNum, x => info.MeasNum = x, ParamSaveLoadType.Save);
        }

        #endregion

        #region AnalysisType

        /// <summary>
        /// Linear and any value outside the three named cases give LIN, so the result is always
        /// DEC, OCT or LIN.
        /// </summary>
        public static string GetAcSweepTypeString(ACSweepType sweepType)
        {
            switch (sweepType)
            {
                case ACSweepType.Decade:
                    return "DEC";
                case ACSweepType.Octave:
                    return "OCT";
                case ACSweepType.Linear:
                default:
                    return "LIN";
            }
        }

        /// <summary>
        /// Converts stored text back using GetAcSweepTypeString as the mapping and Linear as the
        /// fallback argument.
        /// </summary>
        private static ACSweepType GetAcSweepTypeFromStringValue(string sweepType)
        {
            return Utils.GetEnumValueFromString(sweepType, ACSweepType.Linear, GetAcSweepTypeString);
        }

        /// <summary>
        /// P gives POL, Z gives ZER, and PZ or any other value gives PZ.
        /// </summary>
        public static string GetOperationPointPoleZeroAnalysisTypeString(OperationPointPoleZeroAnalysisType analysisType)
        {
            switch (analysisType)
            {
                case OperationPointPoleZeroAnalysisType.P:
                    return "POL";
                case OperationPointPoleZeroAnalysisType.Z:
                    return "ZER";
                case OperationPointPoleZeroAnalysisType.PZ:
                default:
                    return "PZ";
            }
        }

        /// <summary>
        /// Converts stored text back using GetOperationPointPoleZeroAnalysisTypeString as the
        /// mapping and PZ as the fallback argument.
        /// </summary>
        private static OperationPointPoleZeroAnalysisType GetOperationPointPoleZeroAnalysisTypeFromStringValue(string analysisType)
        {
            return Utils.GetEnumValueFromString(analysisType, OperationPointPoleZeroAnalysisType.PZ, GetOperationPointPoleZeroAnalysisTypeString);
        }

        /// <summary>
        /// Vol gives VOL; Cur and any other value give CUR.
        /// </summary>
        public static string GetOperationPointPoleZeroTransferFunctionTypeString(OperationPointPoleZeroTransferFunctionType analysisType)
        {
            switch (analysisType)
            {
                case OperationPointPoleZeroTransferFunctionType.Vol:
                    return "VOL";
                case OperationPointPoleZeroTransferFunctionType.Cur:
                default:
                    return "CUR";
            }
        }

        /// <summary>
        /// Converts stored text back using GetOperationPointPoleZeroTransferFunctionTypeString as
        /// the mapping and Cur as the fallback argument.
        /// </summary>
        private static OperationPointPoleZeroTransferFunctionType GetOperationPointPoleZeroTransferFunctionTypeFromStringValue(string analysisType)
        {
            return Utils.GetEnumValueFromString(analysisType, OperationPointPoleZeroTransferFunctionType.Cur, GetOperationPointPoleZeroTransferFunctionTypeString);
        }

        #endregion
    }
}
