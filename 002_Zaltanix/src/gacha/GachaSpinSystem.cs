using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.gachas;
using Zenject;

namespace zaltanix.gacha
{
	// Spins a gacha spin (GachaSpinStaticModel id) in the server; CallSpinLaunch posts the prizes on the bus.
	public class GachaSpinSystem
	{
		[Inject] private CallFactory _callFactory;

		public void Spin(string spinId, Action<CallSpinLaunch> onOk, Action<CallSpinLaunch> onFail)
		{
			CallSpinLaunch call = _callFactory.Create<CallSpinLaunch>();
			call.spin = spinId;
			call.Call(
				(CallBase c) =>
				{
					if (onOk != null)
					{
						onOk(c as CallSpinLaunch);
					}
				},
				(CallBase c) =>
				{
					if (onFail != null)
					{
						onFail(c as CallSpinLaunch);
					}
				});
		}
	}
}
