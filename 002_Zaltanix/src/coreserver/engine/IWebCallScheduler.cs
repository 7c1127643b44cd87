/*
 * Contract for a call queue: calls are added, taken one at a time to process, or cleared.
 */
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
	public interface IWebCallScheduler
	{
		void AddRequest(CallBase callToEnqueue);

		CallBase GetNextCallToProcess();

		void Clear();
	}
}
