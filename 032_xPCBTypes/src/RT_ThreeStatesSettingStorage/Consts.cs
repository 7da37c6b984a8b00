/*
 * Holds a shared read-only table that maps TThreeStatesSetting values to the text labels shown for
 * them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RT_ThreeStatesSettingStorage
{
    public class Consts
    { 
        /// <summary>
        /// The ReadOnlyDictionary wrapper stops callers from adding or replacing labels. Looking up
        /// a value with no entry here throws KeyNotFoundException.
        /// </summary>
        public static readonly IReadOnlyDictionary<TThreeStatesSetting, string> cThreeStatesSettingStrings = new ReadOnlyDictionary<TThreeStatesSetting, string>(new Dictionary<TThreeStatesSetting, string>
            {
                { TThreeStatesSetting.Custom, "Custom" },
                { TThreeStatesSetting.ON, "All - On" },
                { TThreeStatesSetting.OFF, "All - Off" },
            });
    }
}
