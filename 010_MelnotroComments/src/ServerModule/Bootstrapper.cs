/*
 * Builds the Autofac container that the comments module resolves its services from. Project
 * settings, comment, user, connection and screenshot services are registered as single instances.
 * The data provider and UI layers then add their own registrations.
 */
using Autofac;
using Autofac.Builder;
using Melnotro.Comments.Contracts;
using Melnotro.Comments.Contracts.DataProvider;
using Melnotro.Comments.Contracts.Services;
using Melnotro.Comments.DataProvider;
using Melnotro.Comments.ServerModule.Adapters;
using Melnotro.Comments.ServerModule.DocumentComments;
using Melnotro.Comments.ServerModule.Services;
using Melnotro.Comments.ServerModule.Settings;
using Melnotro.Comments.UI;

namespace Melnotro.Comments.ServerModule
{
  public class Bootstrapper
  {
    public static IContainer Build()
    {
      var builder = new ContainerBuilder();

      builder.RegisterType<ProjectSettings>().As<IProjectSettings>().SingleInstance();
      builder.RegisterType<CommentServiceAdapter>().As<Rt_Comments.Interfaces.ICommentService>().SingleInstance();
      builder.RegisterType<CommentDocumentService>().As<ICommentDocumentService>().SingleInstance();
      builder.RegisterType<CommentAppService>().As<ICommentAppService>().SingleInstance();
      builder.RegisterType<UserManagerService>().As<IUserManagerService>().SingleInstance();
      builder.RegisterType<UserConnectionsProvider>().As<IUserConnectionsProvider>().SingleInstance();
      builder.RegisterType<DesignScreenshotService>().As<IDesignScreenshotService>().SingleInstance();
      // Registered without SingleInstance, so each resolution creates a new scheduler.
      builder.RegisterType<CurrentContextActionScheduler>().As<ICurrentContextActionScheduler>();
      // Registered as itself rather than through an interface; the module resolves it inside a
      // lifetime scope to clear or measure the cache.
      builder.RegisterType<CacheManager>();

      // These registrations come after the local ones; for a service registered twice, Autofac
      // resolves the later registration by default.
      Melnotro.Comments.DataProvider.BootstrapperBuilder.Register(builder);
      Melnotro.Comments.UI.BootstrapperBuilder.Register(builder);

      return builder.Build();
    }
  }
}
