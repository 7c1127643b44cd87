using Zaltanix.Core.Game.AssetsProviders;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace zaltanix.idlecats
{
    // A farm's bar on the main menu: its fruit, its plants, and a glow when a new fruit can be discovered or evolved.
    public class PlantBarWidget : MonoBehaviour
    {
        public RadioButton button;
        public Image fruitIcon;
        public TextMeshProUGUI nameLabel;
        public TextMeshProUGUI plantsLabel;
        public ParticleSystem addPlantsFx;
        public ParticleSystem evolutionFx;

        [Inject] private IAssetProvider _assetProvider;

        public FarmModel farmModel { get; private set; }

        public void SetFarmModel(FarmModel newFarmModel)
        {
            farmModel = newFarmModel;
            int typeIndex = farmModel.staticModel.type_index;
            int level = farmModel.dynamicModel.level;
            fruitIcon.sprite = _assetProvider.ProvideResourceByName<Sprite>(farmModel.staticModel.icon + "_evolution_" + level);
            nameLabel.text = Language.Get("FRUIT_" + typeIndex + "_" + level, "FRUITS");
            plantsLabel.text = farmModel.plants.ToDotSeparated();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            farmModel = null;
            HideEvolutionFx();
            gameObject.SetActive(false);
        }

        public void ShowEvolutionFx()
        {
            if (!evolutionFx.isPlaying)
            {
                evolutionFx.Play();
            }
        }

        public void HideEvolutionFx()
        {
            if (evolutionFx.isPlaying)
            {
                evolutionFx.Stop();
            }
        }
    }
}
