using System.IO;
using System.Linq;
using Host;
using Xunit;
using zaltanix.idlecats;

namespace Tests
{
    public class BootTests
    {
        [Fact]
        public void FirstStartRegistersAndShowsTheMainMenuWithTheStarterMoney()
        {
            string data = Games.Folder("boot");
            try
            {
                Games.IdleCats(data);

                Assert.Single(Directory.GetFiles(Path.Combine(data, "server", "users")));  // registered
                var main = UnityEngine.Object.FindObjectsOfType<MainMenu>().Single();
                Assert.True(main.isVisible);
                Assert.Equal(SaveModel.CreateStarterSave().money.ToLongUnit(out var unit), main.moneyLabel.text);
                Assert.Equal(unit, main.moneyUnitLabel.text);
            }
            finally
            {
                Games.Stop();
                Directory.Delete(data, true);
            }
        }
    }
}
