/*
 * Clears the tutorial input filters and touch callbacks on the owner's input module, either as an
 * FSM action or through the static Unfilter, which FinishTutorial also calls.
 */
using HutongGames.PlayMaker;
using zaltanix.input;

namespace zaltanix.tutorial.actions
{
	[ActionCategory("Tutorial")]
	[Tooltip("Removes the input module filters")]
	public class UnfilterInput : FsmStateAction
	{
		public override void Reset()
		{

		}
		public override void OnEnter()
		{
			TutorialController tutorialController = Owner.GetComponent<TutorialController>();
			FilteredInputModule inputModule = tutorialController.inputModule;
			Unfilter(inputModule);
			Finish();
		}

		public static void Unfilter(FilteredInputModule inputModule)
		{
			inputModule.clickableObject = null;
			inputModule.clickableWithoutCallbackObjects = null;
			inputModule.onTouchUnhandled = null;
			inputModule.onTouchHandled = null;
		}
	}
}
