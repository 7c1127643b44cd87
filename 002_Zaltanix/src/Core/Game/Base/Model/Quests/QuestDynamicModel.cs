/*
 * Mutable per-player quest state: goal progress arrays plus completion and claim flags. Each flag
 * is stored in a UniRx ReactiveProperty, so observers receive its value when they subscribe and
 * again when it changes. InitSubscriptions connects completion to the global message bus once per
 * instance.
 */
using System;
using Zaltanix.Core.Game.Base.Model.Quests.Events;
using Zaltanix.Kernel;
using UniRx;

namespace Zaltanix.Core.Game.Base.Model.Quests
{
	public class QuestDynamicModel
	{
		/// <summary>
		/// Guards InitSubscriptions so that repeated calls do not publish duplicate completion
		/// events.
		/// </summary>
		protected bool alreadySubscribed = false;

		public string id;
		public string template_id;
		public int start_time;
		public float[] progress;
		public string[] visual_progress;
		public int[] goal_start_amount;
		public bool[] goal_completed;

		private readonly ReactiveProperty<bool> _rxIsCompleted = new ReactiveProperty<bool>();
		public bool is_completed {
			get{ return _rxIsCompleted.Value; }
			set{ _rxIsCompleted.Value = value; }
		}

		private readonly ReactiveProperty<bool> _rxIsClaimed = new ReactiveProperty<bool>();
		public bool is_claimed {
			get{ return _rxIsClaimed.Value; }
			set{ _rxIsClaimed.Value = value; }
		}

		public void InitSubscriptions( IMessageBusGlobalSubscriber _messageBus )
		{
			if( alreadySubscribed == false )
			{
				alreadySubscribed = true;
				// ReactiveProperty sends its current value on subscribe, so a quest that is
				// already completed publishes the event immediately. The returned subscription is
				// not kept.
				_rxIsCompleted.Subscribe( ( newValue ) => {
					if( newValue )
					{
						// id is read when the event fires, not when the subscription is made, so a
						// later change to id is reflected.
						_messageBus.Notify( new EventQuestCompleted( id ) );
					}
				} );
			}
		}

		/// <summary>
		/// The callback runs at once with the current value and then on each later change; dispose
		/// the result to stop it.
		/// </summary>
		public IDisposable SubscribeToCompletion( Action<bool> onCompletion )
		{
			return _rxIsCompleted.Subscribe( onCompletion );
		}

		public IDisposable SubscribeToClaimed( Action<bool> onClaimed )
		{
			return _rxIsClaimed.Subscribe( onClaimed );
		}
	}
}
