/*
 * Turns view parameter strings into a key-value dictionary and names the keys and values used in
 * them. Parse splits the string on "|", then each piece on "=", and trims both sides.
 */
using System;
using System.Collections.Generic;

namespace Melnotro.Designer.InteractiveProperties.DataModel.Implementation.Helpers
{
   /// <summary>
   /// The helper class provides methods for processing view parameter strings
   /// of the form "Action=Show|DocKind=PCB|SetFocus=True|...".
   /// </summary>
   public static class ViewParamsParser
   {
      public static Dictionary<string, string> Parse(string parameters)
      {
         Dictionary<string, string> dict = new Dictionary<string, string>();

         // Null input is treated as empty, which yields a single empty piece and so an empty
         // dictionary.
         string[] pairs = (parameters ?? string.Empty).Split('|');
         foreach (string pair in pairs)
         {
            string[] values = pair.Split('=');
            // Pieces without exactly one "=", such as "Show" or "A=B=C", are dropped.
            if (values.Length == 2)
            {
               string key = values[0].Trim();
               // The first occurrence of a key wins, so "Mode=Dialog|Mode=Show" keeps "Dialog";
               // keys are compared case-sensitively.
               if (!dict.ContainsKey(key))
               {
                  dict.Add(key, values[1].Trim());
               }
            }
         }

         return dict;
      }

      public const string ParamValueMode = "Mode";
      public const string ParamValueModeDialog = "Dialog";
      public const string ParamValuePrepareProvider = "PrepareProvider";
      public const string ParamValueShow = "Show";
      public const string ParamValueToggle = "Toggle";
      public const string ParamValueWaitUntilComplete = "WaitUntilComplete";
      public const string ParamNameAction = "Action";
      public const string ParamNameDocKind = "DocKind";
      public const string ParamNameSetFocus = "SetFocus";
      public const string ParamNameTargetObject = "TargetObject";
      public const string ParamNameFocusTarget = "FocusTarget";
      public const string ParamNameFocusToOriginalDoc = "FocusToOriginalDoc";
      public const string ParamNameCustomTab = "CustomTab";
      public const string ParamNameIsPlacingPrimitive = "IsPlacingPrimitive";
   }
}
