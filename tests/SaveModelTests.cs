using Newtonsoft.Json;
using Xunit;
using zaltanix.idlecats;

namespace Tests
{
    public class SaveModelTests
    {
        [Fact]
        public void StarterSaveHasOneFarmAndSurvivesJson()
        {
            var save = SaveModel.CreateStarterSave();
            save.boosterEndTimestamps[BoosterStaticModel.eBoosterId.BOLT_2] = 100;
            var back = JsonConvert.DeserializeObject<SaveModel>(JsonConvert.SerializeObject(save));
            Assert.Single(back.farms);
            Assert.Equal(new[] { 0 }, back.farms[0].cropLevels);
            Assert.Equal(1, back.silos);
            Assert.Equal(-1, back.timestamp);
            Assert.Equal(100, back.boosterEndTimestamps[BoosterStaticModel.eBoosterId.BOLT_2]);
        }
    }
}
