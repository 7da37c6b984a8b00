/*
 * Command handlers for the host application that open the symbol wizard. The GetState handler
 * shows the command only for schematic library documents. Command_ShowSymbolWizard reads its
 * parameters, starts the SCH server if it is not running, and picks one of two wizard entry
 * points. With a TargetFileName parameter the wizard works on that file, with an optional
 * PinCount, and writes its outcome back as the Result parameter; without one, it works on the
 * current document.
 */
using DXP;
using SchLibGenerationTool.WpfView;

namespace SchLibGenerationTool
{
    public class Commands
    {
        private const string TargetFileNameParameter = "TargetFileName";
        private const string PinCountParameter = "PinCount";
        private const string ResultParameter = "Result";

        #region Generate Schematic Library

        public void GetState_ShowSymbolWizard(IServerDocumentView argContext, ref string argParameters, ref bool argEnabled, ref bool argChecked, ref bool argVisible, ref string argCaption, ref string argImageFile)
        {
            argVisible = argContext != null && Common.SchLib.SchLibHelper.IsSchLib(argContext.GetOwnerDocument());
        }

        public void Command_ShowSymbolWizard(IServerDocumentView view, ref string parameters)
        {
            string targetFileName = string.Empty;
            Utils.GetParamterValue(parameters, TargetFileNameParameter, ref targetFileName);

            // Stays true when a target file name is given; otherwise it takes the value
            // IsFilelessEditing reports for the current document.
            bool isVaultManaged = true;
            if (string.IsNullOrEmpty(targetFileName))
            {
                var doc = view.GetOwnerDocument();
                if (!Common.SchLib.SchLibHelper.IsSchLib(doc))
                {
                    Utils.ShowWarning("This is not a Schematic Library document");
                    return;
                }

                isVaultManaged = Common.SchLib.SchLibHelper.IsFilelessEditing(doc);
            }

            if (SCH.GlobalVars.SchServer == null)
            {
                GlobalVars.Client.StartServer("SCH");
            }

            string pinCountResult = string.Empty;
            Utils.GetParamterValue(parameters, PinCountParameter, ref pinCountResult);
            int targetPinCount;
            // A missing or non-numeric PinCount leaves specifyPin false, so null is passed instead
            // of a count.
            var specifyPin = int.TryParse(pinCountResult, out targetPinCount);

            var res = !string.IsNullOrEmpty(targetFileName) ? ViewLocator.ShowSymbolWizard(targetFileName, specifyPin ? (int?)targetPinCount : null) : ViewLocator.ShowSymbolWizard(isVaultManaged);

            if (!string.IsNullOrEmpty(targetFileName))
            {
                // The Result value is the wizard's boolean outcome, written as its ToString text.
                Utils.SetParamterValue(ref parameters, ResultParameter, res.ToString());
            }
        }

        #endregion
    }
}
