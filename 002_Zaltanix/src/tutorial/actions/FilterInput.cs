/*
 * A tutorial FSM action that restricts input on the owner TutorialController's input module to the
 * named objects, forwards touch results as FSM events, and then finishes at once.
 */
using HutongGames.PlayMaker;
using zaltanix.input;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Filters the input module events")]
	public class FilterInput : FsmStateAction
	{
		[Tooltip("GameObject name that can receive input and triggers the OnTouchHandled event (if \"\" all GameObjects can receive input)")]
		public FsmString clickableObject;
		[Tooltip("GameObject names  that can receive input but don't trigger events")]
		public FsmString[] clickableWithoutCallbackObjects;

		public override void Reset()
		{
			clickableObject = "fdsagdfhgfdhdgasd";
			clickableWithoutCallbackObjects = null;
		}
		public override void OnEnter()
		{
			TutorialController tutorialController = Owner.GetComponent<TutorialController>();
			FilteredInputModule inputModule = tutorialController.inputModule;
			inputModule.clickableObject = clickableObject.Value;
			// After Reset, clickableWithoutCallbackObjects is null, so the array must be filled in
			// on the action before the state is entered.
			string[] clickableObjects = new string[clickableWithoutCallbackObjects.Length];

			for (int i = 0; i < clickableWithoutCallbackObjects.Length; i++)
			{
				clickableObjects[i] = clickableWithoutCallbackObjects[i].Value;
			}

			inputModule.clickableWithoutCallbackObjects = clickableObjects;

			// These callbacks stay on the module after this state finishes, so OnTouchHandled and
			// OnTouchUnhandled keep reaching the FSM until UnfilterInput clears them.
			inputModule.onTouchUnhandled = () =>
			{
				Fsm.Event("OnTouchUnhandled");
			};
			inputModule.onTouchHandled = () =>
			{
				Fsm.Event("OnTouchHandled");
			};
			Finish();
		}
	}
}
