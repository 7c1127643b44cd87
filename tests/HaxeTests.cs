using System.Net;
using System.Text;
using System.Threading.Tasks;
using haxe.format;
using haxe.lang;
using zaltanix;
using zaltanix.buildings;
using zaltanix.gacha;
using zaltanix.genericparser;
using Xunit;
using Array = haxe.root.Array;

namespace Tests
{
    public class HaxeTests
    {
        static BuildingStaticModel Template(string id, int[] cost, int[] duration, string produced, int[] production, int[] storage) => new BuildingStaticModel
        {
            id = id, name = id, worker_required = "none",
            build_resource_1 = new[] { "gold", "gold" }, build_cost_1 = cost,
            build_resource_2 = new[] { "none", "none" }, build_cost_2 = new[] { 0, 0 },
            build_duration = duration, experience_reward = new[] { 5, 8 },
            max_per_main_building_level = new[] { 3 },
            resource_produced = new[] { produced, produced }, resource_production = production,
            resource_storage = storage, boost_cost = new[] { 1, 1 }, boost_factor = 2, produce_when_full = true
        };

        [Fact]
        public void BuildingsControllerCreatesLevelsUpAndCollects()
        {
            var controller = new BuildingsController();
            controller.SetTemplates(new Array(new object[] {
                Template("main", new[] { 0, 0 }, new[] { 0, 0 }, "none", new[] { 0, 0 }, new[] { 0, 0 }),
                Template("farm", new[] { 10, 30 }, new[] { 60, 120 }, "wheat", new[] { 3600, 7200 }, new[] { 1000, 5000 }) }));
            controller.resources.InitWithArray((Array) new JsonParser("[{\"id\":\"gold\"},{\"id\":\"wheat\"},{\"id\":\"gems\",\"premium\":true}]").parseRec());
            controller.resources.Set("gold", 100);
            controller.UpdateTime(1000);

            Assert.True(controller.Create("MAIN_BUILDING", "main", null));
            Assert.True(controller.Create("farm1", "farm", null));
            var record = controller.lastOperation;
            Assert.True(record.success);
            Assert.Equal(ErrorCodes.BuildingsNone, record.errorCode);
            Assert.Equal("gold", record.resources[0]);
            Assert.Equal(10, record.amounts[0]);
            Assert.Equal(90, controller.resources.Get("gold"));
            Assert.Equal(1, controller.QuantityOf("farm"));

            controller.UpdateTime(1060);
            Assert.True(controller.FinishBuild("farm1"));
            Assert.True(controller.Build("farm1", 1, null));
            Assert.Equal(60, controller.resources.Get("gold"));
            Assert.Equal(30, controller.lastOperation.amounts[0]);
            controller.UpdateTime(1100);
            Assert.False(controller.FinishBuild("farm1"));
            Assert.Equal(ErrorCodes.BuildingsInvalidOperation, controller.lastOperation.errorCode);
            controller.UpdateTime(1180);
            Assert.True(controller.FinishBuild("farm1"));
            Assert.Equal(8, controller.lastOperation.xp);
            Assert.Equal(1, controller.GetData("farm1").level);

            controller.UpdateTime(1180 + 1800);
            Assert.Equal(3600, controller.ProduceResources("farm1"));
            Assert.Equal(3600, controller.CollectResources("farm1"));
            Assert.Equal("wheat", controller.lastOperation.resources[0]);
            Assert.Equal(3600, controller.lastOperation.amounts[0]);
            Assert.Equal(3600, controller.resources.Get("wheat"));
            Assert.Equal(0, controller.GetData("farm1").storedResources);
        }

        [Fact]
        public void BuildingsControllerRefusesACreateWithoutResources()
        {
            var controller = new BuildingsController();
            controller.SetTemplates(new Array(new object[] {
                Template("main", new[] { 0, 0 }, new[] { 0, 0 }, "none", new[] { 0, 0 }, new[] { 0, 0 }),
                Template("farm", new[] { 10, 30 }, new[] { 60, 120 }, "wheat", new[] { 3600, 7200 }, new[] { 1000, 5000 }) }));
            controller.resources.Set("gold", 5);
            Assert.True(controller.Create("MAIN_BUILDING", "main", null));

            Assert.False(controller.Create("farm1", "farm", null));
            Assert.False(controller.lastOperation.success);
            Assert.Equal(ErrorCodes.BuildingsNoResources, controller.lastOperation.errorCode);
            Assert.Null(controller.GetData("farm1"));
            Assert.Equal(5, controller.resources.Get("gold"));
        }

        [Fact]
        public void GachaControllerSpinsADefinition()
        {
            var gacha = new GachaController();
            gacha.SetDefinition("{\"categories\":{\"coins\":[{\"type\":\"coin\",\"json\":\"%gold,silver\"}]}," +
                "\"gachas\":{\"daily\":[{\"id\":\"c1\",\"weight\":3,\"force_total\":0,\"prizes\":[{\"category\":\"coins\",\"qty\":2,\"force_qty\":\"5-10\"}]}]}}");

            var prizes = (Array) new JsonParser(gacha.Launch("daily")).parseRec();
            Assert.Equal(2, prizes.length);
            for (int i = 0; i < prizes.length; i++)
            {
                Assert.Equal("coin", Runtime.getField(prizes[i], "type", FieldLookup.hash("type"), true));
                Assert.Contains((string) Runtime.getField(prizes[i], "json", FieldLookup.hash("json"), true), new[] { "gold", "silver" });
                Assert.InRange((int) Runtime.getField(prizes[i], "value", FieldLookup.hash("value"), true), 5, 10);
            }
            Assert.Null(gacha.Launch("weekly"));
        }

        [Fact]
        public void GenericParserReadsASheetFeed()
        {
            HttpListener listener = null;
            int port;
            for (port = 18300; port < 18400; port++)
            {
                listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { listener.Start(); break; } catch (HttpListenerException) { }
            }
            haxe.Http.redirects["spreadsheets.google.com"] = "127.0.0.1:" + port;
            string path = null;
            Task.Run(() =>
            {
                var ctx = listener.GetContext();
                path = ctx.Request.Url.AbsolutePath;
                byte[] body = Encoding.UTF8.GetBytes("{\"feed\":{\"entry\":[{\"title\":{\"$t\":\"farm\"},\"gsx$name\":{\"$t\":\"farm\"},\"gsx$cost\":{\"$t\":\"10\"}}]}}");
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            });

            Assert.Equal("{\"farm\":{\"name\":\"farm\",\"cost\":\"10\"}}", GenericParser.ParseSheetToString("SHEET", 3));
            Assert.Equal("/feeds/list/SHEET/3/public/values", path);
            haxe.Http.redirects.Remove("spreadsheets.google.com");
            listener.Stop();
        }
    }
}
