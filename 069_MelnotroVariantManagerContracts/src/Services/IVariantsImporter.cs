using System.Threading.Tasks;
using Melnotro.VariantManager.Contracts.DataModel;
using Melnotro.VariantManager.Contracts.DataModel.Primitives.Loading;

namespace Melnotro.VariantManager.Contracts.Services
{
	/// <summary>
	/// Reads variant data from a project; the project is passed untyped.
	/// </summary>
	public interface IVariantsImporter
	{
		/// <summary>
		/// Возвращает информацию о выбранном варианте для группы - опции компонента.
		/// </summary>
		/// <param name="document"></param>
		/// <param name="project"></param>
		/// <param name="usePhysical">Если указан, данные запрашиваемого документа проекта<br/>
		/// будут получены из «контейнера» параметров физического «устройства»</param>
		/// <returns></returns>
		IGroupSelectedOptionMap ImportFromProject(IVariantManagerDocument document, object project, bool usePhysical = false);

		/// <summary>
		/// Выполняет синхронизацию данных между базой данных и репозиторием вариантов
		/// </summary>
		/// <param name="document"></param>
		/// <param name="project"></param>
		/// <returns></returns>
		Task SynchronizeData(IVariantManagerDocument document, object project);
	}
}
