/*
 * Contract for an engine that takes CallBase calls to process and has separate init and stop
 * steps.
 */
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.engine
{
	public interface IWebCallEngine
	{
		void AddNewCall(CallBase newCall);

		void InitEngine();

		void Stop();
	}
}
