/*
 * VCS migration validation outcomes with explicit values; None, which is zero, means no error.
 */
namespace Melnotro.ProjectDialogs.UI.ViewModels.VcsMigrationConfirmDialog
{
  public enum MigrateValidationError
  {
    None = 0,
    MoreThenOneProjectSelected = 1,
    TargetPathEmptyOrInvalid = 2,
    TargetPathInsideOrContainsAnotherRepository = 3
  }
}
