/*
 * Drives the animated characters placed on farms: farmers, managers, mayors, mechanics and
 * scientists. Enable builds runtime farm models from the map's farm layouts, copying each crop's
 * farmer spots into a fixed all-spots list and a mutable free-spots list. The Create methods then
 * load pooled character objects, bind them to a farm and crop model, place them and register them
 * in one shared list. Each UpdateSystem call ticks every registered character through a per-type
 * state machine driven by a timeLeft countdown and random picks of the next animation, with
 * farmers and mayors also walking between spots. Enable must run before any Create call, as they
 * index the farm models it builds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
	public class CharacterSystem
	{
		#region Injection

		/// <summary>
		/// Filled by Zenject field injection after construction, so these are null inside the
		/// constructor; _gameController supplies the map layout, the pooled asset library, the
		/// character container and research levels.
		/// </summary>
		[Inject]
		private GameController _gameController;

		[Inject]
		private GameStaticModel _gameStaticModel;

		[Inject]
		private FarmSystem _farmSystem;

		#endregion

		/// <summary>
		/// Every live character in creation order; each Create method appends here, UpdateSystem
		/// ticks them and RemoveCharacter takes them out.
		/// </summary>
		private List<CharacterController> _characters = new List<CharacterController>();

		/// <summary>
		/// One runtime model per map farm, in the map's farm order, looked up by a FarmModel's
		/// static type_index; null until Enable runs.
		/// </summary>
		private GameFarmModel[] _gameFarmModels;

		#region Constants

		/// <summary>
		/// Seconds of countdown a character stays Idle (farmers also Tired) before its state
		/// machine picks again.
		/// </summary>
		const float FARMER_IDLE_DURATION = 2.0f;
		const float MANAGER_IDLE_DURATION = 5.0f;
		const float MAYOR_IDLE_DURATION = 5.0f;
		const float MECHANIC_IDLE_DURATION = 5.0f;
		const float SCIENTIST_IDLE_DURATION = 5.0f;

		/// <summary>
		/// Walk speed in world units per second at animator speed 1; MoveCharacter multiplies it by
		/// the animator speed.
		/// </summary>
		const float FARMER_SPEED = 1.0f;

		/// <summary>
		/// Threshold on the farm's resistance percentage: a standing farmer plays Idle at or above
		/// it and Tired below it.
		/// </summary>
		const float TIRED_RESISTANCE_LIMIT = 0.1f;

		/// <summary>
		/// Farmer animator speed while the farm's tap multiplier is above 1; since countdown and
		/// walking scale with animator speed, it speeds both up too.
		/// </summary>
		const float MANAGER_TAP_ANIMATION_SPEED = 2.0f;

		/// <summary>
		/// Number of farmer model variants; CreateFarmer picks one numbered 1 to this value at
		/// random.
		/// </summary>
		const int FARMER_SKINS_COUNT = 5;

		#endregion

		public CharacterSystem()
		{
		}

		/// <summary>
		/// Returns the live list itself, so a caller that adds or removes entries changes what
		/// UpdateSystem ticks.
		/// </summary>
		public List<CharacterController> characters
		{
			get { return _characters; }
		}

		#region Enable

		/// <summary>
		/// Rebuilds _gameFarmModels from the map controller's farms, replacing any earlier models
		/// and their spot claims. Farmer spots go into two separate lists per crop: the all list
		/// stays fixed and is the template ResetGameFarmModel copies from, while the free list
		/// changes as farmers claim and release spots. Manager, mayor, mechanic and scientist spots
		/// are shared by reference with the map models, as they are only read.
		/// </summary>
		public void Enable()
		{
			MapFarmModel[] mapFarms = _gameController.mapController.farms;
			_gameFarmModels = new GameFarmModel[mapFarms.Length];
			for (int i = 0; i < mapFarms.Length; ++i)
			{
				MapFarmModel mapFarmModel = mapFarms[i];
				GameFarmModel gameFarmModel = new GameFarmModel();
				_gameFarmModels[i] = gameFarmModel;

				gameFarmModel.crops = new GameCropModel[mapFarmModel.crops.Length];
				for (int j = 0; j < mapFarmModel.crops.Length; ++j)
				{
					MapCropModel mapCropModel = mapFarmModel.crops[j];
					GameCropModel gameCropModel = new GameCropModel();
					gameFarmModel.crops[j] = gameCropModel;

					gameCropModel.freeFarmerSpotTransforms = new List<Transform>(mapFarmModel.crops.Length);
					gameCropModel.allFarmerSpotTransforms = new List<Transform>(mapFarmModel.crops.Length);
					for (int k = 0; k < mapCropModel.farmerSpotTransforms.Length; ++k)
					{
						Transform spotTransform = mapCropModel.farmerSpotTransforms[k];
						gameCropModel.freeFarmerSpotTransforms.Add(spotTransform);
						gameCropModel.allFarmerSpotTransforms.Add(spotTransform);
					}

					gameCropModel.managerSpotTransforms = mapCropModel.managerSpotTransforms;
				}

				gameFarmModel.mayorSpotTransforms = mapFarmModel.mayorSpotTransforms;
				gameFarmModel.mechanicSpotTransform = mapFarmModel.mechanicSpotTransform;
				gameFarmModel.scientistSpotTransform = mapFarmModel.scientistSpotTransform;
			}
		}

		#endregion

		#region Reset

		/// <summary>
		/// Refills every crop's free farmer spot list from its all-spots list in the original
		/// order, dropping the null markers left by CreateFarmer and any spots appended by walking
		/// farmers. Does nothing if Enable has not run or the farm's type_index is past the built
		/// models; characters already standing on spots are not touched.
		/// </summary>
		public void ResetGameFarmModel(FarmModel farmModel)
		{
			if (this._gameFarmModels != null && farmModel.staticModel.type_index < this._gameFarmModels.Length)
			{
				GameFarmModel gameFarmModel = this._gameFarmModels[farmModel.staticModel.type_index];
				for (int i = 0; i < gameFarmModel.crops.Length; ++i)
				{
					GameCropModel gameCropModel = gameFarmModel.crops[i];
					gameCropModel.freeFarmerSpotTransforms.Clear();
					for (int j = 0; j < gameCropModel.allFarmerSpotTransforms.Count; ++j)
					{
						Transform staticTransform = gameCropModel.allFarmerSpotTransforms[j];
						gameCropModel.freeFarmerSpotTransforms.Add(staticTransform);
					}
				}
			}
		}

		#endregion

		#region Update

		/// <summary>
		/// Ticks each registered character once, dispatching on its type; deltaTime is in seconds
		/// and feeds both countdowns and walking.
		/// </summary>
		public void UpdateSystem(float deltaTime)
		{
			for (int i = 0; i < _characters.Count; ++i)
			{
				CharacterController characterController = _characters[i];
				switch (characterController.type)
				{
					case CharacterController.eType.FARMER:
						RefreshFarmerAction(characterController, deltaTime);
						break;
					case CharacterController.eType.MANAGER:
						RefreshManagerAction(characterController, deltaTime);
						break;
					case CharacterController.eType.MAYOR:
						RefreshMayorAction(characterController, deltaTime);
						break;
					case CharacterController.eType.MECHANIC:
						RefreshMechanicAction(characterController, deltaTime);
						break;
					case CharacterController.eType.SCIENTIST:
						RefreshScientistAction(characterController, deltaTime);
						break;
				}
			}
		}

		#endregion

		#region On Sitemas callback

		/// <summary>
		/// Creates the mayor, mechanic and scientist for a farm when the matching research has a
		/// level above 0 and the farm holds no such character yet. Each Create method sets that
		/// farm reference itself, so repeated calls make no second one while the reference is set.
		/// </summary>
		public void CreateLaboratoryCharacters(FarmModel farmModel)
		{
			GameModel gameModel = _gameController.model;
			ResearchModel townHallResearchModel = gameModel.GetResearchByTemplateId("FRIEND_TOWNHALL");
			if (townHallResearchModel.level > 0 && farmModel.mayor == null)
			{
				CreateMayor(farmModel);
			}
			ResearchModel mechanicResearchModel = gameModel.GetResearchByTemplateId("MECHANIC");
			if (mechanicResearchModel.level > 0 && farmModel.mechanic == null)
			{
				CreateMechanic(farmModel);
			}
			ResearchModel scientistResearchModel = gameModel.GetResearchByTemplateId("SCIENTIFIC");
			if (scientistResearchModel.level > 0 && farmModel.scientist == null)
			{
				CreateScientist(farmModel);
			}
		}

		/// <summary>
		/// Spawns the crop's manager only when the farm produces plants (plantsIncreasePerMin above
		/// 0), then one farmer per count from GetNumFarmers with farmerIndex 0, 1, 2 and so on;
		/// each index must lie within the crop's free spot list.
		/// </summary>
		public void CreateCropCharacters(FarmModel farmModel, int cropIndex)
		{
			if (farmModel.plantsIncreasePerMin > 0)
			{
				CreateManager(farmModel, cropIndex);
			}
			int numFarmers = farmModel.GetNumFarmers();
			for (int k = 0; k < numFarmers; ++k)
			{
				CreateFarmer(farmModel, cropIndex, k);
			}
		}

		/// <summary>
		/// Unregisters the character and hands its game object back to the pool; the farm's mayor,
		/// mechanic or scientist reference and any spot it held are left as they are.
		/// </summary>
		public void RemoveCharacter(CharacterController characterController)
		{
			_characters.Remove(characterController);
			GameObjectPool.instance.unloadObject(characterController.gameObject, true, 0f);
		}

		#endregion

		#region Refresh actions

		/// <summary>
		/// Farmer countdown runs at animator speed, so at tap speed 2 a Work1 timer of 4.101 ends
		/// after about 2.05 real seconds.
		/// </summary>
		private void RefreshFarmerAction(CharacterController characterController, float deltaTime)
		{
			FarmModel farmModel = characterController.farmModel;
			characterController.timeLeft = Mathf.Max(characterController.timeLeft - deltaTime * characterController.animator.speed, 0f);
			// Active regime: the farm produces and has room for more plants or is tap-boosted.
			// Animator speed is set on every tick here, so it falls back to 1 as soon as the boost
			// ends.
			if (farmModel.plantsIncreasePerMin > 0d && (farmModel.plants < farmModel.maxPlants || farmModel.tapValueMultiplier > 1.0f))
			{
				if (farmModel.tapValueMultiplier > 1.0f)
				{
					characterController.animator.speed = MANAGER_TAP_ANIMATION_SPEED;
				}
				else
				{
					characterController.animator.speed = 1.0f;
				}

				// Idle or Tired with its time used up switches straight into work; after a work
				// clip ends the next pick may be work, standing or a walk.
				switch (characterController.currentAction)
				{
					case CharacterController.eAction.Tired:
					case CharacterController.eAction.Idle:
						if (characterController.timeLeft <= 0f)
						{
							ChooseRandomFarmerWork(characterController);
						}
						break;
					case CharacterController.eAction.Work1:
					case CharacterController.eAction.Work2:
						if (characterController.timeLeft <= 0f)
						{
							ChooseRandomFarmerAction(characterController);
						}
						break;
					// On arrival the farmer snaps to the target spot's exact position and
					// rotation, then starts work there.
					case CharacterController.eAction.Run:
						// move to next spot
						bool isMoving = MoveCharacter(characterController, deltaTime);
						if (!isMoving)
						{
							InitializeTransform(characterController.cachedTransform, characterController.targetSpot);
							ChooseRandomFarmerWork(characterController);
						}
						break;
				}
			}
			else
			{
				// Full or not producing but tap-boosted: every pick is one of the two work clips
				// or a walk, never standing.
				if (farmModel.tapValueMultiplier > 1.0f)
				{
					switch (characterController.currentAction)
					{
						case CharacterController.eAction.Tired:
						case CharacterController.eAction.Idle:
							if (characterController.timeLeft <= 0f)
							{
								ChooseRandomFarmerWorkOrMove(characterController);
							}
							break;
						case CharacterController.eAction.Work1:
						case CharacterController.eAction.Work2:
							if (characterController.timeLeft <= 0f)
							{
								ChooseRandomFarmerWorkOrMove(characterController);
							}
							break;
						case CharacterController.eAction.Run:
							// move to next spot
							bool isMoving = MoveCharacter(characterController, deltaTime);
							if (!isMoving)
							{
								InitializeTransform(characterController.cachedTransform, characterController.targetSpot);
								ChooseRandomFarmerWork(characterController);
							}
							break;
					}
				}
				else
				{
					// No production room and no boost: the farmer winds down. Idle has no exit
					// here, Tired turns into Idle once resistance reaches TIRED_RESISTANCE_LIMIT,
					// and finished work or walks end in standing.
					switch (characterController.currentAction)
					{
						case CharacterController.eAction.Idle:
							break;
						case CharacterController.eAction.Tired:
							if (characterController.farmModel.GetResistancePercentage() >= TIRED_RESISTANCE_LIMIT)
							{
								PlayFarmerIdle(characterController);
							}
							break;
						case CharacterController.eAction.Work1:
						case CharacterController.eAction.Work2:
							if (characterController.timeLeft <= 0f)
							{
								PlayFarmerStanding(characterController);
							}
							break;
						case CharacterController.eAction.Run:
							// move to next spot
							bool isMoving = MoveCharacter(characterController, deltaTime);
							if (!isMoving)
							{
								InitializeTransform(characterController.cachedTransform, characterController.targetSpot);
								PlayFarmerStanding(characterController);
							}
							break;
					}
				}
			}
		}

		/// <summary>
		/// Steps toward targetSpot by deltaTime * FARMER_SPEED * animator speed, clamped to the
		/// remaining distance so it never overshoots; for example 0.5 units away with deltaTime 0.1
		/// and speed 2, it moves 0.2. Returns false only when the character already stands exactly
		/// on the target, so arrival is reported on the call after the last step.
		/// </summary>
		private bool MoveCharacter(CharacterController characterController, float deltaTime)
		{
			Vector3 characterPosition = characterController.cachedTransform.position;
			Vector3 direction = characterController.targetSpot.position - characterPosition;
			float characterToTargetDistance = direction.magnitude;
			// Checking for a positive distance also keeps the normalising division from dividing
			// by zero.
			if (characterToTargetDistance > 0f)
			{
				direction = direction / characterToTargetDistance;
				float step = Mathf.Min(deltaTime * FARMER_SPEED * characterController.animator.speed, 
					characterToTargetDistance);
				Vector3 newPosition = characterPosition + direction * step;
				characterController.cachedTransform.position = newPosition;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Integer Random.Range excludes its upper bound, so each of the four outcomes has a
		/// one-in-four chance: Work1, Work2, standing, or a walk to another spot.
		/// </summary>
		private void ChooseRandomFarmerAction(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 4);
			switch (actionType)
			{
				case 0:
					PlayFarmerWork1(characterController);
					break;
				case 1:
					PlayFarmerWork2(characterController);
					break;
				case 2:
					PlayFarmerStanding(characterController);
					break;
				default:
					PlayFarmerRun(characterController);
					break;
			}
		}

		/// <summary>
		/// Three equal outcomes: Work1, Work2 or a walk; standing is not offered.
		/// </summary>
		private void ChooseRandomFarmerWorkOrMove(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 3);
			switch (actionType)
			{
				case 0:
					PlayFarmerWork1(characterController);
					break;
				case 1:
					PlayFarmerWork2(characterController);
					break;
				default:
					PlayFarmerRun(characterController);
					break;
			}
		}

		/// <summary>
		/// Work1 or Work2 with equal chance.
		/// </summary>
		private void ChooseRandomFarmerWork(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 2);
			switch (actionType)
			{
				case 0:
					PlayFarmerWork1(characterController);
					break;
				default:
					PlayFarmerWork2(characterController);
					break;
			}
		}

		/// <summary>
		/// The farmer stays in Work1 for 4.101 seconds of countdown, which RefreshFarmerAction
		/// scales by animator speed.
		/// </summary>
		private void PlayFarmerWork1(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Work1);
			characterController.timeLeft = 4.101f;
		}

		private void PlayFarmerWork2(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Work2);
			characterController.timeLeft = 3.9989998f;
		}

		/// <summary>
		/// Standing resolves by resistance: for example 0.05 is below TIRED_RESISTANCE_LIMIT and
		/// gives Tired, while 0.1 gives Idle.
		/// </summary>
		private void PlayFarmerStanding(CharacterController characterController)
		{
			if (characterController.farmModel.GetResistancePercentage() >= TIRED_RESISTANCE_LIMIT)
			{
				PlayFarmerIdle(characterController);
			}
			else
			{
				PlayFarmerTired(characterController);
			}
		}

		/// <summary>
		/// A walk ends by arrival, not by the timer, so timeLeft is zeroed. The new spot is claimed
		/// before the old one is appended back to the free list, so the farmer cannot pick the spot
		/// it is leaving. With no spot free the target stays the current spot, the walk ends on the
		/// next tick, and that spot is still appended to the free list.
		/// </summary>
		private void PlayFarmerRun(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Run);
			characterController.timeLeft = 0f;
			Transform targetSpot = GetFreeFarmerSpot(characterController);
			characterController.currentCrop.freeFarmerSpotTransforms.Add(characterController.targetSpot);
			characterController.targetSpot = targetSpot;
			characterController.cachedTransform.LookAt(targetSpot);
		}

		private void PlayFarmerIdle(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Idle);
			characterController.timeLeft = FARMER_IDLE_DURATION;
		}

		/// <summary>
		/// Tired shares FARMER_IDLE_DURATION with Idle; in the winding-down regime its exit depends
		/// on resistance, not on this timer.
		/// </summary>
		private void PlayFarmerTired(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Tired);
			characterController.timeLeft = FARMER_IDLE_DURATION;
		}

		/// <summary>
		/// Manager state machine with an unscaled countdown. Idle picks a break or work once its
		/// time runs out; when a break or work ends, the manager snaps to managerSpotTransforms[1]
		/// and idles for MANAGER_IDLE_DURATION, so each crop needs at least two manager spots.
		/// </summary>
		private void RefreshManagerAction(CharacterController characterController, float deltaTime)
		{
			characterController.timeLeft = Mathf.Max(characterController.timeLeft - deltaTime, 0f);
			switch (characterController.currentAction)
			{
				case CharacterController.eAction.Idle:
					if (characterController.timeLeft <= 0f)
					{
						ChooseRandomManagerAction(characterController);
					}
					break;
				case CharacterController.eAction.Break1:
				case CharacterController.eAction.Break2:
				case CharacterController.eAction.Work:
					if (characterController.timeLeft <= 0f)
					{
						Transform idleSpotTransform = characterController.currentCrop.managerSpotTransforms[1];
						InitializeTransform(characterController.cachedTransform, idleSpotTransform);
						characterController.PlayAction(CharacterController.eAction.Idle);
						characterController.timeLeft = MANAGER_IDLE_DURATION;
					}
					break;
			}
		}

		/// <summary>
		/// Three equal outcomes: Break1 for 6 s, Break2 for 8 s, or Work for 2.734 s; only Work
		/// moves the manager, snapping it to managerSpotTransforms[0] first.
		/// </summary>
		private void ChooseRandomManagerAction(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 3);
			switch (actionType)
			{
				case 0:
					characterController.PlayAction(CharacterController.eAction.Break1);
					characterController.timeLeft = 6f;
					break;
				case 1:
					characterController.PlayAction(CharacterController.eAction.Break2);
					characterController.timeLeft = 8f;
					break;
				default:
					Transform workSpotTransform = characterController.currentCrop.managerSpotTransforms[0];
					InitializeTransform(characterController.cachedTransform, workSpotTransform);
					characterController.PlayAction(CharacterController.eAction.Work);
					characterController.timeLeft = 2.734f;
					break;
			}
		}

		/// <summary>
		/// Mayor countdown scales with animator speed like the farmer's, though nothing here
		/// changes a mayor's animator speed. Idle always leads to Idle or Break1 and only the end
		/// of Break1 can start a walk, so every walk follows a break; after a walk the mayor snaps
		/// onto the spot and picks Idle or Break1.
		/// </summary>
		private void RefreshMayorAction(CharacterController characterController, float deltaTime)
		{
			FarmModel farmModel = characterController.farmModel;
			characterController.timeLeft = Mathf.Max(characterController.timeLeft - deltaTime * characterController.animator.speed, 0f);
			switch (characterController.currentAction)
			{
				case CharacterController.eAction.Idle:
					if (characterController.timeLeft <= 0f)
					{
						ChooseRandomMayorBreak(characterController);
					}
					break;
				case CharacterController.eAction.Break1:
					if (characterController.timeLeft <= 0f)
					{
						ChooseRandomMayorAction(characterController);
					}
					break;
				case CharacterController.eAction.Run:
					// move to next spot
					bool isMoving = MoveCharacter(characterController, deltaTime);
					if (!isMoving)
					{
						InitializeTransform(characterController.cachedTransform, characterController.targetSpot);
						ChooseRandomMayorBreak(characterController);
					}
					break;
			}
		}

		/// <summary>
		/// From the end of Break1: Idle, another Break1, or a walk to the next mayor spot, one in
		/// three each.
		/// </summary>
		private void ChooseRandomMayorAction(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 3);
			switch (actionType)
			{
				case 0:
					PlayMayorIdle(characterController);
					break;
				case 1:
					PlayMayorBreak(characterController);
					break;
				default:
					PlayMayorRun(characterController);
					break;
			}
		}

		private void ChooseRandomMayorBreak(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 2);
			switch (actionType)
			{
				case 0:
					PlayMayorIdle(characterController);
					break;
				default:
					PlayMayorBreak(characterController);
					break;
			}
		}

		private void PlayMayorIdle(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Idle);
			characterController.timeLeft = MAYOR_IDLE_DURATION;
		}

		private void PlayMayorBreak(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Break1);
			characterController.timeLeft = 6f;
		}

		/// <summary>
		/// Mayors claim no spots, unlike farmers; the target is just the next spot along the mayor
		/// path.
		/// </summary>
		private void PlayMayorRun(CharacterController characterController)
		{
			characterController.PlayAction(CharacterController.eAction.Run);
			characterController.timeLeft = 0f;
			Transform targetSpot = GetNextMayorSpot(characterController);
			characterController.targetSpot = targetSpot;
			characterController.cachedTransform.LookAt(targetSpot);
		}
		
		/// <summary>
		/// Walks the mayor spots back and forth: the index of the current targetSpot moves by one
		/// in the current direction and bounces at either end. With 4 spots, going forward from
		/// index 3 gives 4, past the end, so it goes to 2 and turns back; going backward from 0
		/// gives -1, so it goes to 1 and turns forward. At least two spots are needed for the
		/// bounce indexes to exist.
		/// </summary>
		private Transform GetNextMayorSpot(CharacterController characterController)
		{
			GameFarmModel gameFarmModel = characterController.currentFarm;

			Transform targetTransform;
			int index = gameFarmModel.GetMayorSpotIndex(characterController.targetSpot);
			if (characterController.isNormalDirection)
			{
				int nextIndex = index + 1;
				if (nextIndex >= gameFarmModel.mayorSpotTransforms.Length)
				{
					nextIndex = gameFarmModel.mayorSpotTransforms.Length - 2;
					characterController.isNormalDirection = false;
				}
				targetTransform = gameFarmModel.mayorSpotTransforms[nextIndex];
			}
			else
			{
				int nextIndex = index - 1;
				if (nextIndex < 0)
				{
					nextIndex = 1;
					characterController.isNormalDirection = true;
				}
				targetTransform = gameFarmModel.mayorSpotTransforms[nextIndex];
			}

			return targetTransform;
		}

		/// <summary>
		/// Mechanic state machine with an unscaled countdown: Idle picks a timed break or work, and
		/// any of those returns to Idle for MECHANIC_IDLE_DURATION. The mechanic never moves after
		/// CreateMechanic places it.
		/// </summary>
		private void RefreshMechanicAction(CharacterController characterController, float deltaTime)
		{
			characterController.timeLeft = Mathf.Max(characterController.timeLeft - deltaTime, 0f);
			switch (characterController.currentAction)
			{
				case CharacterController.eAction.Idle:
					if (characterController.timeLeft <= 0f)
					{
						ChooseRandomMechanicAction(characterController);
					}
					break;
				case CharacterController.eAction.Break1:
				case CharacterController.eAction.Break2:
				case CharacterController.eAction.Work:
					if (characterController.timeLeft <= 0f)
					{
						characterController.PlayAction(CharacterController.eAction.Idle);
						characterController.timeLeft = MECHANIC_IDLE_DURATION;
					}
					break;
			}
		}

		/// <summary>
		/// Break1 for 8 s, Break2 for 6 s, or Work for 5.2 s, one in three each.
		/// </summary>
		private void ChooseRandomMechanicAction(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 3);
			switch (actionType)
			{
				case 0:
					characterController.PlayAction(CharacterController.eAction.Break1);
					characterController.timeLeft = 8f;
					break;
				case 1:
					characterController.PlayAction(CharacterController.eAction.Break2);
					characterController.timeLeft = 6f;
					break;
				default:
					characterController.PlayAction(CharacterController.eAction.Work);
					characterController.timeLeft = 5.2f;
					break;
			}
		}

		/// <summary>
		/// Same cycle as the mechanic, idling for SCIENTIST_IDLE_DURATION and staying on the spot
		/// CreateScientist placed it on.
		/// </summary>
		private void RefreshScientistAction(CharacterController characterController, float deltaTime)
		{
			characterController.timeLeft = Mathf.Max(characterController.timeLeft - deltaTime, 0f);
			switch (characterController.currentAction)
			{
				case CharacterController.eAction.Idle:
					if (characterController.timeLeft <= 0f)
					{
						ChooseRandomScientistAction(characterController);
					}
					break;
				case CharacterController.eAction.Break1:
				case CharacterController.eAction.Break2:
				case CharacterController.eAction.Work:
					if (characterController.timeLeft <= 0f)
					{
						characterController.PlayAction(CharacterController.eAction.Idle);
						characterController.timeLeft = SCIENTIST_IDLE_DURATION;
					}
					break;
			}
		}

		/// <summary>
		/// Break1 and Break2 both last 8 s and Work 6 s, each picked one in three.
		/// </summary>
		private void ChooseRandomScientistAction(CharacterController characterController)
		{
			int actionType = UnityEngine.Random.Range(0, 3);
			switch (actionType)
			{
				case 0:
					characterController.PlayAction(CharacterController.eAction.Break1);
					characterController.timeLeft = 8f;
					break;
				case 1:
					characterController.PlayAction(CharacterController.eAction.Break2);
					characterController.timeLeft = 8f;
					break;
				default:
					characterController.PlayAction(CharacterController.eAction.Work);
					characterController.timeLeft = 6f;
					break;
			}
		}

		#endregion

		/// <summary>
		/// Picks a random non-null spot from the crop's free list and removes it, so no other
		/// farmer can pick it while it is held; with none free it returns the farmer's current
		/// targetSpot and removes nothing.
		/// </summary>
		private Transform GetFreeFarmerSpot(CharacterController characterController)
		{
			GameCropModel gameCropModel = characterController.currentCrop;
			List<Transform> freeSpots = gameCropModel.freeFarmerSpotTransforms.FindAll(spot => spot != null); // a null spot is one a farmer was placed on (CreateFarmer): not free
			if (freeSpots.Count == 0)
			{
				return characterController.targetSpot;
			}
			Transform spotTransform = freeSpots[UnityEngine.Random.Range(0, freeSpots.Count)];
			gameCropModel.freeFarmerSpotTransforms.Remove(spotTransform);
			return spotTransform;
		}

		#region CreateCharacters

		/// <summary>
		/// Loads a random farmer model numbered 1 to FARMER_SKINS_COUNT, registers it and binds it
		/// to the farm and crop. It is parented to the free spot at farmerIndex, placed on it with
		/// a 90 degree yaw and takes it as targetSpot; the slot is overwritten rather than removed,
		/// so later farmerIndex positions stay valid. It starts on a random work clip.
		/// </summary>
		public void CreateFarmer(FarmModel farmModel, int cropIndex, int farmerIndex)
		{
			string modelName = "Farmer_0" + UnityEngine.Random.Range(1, FARMER_SKINS_COUNT+1);
			CharacterController characterController = GameObjectPool.instance.loadObject(_gameController.referenceLibrary.pooledAssetReferenceModels, 
				modelName, true).GetComponent<CharacterController>();

			_characters.Add(characterController);
			characterController.type = CharacterController.eType.FARMER;
			GameFarmModel gameFarmModel = _gameFarmModels[farmModel.staticModel.type_index];
			characterController.currentFarm = gameFarmModel;
			GameCropModel gameCropModel = gameFarmModel.crops[cropIndex];
			characterController.currentCrop = gameCropModel;
			characterController.farmModel = farmModel;
			characterController.cachedTransform.SetParent(gameCropModel.freeFarmerSpotTransforms[farmerIndex]);
			characterController.cachedTransform.localPosition = Vector3.zero;
			characterController.cachedTransform.localEulerAngles = new Vector3(0f, 90f, 0f);
			characterController.targetSpot = gameCropModel.freeFarmerSpotTransforms[farmerIndex];
			gameCropModel.freeFarmerSpotTransforms[farmerIndex] = null;

			ChooseRandomFarmerWork(characterController);
		}

		/// <summary>
		/// Places the manager in the shared character container at managerSpotTransforms[2], facing
		/// spot 0, so the crop needs at least three manager spots. targetSpot is its own transform
		/// because managers never walk, and the zero-time refresh lets the state machine act on the
		/// controller's current action and timer at once.
		/// </summary>
		public void CreateManager(FarmModel farmModel, int cropIndex)
		{
			CharacterController characterController = GameObjectPool.instance.loadObject(_gameController.referenceLibrary.pooledAssetReferenceModels,
				"Manager_01", true).GetComponent<CharacterController>();
			
			_characters.Add(characterController);
			characterController.type = CharacterController.eType.MANAGER;
			GameFarmModel gameFarmModel = _gameFarmModels[farmModel.staticModel.type_index];
			characterController.currentFarm = gameFarmModel;
			GameCropModel gameCropModel = gameFarmModel.crops[cropIndex];
			characterController.currentCrop = gameCropModel;
			characterController.farmModel = farmModel;
			characterController.cachedTransform.SetParent(_gameController.mapController.characterContainer.transform);
			characterController.cachedTransform.position = gameCropModel.managerSpotTransforms[2].position;
			characterController.cachedTransform.LookAt(gameCropModel.managerSpotTransforms[0].position);
			characterController.targetSpot = characterController.cachedTransform;
			
			RefreshManagerAction(characterController, 0f);
		}
		
		/// <summary>
		/// Binds the mayor to crop 0, records it on the farm model so CreateLaboratoryCharacters
		/// makes no second one, starts it on mayor spot 1 facing spot 0, and uses its own transform
		/// as the first targetSpot that GetNextMayorSpot reads.
		/// </summary>
		public void CreateMayor(FarmModel farmModel)
		{
			CharacterController characterController = GameObjectPool.instance.loadObject(_gameController.referenceLibrary.pooledAssetReferenceModels,
				"Mayor_01", true).GetComponent<CharacterController>();
			
			_characters.Add(characterController);
			characterController.type = CharacterController.eType.MAYOR;
			GameFarmModel gameFarmModel = _gameFarmModels[farmModel.staticModel.type_index];
			characterController.currentFarm = gameFarmModel;
			int cropIndex = 0;
			GameCropModel gameCropModel = gameFarmModel.crops[cropIndex];
			characterController.currentCrop = gameCropModel;
			characterController.farmModel = farmModel;
			farmModel.mayor = characterController;
			characterController.cachedTransform.SetParent(_gameController.mapController.characterContainer.transform);
			characterController.cachedTransform.position = gameFarmModel.mayorSpotTransforms[1].position;
			characterController.cachedTransform.LookAt(gameFarmModel.mayorSpotTransforms[0].position);
			characterController.targetSpot = characterController.cachedTransform;
			
			RefreshMayorAction(characterController, 0f);
		}
		
		/// <summary>
		/// Records the mechanic on the farm model and copies the position and rotation of the
		/// farm's mechanic spot; no crop is assigned, and the mechanic's refresh never reads one.
		/// </summary>
		public void CreateMechanic(FarmModel farmModel)
		{
			CharacterController characterController = GameObjectPool.instance.loadObject(_gameController.referenceLibrary.pooledAssetReferenceModels,
				"Mechanic_01", true).GetComponent<CharacterController>();

			_characters.Add(characterController);
			characterController.type = CharacterController.eType.MECHANIC;
			GameFarmModel gameFarmModel = _gameFarmModels[farmModel.staticModel.type_index];
			characterController.currentFarm = gameFarmModel;
			characterController.farmModel = farmModel;
			farmModel.mechanic = characterController;
			characterController.cachedTransform.SetParent(_gameController.mapController.characterContainer.transform);
			InitializeTransform(characterController.cachedTransform, gameFarmModel.mechanicSpotTransform);
			characterController.targetSpot = characterController.cachedTransform;
			
			RefreshMechanicAction(characterController, 0f);
		}
		
		/// <summary>
		/// Same setup as CreateMechanic, using the farm's scientist spot and scientist reference.
		/// </summary>
		public void CreateScientist(FarmModel farmModel)
		{
			CharacterController characterController = GameObjectPool.instance.loadObject(_gameController.referenceLibrary.pooledAssetReferenceModels,
				"Scientist_01", true).GetComponent<CharacterController>();

			_characters.Add(characterController);
			characterController.type = CharacterController.eType.SCIENTIST;
			GameFarmModel gameFarmModel = _gameFarmModels[farmModel.staticModel.type_index];
			characterController.currentFarm = gameFarmModel;
			characterController.farmModel = farmModel;
			farmModel.scientist = characterController;
			characterController.cachedTransform.SetParent(_gameController.mapController.characterContainer.transform);
			InitializeTransform(characterController.cachedTransform, gameFarmModel.scientistSpotTransform);
			characterController.targetSpot = characterController.cachedTransform;
			
			RefreshScientistAction(characterController, 0f);
		}

		/// <summary>
		/// Copies the reference's world position and rotation and sets local scale to 1; the parent
		/// is left unchanged, so a farmer stays parented to its first spot while it walks and snaps
		/// elsewhere.
		/// </summary>
		private void InitializeTransform(Transform cachedTransform, Transform referenceTransform)
		{
			cachedTransform.position = referenceTransform.position;
			cachedTransform.rotation = referenceTransform.rotation;
			cachedTransform.localScale = Vector3.one;
		}

		#endregion
	}
}
