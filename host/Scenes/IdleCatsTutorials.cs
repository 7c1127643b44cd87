// The PlayMaker FSMs of the game scene's five tutorials, as the tutorial assets would hold them: the states and actions
// that the idlecats tutorial actions imply, in their order, on the GameObject of each IdleCatsTutorialController.
// Each tutorial starts from an empty state; its parts begin with a ProgressResumeStep (part k resumes while the saved
// progress is at most k, which the end of part k raises to k + 1) and set up what a restart in the middle needs again;
// a dialog waits for a tap (FilterInput "" and OnTouchHandled), a goal waits for what it asks; the last state finishes.
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;
using zaltanix.idlecats;
using zaltanix.tutorial.actions;

namespace Host
{
    public static class IdleCatsTutorials
    {
        public static void Build(GameController game, MapController map)
        {
            var farm = map.farms[0];
            Fsm(game.mainTutorial,
                Part(0, true), Dialog("MAIN_WELCOME"),
                Goal("MAIN_PLANT", farm.crops[0].cropTransform, SelectController.eType.CROP, new WaitUntilPlants { targetPlants = 10 }),
                Progress(1), Part(1, true), Dialog("MAIN_BUILD_CROP"),
                Goal("MAIN_BUILD_CROP", map.farmTransforms[0].Find("CropHut"), SelectController.eType.CROP_HUT, new WaitUntilCrop2Built()),
                Progress(2), Part(2, true), Dialog("MAIN_RESEARCH"),
                Goal("MAIN_RESEARCH", farm.laboratoryTransform, SelectController.eType.LABORATORY, new WaitUntilResearchPopupClosed()),
                Progress(3), Part(3, true), Dialog("MAIN_SHIPPING"),
                Goal("MAIN_SHIPPING", farm.vehicleTransforms[0].parent, SelectController.eType.SHIPPING_DEPOT, new WaitUntilShippingDepotPopupClosed()),
                Progress(4), Dialog("MAIN_END"), End());
            // Discover and evolve: the plant bar's button opens the EvolutionPopup (the only touch let through).
            Fsm(game.discoverTutorial, Part(0), Dialog("DISCOVER"), Touch("plantBarWidget0", 90),
                State(new HideUITutorialArrows(), new UnfilterInput(), new WaitUntilEvolutionPopupClosed()), End());
            Fsm(game.evolveTutorial, Part(0), Dialog("EVOLVE"), Touch("plantBarWidget0", 90),
                State(new HideUITutorialArrows(), new UnfilterInput(), new WaitUntilEvolved()), Dialog("EVOLVE_DONE"), End());
            Fsm(game.prestigeTutorial, Part(0), Dialog("PRESTIGE"),
                State(new HideDialog(), new UnfilterInput(), Arrow("prestigeButton", 90), new WaitUntilPrestige()), End());
            Fsm(game.endPrestigeTutorial, Part(0), Dialog("END_PRESTIGE"), End());
        }

        // The states in order: an empty start state, then each one, FINISHED (or, after a FilterInput, a tap) leading to the next.
        static void Fsm(IdleCatsTutorialController tutorial, params FsmStateAction[][][] parts)
        {
            if (tutorial.fsm != null && tutorial.fsm.gameObject != tutorial.gameObject) Object.DestroyImmediate(tutorial.fsm.gameObject);
            tutorial.fsm = tutorial.gameObject.AddComponent<PlayMakerFSM>();
            var fsm = tutorial.fsm.Fsm;
            fsm.Name = tutorial.tutorialId;
            FsmState previous = fsm.AddState("Start"), state = null;
            foreach (var actions in parts.SelectMany(p => p))
            {
                state = fsm.AddState(actions[0].GetType().Name + fsm.States.Length, actions);
                if (previous.Actions.Length > 0) fsm.AddTransition(previous, previous.Actions.Last() is FilterInput ? "OnTouchHandled" : "FINISHED", state);
                previous = state;
            }
        }

        static FsmStateAction[][] State(params FsmStateAction[] actions) => new[] { actions };

        // A point to resume from (a state of its own), then the setup of the tutorial's screen: no birds, the camera held (and in
        // the main tutorial the menus' buttons and the empty crops' dialogs hidden).
        static FsmStateAction[][] Part(int k, bool main = false) => new[]
        {
            new FsmStateAction[] { new ProgressResumeStep { tutorialStep = k, maxProgressLevel = k } },
            main ? new FsmStateAction[] { new PauseDrones(), new DisableCameraMovement(), new DisableTopMainMenuUI(), new DisableBottomMainMenuUI(), new DisableCropDialogs() }
                : new FsmStateAction[] { new PauseDrones(), new DisableCameraMovement() },
        };

        static FsmStateAction[][] Dialog(string key) =>
            State(new HideGoal(), new ShowDialog { dialogKey = key, dialogSound = "" }, new FilterInput { clickableObject = "", clickableWithoutCallbackObjects = new FsmString[0] });

        // A goal on the map: the camera moves over the target (a camera position), an arrow over it, only taps on it are taken,
        // until `wait` finishes.
        static FsmStateAction[][] Goal(string key, Transform target, SelectController.eType type, FsmStateAction wait) =>
            State(new HideDialog(), new UnfilterInput(), new ShowGoal { titleKey = key + "_TITLE", descriptionKey = key + "_GOAL" },
                new MoveCamera { targetPosition = target.position + Vector3.up * IdleCatsMap.CameraHeight, tweenDuration = 0.5f }, new ShowTutorialArrow { arrowPosition = target.position + Vector3.up * 2 },
                new FilterSelect { type = type, farmTypeIndex = 0 }, wait);

        static FsmStateAction[][] Progress(int level) => State(new HideGoal(), new HideTutorialArrows(), new UnfilterSelect(), new SetTutorialProgress { progressLevel = level });

        static ShowUITutorialArrow Arrow(string target, float angle) => new ShowUITutorialArrow { targetTransformName = target, arrowAngle = angle };

        // A UI element to touch: an arrow on it, and only touches on it let through; the touch leads to the next state.
        static FsmStateAction[][] Touch(string target, float angle) => State(new HideDialog(), Arrow(target, angle),
            new FilterInput { clickableObject = target, clickableWithoutCallbackObjects = new FsmString[0] });

        // The end: the menus, camera, touches and birds back (MainFinishTutorial), the progress completed (FinishTutorial).
        static FsmStateAction[][] End() => State(new HideDialog(), new HideGoal(), new EnableCropDialogs(), new MainFinishTutorial(), new FinishTutorial());
    }
}
