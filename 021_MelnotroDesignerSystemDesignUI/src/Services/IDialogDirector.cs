// The dialog director contract that DialogDirector implements; it names DialogOptions and PopupOptions, so it stands beside them.
using Melnotro.Designer.SystemDesign.UI;

namespace Melnotro.Designer.SystemDesign.Services.DialogDirector
{
    /// <summary>
    /// Shows dialogs and popups chosen by type. The overloads optionally add a model, a width and
    /// height, or an options object; the model is handed to the dialog that is shown.
    /// </summary>
    public interface IDialogDirector
    {
        bool? ShowDialog(DialogType dialogType);

        bool? ShowDialog(DialogType dialogType, object model);

        bool? ShowDialog(DialogType dialogType, double width, double height);

        bool? ShowDialog(DialogType dialogType, object model, double width, double height);

        bool? ShowDialog(DialogType dialogType, DialogOptions options);

        bool? ShowDialog(DialogType dialogType, object model, DialogOptions options);

        /// <summary>
        /// Popups take PopupOptions rather than a width and height.
        /// </summary>
        bool? ShowPopup(PopupType popupType);

        bool? ShowPopup(PopupType popupType, object model);

        bool? ShowPopup(PopupType popupType, object model, PopupOptions popupOptions);

        /// <summary>
        /// The generic overloads mirror the bool? ones one for one, but return a typed result in
        /// place of the nullable bool.
        /// </summary>
        TResult ShowDialog<TResult>(DialogType dialogType);

        TResult ShowDialog<TResult>(DialogType dialogType, object model);

        TResult ShowDialog<TResult>(DialogType dialogType, double width, double height);

        TResult ShowDialog<TResult>(DialogType dialogType, object model, double width, double height);

        TResult ShowDialog<TResult>(DialogType dialogType, DialogOptions options);

        TResult ShowDialog<TResult>(DialogType dialogType, object model, DialogOptions options);

        TResult ShowPopup<TResult>(PopupType popupType);

        TResult ShowPopup<TResult>(PopupType popupType, object model);

        TResult ShowPopup<TResult>(PopupType popupType, object model, PopupOptions popupOptions);
    }
}
