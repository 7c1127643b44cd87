using Zaltanix.Messaging;
using zaltanix.taskmanager;
using zaltanix.ui;
using zaltanix.ui.events;
using Zenject;

namespace zaltanix.idlecats {
	/// <summary>
	/// Sets event for when the back button is pressed and shows the popup
	/// </summary>
	public class TaskShowQuitDialog : Task {
		[Inject]
		private IMessageBus _messageBus;

		[Inject]
		protected MenuProvider _menuProvider;

		#region protected

		/// <inheritdoc/>
		protected override void DoStart() {
			// Complete is called right away, but this subscription is not removed here. Every
			// later EventShowQuitDialog still shows the popup.
			this._messageBus.Subscribe<EventShowQuitDialog>((ev) => {
				QuitPopup quitPopup = this._menuProvider.GetMenuNow<QuitPopup>("QuitPopup");
				quitPopup.Show();
			});


			Complete();
		}
		#endregion
	}
}
