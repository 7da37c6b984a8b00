/*
 * Saves or loads the global parameters as keys GlobalParam_Name0, GlobalParam_Value0 and so on,
 * one pair per list position.
 */
using BrivoMex.Common.DocumentViews.Models.Analysis.Settings;

namespace BrivoMex.Common.DocumentViews.Models.Config
{
    /// <summary>
    /// Maps the global parameters to and from numbered config entries.
    /// </summary>
    public static class GlobalParametersConfig
    {
        public static void SetGlobalParameters(ref string config, AdvancedSettingsModel model, ParamSaveLoadType saveLoadType)
        {
            if (saveLoadType == ParamSaveLoadType.Save)
            {
                // Removes old pairs from index 0 up to the first missing name key. A list that
                // shrank from 4 to 2 thus leaves no pairs 2 and 3 behind to be loaded back.
                for (int i = 0; Utils.RemoveParam(ref config, "GlobalParam_Name" + i); i++)
                {
                    Utils.RemoveParam(ref config, "GlobalParam_Value" + i);
                }
            }
            else
            {
                model.GlobalParameters.Clear();
                // Creates one blank parameter per consecutive name key; the loop below fills them.
                for (int i = 0; Utils.ParamExists(config, "GlobalParam_Name" + i); i++)
                {
                    model.GlobalParameters.Add(new GlobalParameter(string.Empty, string.Empty));
                }
            }
            for (int i = 0; i < model.GlobalParameters.Count; i++)
            {
                var parameter = model.GlobalParameters[i];
                Utils.GetOrSetParam(ref config, "GlobalParam_Name" + i, parameter.Name, x => parameter.Name = x, saveLoadType);
                Utils.GetOrSetParam(ref config, "GlobalParam_Value" + i, parameter.Value, x => parameter.Value = x, saveLoadType);
            }
        }
    }
}
