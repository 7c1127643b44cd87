/*
 * Contract for sales started through Zenject: purchase by id and refresh, each with success and
 * failure callbacks.
 */
using System;
using Zaltanix.Core.Game.Server.Calls.InApp.Sales;
using Zenject;

namespace zaltanix.inapp
{
	public interface ISalesSystem : IInitializable
	{
		void Purchase(string id, Action<CallPurchaseSale> onSuccess, Action onFailure);

		void Refresh(Action onSuccess, Action onFailure);

		void RefreshWarehouses();
	}
}
