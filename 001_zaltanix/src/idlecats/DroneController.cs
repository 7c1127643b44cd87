/*
 * Drives one tappable drone in the scene: DroneSystem shows and hides it, and on the first tap it
 * plays its death animation, adds quest and achievement progress and grants a prize. A black drone
 * adds cash after a one-second delay. A gold drone rolls between a cash popup and a gems popup,
 * and the gems amount comes from a server call. The tap handler, a coroutine and the server
 * callback share the flags isProcessing, _waitServer and _waitMenu. While isProcessing is true,
 * DroneSystem does not return the drone to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
	public class DroneController : MonoBehaviour
	{
        public enum eType {
            BLACK,
            GOLD
        }

        public enum eAction
        {
            Idle,
            Die,
        }

        //
        //COMPONENTS
        //
        public Animator animator;
        public eType type;
        public Transform cachedTransform;

        //
        //DYNAMIC
        //
        [HideInInspector] public eAction currentAction;
        /// <summary>
        /// DroneSystem counts this down each frame and returns the drone to the pool once it
        /// reaches zero while isProcessing is false.
        /// </summary>
        [HideInInspector] public float lifeTimeLeft;

        //
        //INJECT
        //
        [Inject]
        private DroneSystem _dronesystem;
        [Inject]
        private GameStaticModel _gameStaticModel;
        [Inject]
        private FarmSystem _farmSystem;
        [Inject]
        private GameController _gameController;
        [Inject]
        private zaltanix.ui.MenuProvider _menuProvider;
        [Inject]
        private DiContainer _zenject;
        [Inject]
        private MusicSystem _musicSystem;
        [Inject]
        private BadgesDispatcher _badgesDispatcher;

        //
        //PUBLIC
        //
        public bool isProcessing;

        //
        //PRIVATE
        //
        private bool _processed = false;

        //prizes
        double _prizeAmount = 0;
        /// <summary>
        /// Both flags must be false before the gems popup opens, so whichever finishes last, the
        /// server reply or the one-second delay, shows it.
        /// </summary>
        bool _waitServer = false;
        bool _waitMenu = false;

        /// <summary>
        /// Resets every per-use flag and the prize, because instances come from an object pool and
        /// may still hold state from an earlier spawn.
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            isProcessing = false;
            _processed = false;
            _waitServer = false;
            _waitMenu = false;
            _prizeAmount = 0;
        }

        /// <summary>
        /// Clears the same state as Show while deactivating the object.
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            isProcessing = false;
            _processed = false;
            _waitServer = false;
            _waitMenu = false;
            _prizeAmount = 0;
        }

        public void PlayAction(eAction action)
        {
            currentAction = action;

            // The trigger name is the enum name, so the Animator needs triggers named exactly Idle
            // and Die.
            string animName = action.ToString();
            TriggerAnim(animName);
        }

        private void TriggerAnim(string name)
        {
            animator.SetTrigger(name);
        }

        /// <summary>
        /// Both flags are needed: isProcessing is cleared once the prize step ends, but _processed
        /// stays true until Show or Hide, so a second tap on the same drone never grants a second
        /// prize.
        /// </summary>
        public void OnDroneClick()
        {
            //validar si esta procesando
            if (isProcessing || _processed) return;
            isProcessing = true;
            _processed = true;

            //mandar animacion        
            PlayAction(eAction.Die);

            _musicSystem.PlayDroneTap(type);

            // Cuts the remaining life to two seconds, the same as
            // DroneSystem.DIE_ANIMATION_DURATION, so the drone is cleared after the Die animation;
            // clearing still waits for isProcessing to drop.
            lifeTimeLeft = 2; //adelantamos timeout

            //mover esta agrupación para que no del error de indoor
            Vector3 pos = animator.gameObject.transform.position;
            pos.y = 0;
            cachedTransform.position = pos;

            _gameController.IncreaseQuestProgress(LocalQuestModel.eType.BIRD_CATCH_1, 1);
            _badgesDispatcher.IncrementAchievement("BIRD_CATCH",1);

            //sacar premio
            ClaimPrize();
        }

        #region PRIZES
        public void ClaimPrize()
        {
            // Static data is looked up by the enum name, so the drone ids in that data must be
            // BLACK and GOLD.
            DroneStaticModel droneModel = _gameStaticModel.GetDrone(type.ToString());

            switch (type)
            {
                case eType.BLACK:
                    _prizeAmount = CalculateCashPrize(droneModel);
                    StartCoroutine(WaitAndShowPrize(ShowGiftWidget));
                    break;
                case eType.GOLD:
                    // Example: with cash_probability 30, a roll of 20 gives the cash popup and a
                    // roll of 45 asks the server for gems.
                    float random0to100 = Random.Range(0f, 100f);
                    if (random0to100 <= droneModel.cash_probability)
                    {
                        _prizeAmount = CalculateCashPrize(droneModel);
                        StartCoroutine(WaitAndShowPrize(ShowChashVideoPopup));
                    }
                    else
                    {
                        // Both flags are raised before the coroutine and the server call start, so
                        // neither completion path can open the popup on its own.
                        _waitMenu = true;
                        _waitServer = true;
                        StartCoroutine(WaitAndShowPrize(TryShowGemsVideoPopup));
                        CallDroneKill call = _zenject.Resolve<CallDroneKill>();
                        // On failure only isProcessing is cleared; _waitServer stays true, so the
                        // gems popup never opens and DroneSystem can clear the drone.
                        call.Call((callObject) =>
                        {
                            _prizeAmount = ((CallDroneKill)callObject).prizeGems;
                            _waitServer = false;
                            TryShowGemsVideoPopup();
                        }, (callObject) =>
                        { 
                            //falla el call que se hace al server y no se puede otroragar el premio a casusa del create session
                            isProcessing = false;
                        });
                    }
                    break;
            }

        }

        /// <summary>
        /// Rolls 0 to 100 and walks the cumulative probabilities to pick a prize interval; if no
        /// running sum exceeds the roll, the index stays 0. Example: probabilities 50, 30, 20 and a
        /// roll of 65 give sums 50 then 80, so index 1 is chosen. A multiplier drawn between that
        /// interval's min_amount and max_amount scales the farm's money earnings, then the crow
        /// bonus applies: 1000 earnings, multiplier 2.5 and bonus 0.1 give 1000 × 2.5 × 1.1 = 2750.
        /// </summary>
        private double CalculateCashPrize(DroneStaticModel droneStaticModel)
        {
            double moneyBase = _farmSystem.GetMoneyEarningsWithMinimum();

            float cashRandom = Random.Range(0f, 100f);
            float prbabilitiesIntervalAcc = 0;
            int prizeIntervalIndex = 0;
            for (int i = 0; i < droneStaticModel.probabilities.Length; i++)
            {
                prbabilitiesIntervalAcc += droneStaticModel.probabilities[i];
                if (cashRandom < prbabilitiesIntervalAcc)
                {
                    prizeIntervalIndex = i;
                    break;
                }
            }
            float minAmount = droneStaticModel.min_amount[prizeIntervalIndex];
            float maxAmount = droneStaticModel.max_amount[prizeIntervalIndex];
            float bonusMultiplier = Random.Range(minAmount, maxAmount);

            //then adds the Crow Bonuess
            float crowBonusMultiplier = 1 + _gameController.model.crowRewardBonusMultiplier;

            return moneyBase * bonusMultiplier * crowBonusMultiplier;
        }

        /// <summary>
        /// Black drone path: the cash goes into the player's money first, then the gift widget
        /// shows the same amount.
        /// </summary>
        private void ShowGiftWidget() 
        {
            _gameController.model.AddMoney(_prizeAmount);
            var mainMenu = _menuProvider.GetMenuNow<MainMenu>("MainMenu");
            mainMenu.birdGiftWidget.SetMoney(_prizeAmount);
            mainMenu.birdGiftWidget.Show();
            _musicSystem.PlayUISound("ui_coins_quak");
            isProcessing = false;
        }

        /// <summary>
        /// Only hands the amount to the popup; this method adds no money itself.
        /// </summary>
        private void ShowChashVideoPopup()
        {
            var videoPopup = _menuProvider.GetMenuNow<BirdVideoPopup>("BirdVideoPopup");
            videoPopup.SetGift(BirdVideoPopup.eGiftType.GOLD, _prizeAmount);
            videoPopup.Show();
            isProcessing = false;
        }

        private void TryShowGemsVideoPopup()
        {
            if (!_waitServer && !_waitMenu)
            {
                ShowGemsVideoPopup();
            }
        }

        private void ShowGemsVideoPopup()
        {
            var videoPopup = _menuProvider.GetMenuNow<BirdVideoPopup>("BirdVideoPopup");
            videoPopup.SetGift(BirdVideoPopup.eGiftType.GEMS, _prizeAmount);
            videoPopup.Show();
            isProcessing = false;
        }

        /// <summary>
        /// Holds _waitMenu for one second of scaled game time, then runs the given show method.
        /// </summary>
        IEnumerator WaitAndShowPrize(System.Action showAction)
        {
            _waitMenu = true;
            yield return new WaitForSeconds(1);
            _waitMenu = false;
            showAction.Invoke();
        }
        #endregion

    }
}
