using System.Collections.Generic;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using Zaltanix.Core.Analytics;
using Zaltanix.RPG.Stats;
using zaltanix.core.model.character;
using zaltanix.corebase;
using Zenject;

namespace Tests
{
    public class ServicesTests
    {
        [Fact]
        public void ItemModifiersRaiseAndRestoreCharacterStats()
        {
            var template = JsonConvert.DeserializeObject<CharacterStaticModel>("{'id':'HERO','max_level':10,'hp':[100,200],'hp_curve':'HP'}");
            var leveling = new Dictionary<string, LevelingStaticModel> { { "HP", JsonConvert.DeserializeObject<LevelingStaticModel>("{'id':'HP','curve':[0,0.5,1]}") } };
            var data = new CharacterDynamicModel { id = "c1", level = 5, inventories = new string[0] };
            var character = new Character(template, data, leveling, new Dictionary<string, Inventory>());
            var item = new Item(JsonConvert.DeserializeObject<ItemStaticModel>("{'id':'SWORD','type':'ITEM','categories':[]}"),
                new ItemDynamicModel { id = "i1", stats_modified = new[] { "MAX_HP", "HP" }, stats_modified_values = new[] { "*0.5", "20" } });
            Assert.Equal(150f, character.GetStatValue(StatType.MAX_HP));

            character.EquipItem(item);
            Assert.Equal(225f, character.GetStatValue(StatType.MAX_HP));
            Assert.Equal(170f, character.GetStatValue(StatType.HP));

            character.UnEquipitem(item);
            Assert.Equal(150f, character.GetStatValue(StatType.MAX_HP));
            Assert.Equal(150f, character.GetStatValue(StatType.HP));
        }

        [Fact]
        public void FactoryParsesMultiplyAndAddModifiers()
        {
            var factory = new StatModifierFactory();
            var stat = new Stat(StatType.HP, 200f);
            var modifiers = new[] { factory.Parse("*0.5", StatType.HP, false), factory.Parse("30", StatType.HP, false) };
            Assert.IsType<MultiplyStatModifier>(modifiers[0]);
            Assert.IsType<AddStatModifier>(modifiers[1]);
            Assert.Same(StatModifier.NullModifier, factory.Parse("x", StatType.HP, false));

            foreach (var modifier in modifiers)
                stat.AddModifier(modifier);
            Assert.Equal(200f + 100f + 30f, stat.GetCurrentValue());
            Assert.Equal(200f, stat.GetBaseValue());

            stat.ClearModifiers();
            Assert.Equal(200f, stat.GetCurrentValue());
        }

        [Fact]
        public void GameAnalyticsProviderSendsResourceEvent()
        {
            var container = new DiContainer();
            container.BindInstance(ScriptableObject.CreateInstance<AnalyticsSettings>());
            container.Bind<IAnalyticsProvider>().To<GameAnalyticsProvider>().AsSingle();
            var provider = container.Resolve<IAnalyticsProvider>();

            Assert.True(provider.SendEvent(new ResourceEvent(ResourceEvent.EType.Substraction, "Research", "CROP_1", 40, "gems_2")));
            Assert.Contains("resource Sink gems 40 Research CROP_1", GameAnalytics.SentEvents);
        }
    }
}
