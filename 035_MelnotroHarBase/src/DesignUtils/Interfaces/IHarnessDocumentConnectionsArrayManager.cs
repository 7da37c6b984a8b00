/*
 * Contract the auto-connector uses to bracket connection changes, drop an object's connections and
 * clear stored connections.
 */
using Melnotro.Sch.Layer2Base.Design;

namespace Melnotro.Har.Base.DesignUtils.Interfaces
{
	public interface IHarnessDocumentConnectionsArrayManager
	{
		void InitChangingProcess();
		void RemoveConnectionsByOwnerObjectId(Layer2Id ownerObjectId);
		void FinishChangingProcess();
		void ClearInternalArray();
	}
}
