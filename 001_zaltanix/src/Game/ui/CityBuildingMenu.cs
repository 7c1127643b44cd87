/*
 * Debug menu over BuildingSystem: a scroller lists current buildings, a dropdown lists building
 * template ids, and labels show timers, the selected building's stats, the last operation result
 * and the user's resource amounts. Initialize must run first; it hooks the scroller to this class,
 * inits the building system and fills the controls. Every frame, Update advances the system's
 * time, finishes builds that have completed, updates boosts and rewrites the timer label. Clicking
 * a cell selects a building. Each button calls one BuildingSystem operation, shows its error code
 * and, on success, refreshes the labels or list that changed.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using zaltanix.ui;
using System.Collections.Generic;
using zaltanix.corebase;
using EnhancedUI.EnhancedScroller;
using Zenject;
using zaltanix.buildings;
using zaltanix.corebase.user;

namespace zaltanix.game.ui 
{
	public class CityBuildingMenu : BasicMenu, IEnhancedScrollerDelegate 
	{ 	
		public EnhancedScroller buildingsScroller;
		public BuildingCellView buildingsCellViewPrefab;

		public TMP_Dropdown templateIdDropdown;

		public TMP_Text timeLeftLabel;
		public TMP_Text statsLabel;
		public TMP_Text resultLabel;
		public TMP_Text resourcesLabel;

		[Inject] BuildingSystem _buildingSystem;
		[Inject] IGameStaticModel _gameStaticModel;
		[Inject] UserController _userController;
		[Inject(Id = "localUserView")] UserView _userView;
		
		/// <summary>
		/// Set only by cell clicks and cleared by Initialize or by a cancel that leaves a negative
		/// level; while it is null the per-building buttons report an error.
		/// </summary>
		Building _selectedBuilding;
		
		public void Initialize() 
		{
			// The scroller asks this class for cell counts and views, so the delegate is set
			// before ReloadData.
			buildingsScroller.Delegate = this;
			_selectedBuilding = null;
			_buildingSystem.Init();
			InitializeTemplateIdsDropdown();	
			buildingsScroller.ReloadData();
			timeLeftLabel.text = string.Empty;
			statsLabel.text = "NO BUILDING SELECTED";			
			resultLabel.text = string.Empty;
			RefreshResources();
		}
		
		private void Update() 
		{
			if(_buildingSystem != null)
			{
				_buildingSystem.UpdateTime();
				
				for(int i = 0; i < _buildingSystem.buildings.Count; ++i)
				{
					Building building = _buildingSystem.buildings[i];

					// Because of the else, a building still under construction is not checked for
					// boost that frame.
					if(building.IsBuilding && _buildingSystem.CheckBuildCompletion(building.Id))
					{
						FinishBuild(building);
					}
					else if(building.IsBoosted)
					{
						_buildingSystem.UpdateBoostState(building.Id);
					}
				}				
			}
			
			if(_selectedBuilding != null)
			{
				// Example output: "BUILD TIME LEFT: 12s, BOOST TIME LEFT: 0s" for a building under
				// construction and not boosted.
				string text = "BUILD TIME LEFT: ";

				if(_selectedBuilding.IsBuilding)
				{
					int remainingTime = _buildingSystem.CalculateBuildRemainingTime(_selectedBuilding.Id, _selectedBuilding.Level);
					text += remainingTime + "s";
				}
				else
				{
					text += "0s";
				}

				text += ", BOOST TIME LEFT: ";

				if(_selectedBuilding.IsBoosted)
				{
					int remainingBoostTime = _buildingSystem.CalculateRemainingBoostTime(_selectedBuilding.Id);
					text += remainingBoostTime + "s";
				}
				else
				{
					text += "0s";
				}

				timeLeftLabel.text = text;
			}
			else
			{
				timeLeftLabel.text = "NO BUILDING SELECTED";
			}
		}

		private void InitializeTemplateIdsDropdown()
		{
			templateIdDropdown.ClearOptions();
			
			List<string> buildingsTemplateIds = new List<string>();

			IEnumerable<string> buildingsKeys = _gameStaticModel.Buildings;
			foreach(string key in buildingsKeys)
			{
				BuildingStaticModel buildingStaticModel = _gameStaticModel.GetBuilding(key);
				// Option texts are the static building keys, which the create buttons later read
				// back as template ids.
				buildingsTemplateIds.Add(key);
			}

			templateIdDropdown.AddOptions(buildingsTemplateIds);
		}

		private void SetSelectedBuilding(Building building)
		{
			_selectedBuilding = building;
			RefreshStats();
		}

		private void RefreshStats()
		{
			if(_selectedBuilding == null)
			{
				statsLabel.text = "NO BUILDING SELECTED";				
			}
			else
			{
				statsLabel.text = _selectedBuilding.Id + ", template: " + _selectedBuilding.TemplateId + ", level: " + _selectedBuilding.Level; 
			}			
		}
		
		#region implementations of interface IEnhancedScrollerDelegate
		
		public int GetNumberOfCells(EnhancedScroller scroller) 
		{
			// Cell indices map straight onto _buildingSystem.buildings, so the scroller must be
			// reloaded whenever that list changes.
			return _buildingSystem.buildings.Count;
		}

		public float GetCellViewSize(EnhancedScroller scroller, int dataIndex) 
		{
			// Every cell has the same fixed size.
			return 200f;
		}

		public IEnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex) 
		{
			// The pooled view must be a BuildingCellView; otherwise the as cast gives null and the
			// next line throws.
			BuildingCellView cellView = scroller.GetCellView(buildingsCellViewPrefab) as BuildingCellView;
			cellView.name = "Cell " + dataIndex.ToString();

			Building building = _buildingSystem.buildings[dataIndex];

			cellView.SetData(building);
			// Clicking a cell hands its building to SetSelectedBuilding.
			cellView.SetCallback(SetSelectedBuilding);
			return cellView;
		}
		
		#endregion

		private void RefreshResources()
		{
			string resourcesText = string.Empty;
			IEnumerable<string> resourcesIds = _gameStaticModel.Resources;

			foreach(string resourceId in resourcesIds)
			{
				// A separator goes before every entry but the first, giving for example "a: 10, b:
				// 2".
				if(resourcesText.Length > 0)
				{
					resourcesText += ", ";
				}

				int resourceAmount = 0;
				resourceAmount = _userController.GetResourceAmount(resourceId);

				resourcesText += resourceId + ": " + resourceAmount;
			}

			resourcesLabel.text = resourcesText;
		}

		private void RefreshResultLabel(int error)
		{
			// BuildingsNone is the success code; any other value is printed as a number.
			if(error != ErrorCodes.BuildingsNone)
			{
				resultLabel.text = "ERROR: " + error;
			}
			else
			{
				resultLabel.text = "SUCCESS";
			}
		}

		private void FinishBuild(Building building)
		{
			int error = _buildingSystem.FinishBuild(building.Id, true);

			RefreshResultLabel(error);
			
			// Reference comparison: stats are redrawn only when the finished building is the one
			// selected.
			if(_selectedBuilding == building)
			{
				RefreshStats();
			}
		}

		#region Button Callbacks

		public void OnCreateButtonClick()
		{
			// The selected option's text is used as the template id, and a fresh instance id is
			// requested for it.
			string templateId = templateIdDropdown.options[templateIdDropdown.value].text;
			string newId = _buildingSystem.GetNewBuildingId(templateId);

			int error = _buildingSystem.Create(newId, templateId, true);
			RefreshResultLabel(error);

			// On failure, resources and the list are left untouched; only the result label
			// changes.
			if(error != ErrorCodes.BuildingsNone)
			{
				return;
			}
			
			RefreshResources();
			buildingsScroller.ReloadData();
		}

		public void OnCreateInstantlyButtonClick()
		{
			string templateId = templateIdDropdown.options[templateIdDropdown.value].text;
			string newId = _buildingSystem.GetNewBuildingId(templateId);

			int error = _buildingSystem.CreateInstantly(newId, templateId, true);
			RefreshResultLabel(error);

			if(error != ErrorCodes.BuildingsNone)
			{
				return;
			}
			
			RefreshResources();
			buildingsScroller.ReloadData();
		}

		public void OnBuildButtonClick()
		{
			if(_selectedBuilding == null)
			{
				resultLabel.text = "ERROR: NO BUILDING SELECTED";
				return;
			}

			int error = _buildingSystem.Build(_selectedBuilding.Id, _selectedBuilding.Level, true);
			RefreshResultLabel(error);

			if(error != ErrorCodes.BuildingsNone)
			{
				return;
			}
			
			RefreshResources();
			RefreshStats();
		}

		public void OnBuildInstantlyButtonClick()
		{
			if(_selectedBuilding == null)
			{
				resultLabel.text = "ERROR: NO BUILDING SELECTED";
				return;
			}

			int error = _buildingSystem.BuildInstantly(_selectedBuilding.Id, _selectedBuilding.Level, true);

			RefreshResultLabel(error);

			if(error != ErrorCodes.BuildingsNone)
			{
				return;
			}
			
			RefreshResources();
			RefreshStats();
		}

		public void OnCancelButtonClick()
		{
			if(_selectedBuilding == null)
			{
				resultLabel.text = "ERROR: NO BUILDING SELECTED";
				return;
			}

			int error = _buildingSystem.CancelBuild(_selectedBuilding.Id);
	
			RefreshResultLabel(error);

			if(error != ErrorCodes.BuildingsNone)
			{
				return;
			}

			// After a successful cancel, a negative level makes the menu drop the selection and
			// reload the list.
			if(_selectedBuilding.Level < 0)
			{
				_selectedBuilding = null;
				buildingsScroller.ReloadData();
			}
			
			RefreshResources();
			RefreshStats();
		}

		public void OnFinishBuildInstantlyButtonClick()
		{
			if(_selectedBuilding == null)
			{
				resultLabel.text = "ERROR: NO BUILDING SELECTED";
				return;
			}

			int error = _buildingSystem.FinishBuildInstantly(_selectedBuilding.Id, true);
	
			RefreshResultLabel(error);

			if(error != ErrorCodes.BuildingsNone)
			{
				return;
			}
			
			// Unlike the build buttons, this one does not refresh stats.
			RefreshResources();
		}

		public void OnCollectResourcesButtonClick()
		{
			if(_selectedBuilding == null)
			{
				resultLabel.text = "ERROR: NO BUILDING SELECTED";
				return;
			}

			// Returns the collected amount rather than an error code, so the result label is
			// written directly.
			int resources = _buildingSystem.CollectResources(_selectedBuilding.Id);

			BuildingStaticModel buildingStaticModel = _gameStaticModel.GetBuilding(_selectedBuilding.TemplateId);
			// The produced resource id is looked up per level, with Level used as the index into
			// resource_produced.
			string resourceProducedId = buildingStaticModel.resource_produced[_selectedBuilding.Level];
			resultLabel.text = "SUCCESS, resources collected: " + resources + ", resource id: " + resourceProducedId;
			RefreshResources();
		}

		public void OnBoostProductionButtonClick()
		{
			if(_selectedBuilding == null)
			{
				resultLabel.text = "ERROR: NO BUILDING SELECTED";
				return;
			}

			int error = _buildingSystem.BoostProduction(_selectedBuilding.Id);
			RefreshResultLabel(error);

			if(error != ErrorCodes.BuildingsNone)
			{
				return;
			}
			
			RefreshResources();
		}	

		#endregion
	}
}
