using zaltanix.tutorial;
using UnityEngine;
using Zenject;

namespace zaltanix.tutorial
{
	// This installer is responsible for processing the TutorialController list from corebase
	// and creating from each tutorial progress id binded to the corresponding tutorial instance
	public class DITutorialControllersInstaller : MonoInstaller
	{
		public TutorialController[] tutorials;

		/// <summary>
		/// Each controller is bound under its progressId. For example, tutorialId Main is injected
		/// with Id tutorial_Main.
		/// </summary>
		public override void InstallBindings()
		{
			for (int i = 0; i < tutorials.Length; i++)
			{
				TutorialController tutorial = tutorials[i];
				string progressId = tutorial.progressId;
				Container.Bind<TutorialController>().WithId(progressId).FromInstance(tutorial);
			}
		}
	}
}
