/*
 * Registers the comment UI types with an Autofac container builder. The UI service, the panel view
 * model, the panel view and the form are single instances. Dialogs and item view models use
 * Autofac's default lifetime.
 */
using Autofac;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.UI.Models;
using Melnotro.Comments.UI.Utilities;
using Melnotro.Comments.UI.ViewModels;
using Melnotro.Comments.UI.Views;

namespace Melnotro.Comments.UI
{
    public class BootstrapperBuilder
    {
        /// <summary>
        /// The UI service, the panel and its form are single; every dialog and item view model is
        /// new per resolve.
        /// </summary>
        public static void Register(ContainerBuilder builder)
        {
            // Single instances share state: every resolve of the panel view gets the same panel
            // view model.
            builder.RegisterType<CommentUIService>().As<ICommentUIService>().SingleInstance();
            builder.RegisterType<CommentsPanelViewModel>().SingleInstance();
            builder.RegisterType<CommentsPanelView>().SingleInstance();
            builder.RegisterType<CommentsViewerPanelForm>().SingleInstance();

            // Without a lifetime call, Autofac builds a new instance on every resolve, so each
            // dialog starts with fresh state.
            builder.RegisterType<ThreadDetailsDialogViewModel>();
            builder.RegisterType<ThreadDetailsDialogView>();
            builder.RegisterType<CreateThreadDialogViewModel>();
            builder.RegisterType<CreateThreadDialogView>();
            builder.RegisterType<NotificationSettingsDialogView>();
            builder.RegisterType<RestoreDetachedCommentsDialogView>();

            builder.RegisterType<CommentThreadViewModel>();
            builder.RegisterType<CommentViewModel>();
            builder.RegisterType<MentionMemberViewModel>();
            builder.RegisterType<UserProfileViewModel>();
            builder.RegisterType<MemberMentionManagerViewModel>();
            builder.RegisterType<AssignMemberManagerViewModel>();
        }
    }
}
