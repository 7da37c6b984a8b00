/*
 * Opens panels by sending command strings through DXP to the current view, and does nothing when
 * there is no view.
 */
using System;
using System.Text;

using RT_ClientServerInterface;

using SCHInterfaces;

namespace Melnotro.Sch.Base.Utils;

public static class IPPUtils
{
    public static void ShowPropertiesPanel(bool setFocus, bool setFocusToDocument, string targetObject, string mode = null)
    {
        var view = DXP.GlobalVars.Client.GetCurrentView();
        if (view == null)
            return;

        const string json = "InteractiveProperties:DisplayInteractivePropertiesPanel";
        // Options are joined with |, for example
        // Action=Show|SetFocus=True|FocusToOriginalDoc=False|Mode=Dialog; an empty target or mode
        // is left out.
        var builder = new StringBuilder("Action=Show");
        builder.Append($"|SetFocus={setFocus}");
        builder.Append($"|FocusToOriginalDoc={setFocusToDocument}");

        if (!string.IsNullOrEmpty(targetObject))
            builder.Append("|TargetObject=" + targetObject);

        if (!string.IsNullOrEmpty(mode))
            builder.Append("|Mode=" + mode);

        DXP.Utils.MessageRouterSendCommandToModule(json, builder, view);
    }

    public static void ShowPropertiesPanelModalDialog(IGraphicalObject graphicalObject)
    {
        var selectedObjects = graphicalObject.GetOwnerDocumentExt().GetState_SelectedObjects();
        // The selection is replaced inside one BeginUpdate/EndUpdate pair, so only the given
        // object is selected when the panel opens in Dialog mode with focus.
        selectedObjects.BeginUpdate();
        selectedObjects.Clear();
        graphicalObject.SetState_Selection(true);
        selectedObjects.EndUpdate();
        ShowPropertiesPanel(true, true, string.Empty, "Dialog");
    }

    public static void ShowCommentPanel()
    {
        var view = DXP.GlobalVars.Client.GetCurrentView();
        if (view == null)
            return;

        const string json = "Comments:ShowCommentsPanel";
        DXP.Utils.MessageRouterSendCommandToModule(json, string.Empty, view);
    }
}
