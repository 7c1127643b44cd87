/*
 * Controls one animated worker. PlayAction records the current eAction and fires an Animator
 * trigger named exactly like that enum member. The Enable and Disable item methods toggle entries
 * of items to show the tool a pose needs. Public fields hold the farm, crop and target spot the
 * caller assigns, and Disable only clears those model references.
 */
using UnityEngine;

namespace zaltanix.idlecats {
    /// <summary>
    /// Inside this namespace the name resolves to this class, not UnityEngine.CharacterController,
    /// despite the using directive.
    /// </summary>
    public class CharacterController : MonoBehaviour
    {
        public enum eType
        {
            FARMER,
            MANAGER,
            MAYOR,
            MECHANIC,
            SCIENTIST
        }

        public enum eAction
        {
            Idle,
            Break1,
            Break2,
            Work,
            Work1,
            Work2,
            Run,
            Tired
        }

        public GameObject[] items;
        public Animator animator;
        public eType type;

        public Transform cachedTransform;

        [HideInInspector]
        public float timeLeft;

        [HideInInspector]
        public eAction currentAction;

        // Model
		
		[HideInInspector]
		public GameFarmModel currentFarm;
		[HideInInspector]
		public GameCropModel currentCrop;

        [HideInInspector]
        public FarmModel farmModel;

        [HideInInspector]
        public Transform targetSpot;

        [HideInInspector]
        public bool isNormalDirection;

        public void Enable()
        {

        }

        public void Disable()
        {
            currentFarm = null;
            currentCrop = null;
            targetSpot = null;
            farmModel = null;
        }

        public void PlayAction(eAction action)
        {
            currentAction = action;
            // ToString gives the member name, so eAction.Work1 fires trigger "Work1"; renaming a
            // member means renaming the matching Animator trigger too.
            string actionName = action.ToString();
            TriggerAnim(actionName);
        }

        private void TriggerAnim(string name)
        {
            animator.SetTrigger(name);
        }

        public void EnableFarmerShovel()
        {
            // Slot meanings differ by type: for a farmer, slot 0 goes with the shovel method and
            // slot 1 with the watering can. Each method assumes items has enough entries for the
            // indices it touches.
            items[0].SetActive(true);
            items[1].SetActive(false);
        }

        public void EnableFarmerWateringCan()
        {
            items[0].SetActive(false);
            items[1].SetActive(true);
        }

        public void EnableManagerFolder()
        {
            items[0].SetActive(true);
            items[1].SetActive(false);
        }

        public void EnableManagerPhone()
        {
            items[0].SetActive(false);
            items[1].SetActive(true);
        }

        public void EnableMayorPhone()
        {
            items[0].SetActive(true);
        }

        public void DisableMayorPhone()
        {
            items[0].SetActive(false);
        }

        public void EnableMechanicWrench()
        {
            items[0].SetActive(true);
            items[1].SetActive(false);
        }

        public void EnableMechanicWrenchAnim()
        {
            items[0].SetActive(false);
            items[1].SetActive(true);
        }

        public void EnableScientistTestTubes()
        {
            // The scientist methods use three slots, so items must hold at least three entries for
            // that type.
            items[0].SetActive(false);
            items[1].SetActive(true);
            items[2].SetActive(true);
        }

        public void EnableScientistFolder()
        {
            items[0].SetActive(true);
            items[1].SetActive(false);
            items[2].SetActive(false);
        }

        public void DisableAll()
        {
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = items[i];
                item.SetActive(false);
            }
        }
    }
}
