/*
 * Contracts for in-game and in-app purchase systems, both started through Zenject's
 * IInitializable. Each exposes its current model and the last purchase result. The file also
 * defines the result enum and the delegates that purchases report through.
 */
using zaltanix.corebase;
using System;
using Zenject;
using zaltanix.coreserver.calls.inapp;

namespace zaltanix.inapp
{

    public interface IInGameSystem : IInitializable
	{
		InGameStaticModel InGame { get; }

		PURCHASE_RESULT LastPurchaseResult { get; }

		void Purchase(InGameStaticModel inGame, string context, OnPurchase purchaseFinishedAction);
	}

	public interface IInAppSystem : IInitializable
	{
		InAppStaticModel InApp { get; }
		PURCHASE_RESULT LastPurchaseResult { get; }

		/// <summary>
		/// This overload reports only a PURCHASE_RESULT, while the overload below passes the whole
		/// CallInApp to its callback.
		/// </summary>
		[Obsolete("Purchase(InAppStaticModel, string, OnPurchase) method is deprecated, please use Purchase(InAppStaticModel, string, OnPurchaseEnds) instead.")]
		void Purchase(InAppStaticModel inApp, string context, OnPurchase purchaseFinishedAction);

		void Purchase(InAppStaticModel inApp, string context, OnPurchaseEnds onPurchaseEnds);
	}

	/// <summary>
	/// ERROR is 0, so an unset PURCHASE_RESULT reads as ERROR.
	/// </summary>
	public enum PURCHASE_RESULT
	{
		ERROR,
		IN_PROCESS,
		SUCCESS,
		CANCEL
	}

	public delegate void OnPurchase(PURCHASE_RESULT result);
 
	public delegate void OnInGamePurchaseEnds(CallInGame call);

	public delegate void OnPurchaseEnds(CallInApp call);
}
