using Melnotro.VariantManager.Contracts.DataModel;

namespace Melnotro.VariantManager.Contracts.Services
{
	/// <summary>
	/// Writes the variant repository's data to the given projects; the projects are passed untyped.
	/// </summary>
	public interface IVariantsExporter
	{
		/// <summary>
		/// Выполняет синхронизацию данных между репозиторием вариантов и базой данных
		/// </summary>
		/// <param name="document"></param>
		/// <param name="projects"></param>
		void ExportToProject(IVariantManagerDocument document, object projects);
	}
}
