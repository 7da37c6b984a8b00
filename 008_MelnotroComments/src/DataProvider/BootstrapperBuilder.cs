/*
 * Registers the comment data-provider types with an Autofac container builder, mapping each
 * implementation to the interface that other code resolves.
 */
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.DataProvider.Notifications;
using Melnotro.Comments.DataProvider.Repositories;
using Autofac;

namespace Melnotro.Comments.DataProvider
{
    public class BootstrapperBuilder
    {
        public static void Register(ContainerBuilder builder)
        {
            // SingleInstance makes the whole container share one comment service, and with it one
            // provider cache; the other registrations use Autofac's default of a new instance per
            // resolve.
            builder.RegisterType<CommentServiceInternal>()
                .As<ICommentServiceInternal>()
                .SingleInstance();
            builder.RegisterType<ProjectCommentServiceInternal>().As<IProjectCommentServiceInternal>();
            builder.RegisterType<CommentRepository>().As<ICommentRepository>();
            builder.RegisterType<ProjectLwTaskRepository>().As<IProjectLwTaskRepository>();
            builder.RegisterType<NotificationHandler>();
        }
    }
}
