using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using haxe.format;
using haxe.lang;
using zaltanix.gacha;
using zaltanix.gachaparser;
using zaltanix.genericparser;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Zaltanix.Core.Game.Utils;
using Zaltanix.Core.Utils;
using Zaltanix.Frameworks.MVC;
using Zaltanix.Game.Scripts.Utils;
using Zaltanix.Game.Utils;
using Zenject;
using Zaltanix.RPG.Stats;

namespace Tests
{
    public class FrameworkTests
    {
        static string Captured(Action run)
        {
            var previous = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { run(); } finally { Console.SetOut(previous); }
            return output.ToString();
        }

        [Fact]
        public void BuildingsUnitTestsOfTheFirstCommitAllPass()
        {
            string output = Captured(zaltanix.buildings.test.DoTests.main);
            Assert.True(output.Contains("OK 56 tests, 0 failed"), output);
        }

        [Fact]
        public void DeserializerJsonIntegrationTestPassesWhenItsObjectStarts()
        {
            PlayerLoop.Reset();
            string output = Captured(() => { new GameObject("TestWebEngine").AddComponent<TestDeserializerJson>(); PlayerLoop.Step(2); });
            Assert.True(output.Contains("IntegrationTest passed") && !output.Contains("IntegrationTest failed"), output);
        }

        [Fact]
        public void StatLockersClampModifiersAndReleaseThem()
        {
            var factory = new StatModifierFactory();
            var hp = new MaxAndMinStatLockerDecorator(new Stat(StatType.HP, 100f));
            var hit = factory.Parse("-30", StatType.HP, false);
            var heal = factory.Parse("50", StatType.HP, false);
            hp.AddModifier(hit);
            hp.AddModifier(heal);
            Assert.Equal(100f, hp.GetCurrentValue());
            hp.DeleteModifier(heal);
            Assert.Equal(70f, hp.GetCurrentValue());
            hp.DeleteModifier(hit);
            Assert.Equal(100f, hp.GetCurrentValue());
            hp.AddModifier(factory.Parse("*-3", StatType.HP, false));
            Assert.Equal(0f, hp.GetCurrentValue());

            var max = new MaxStatLockerDecorator(new Stat(StatType.MAX_HP, 80f));
            max.AddModifier(factory.Parse("*1", StatType.MAX_HP, false));
            Assert.Equal(80f, max.GetCurrentValue());
            var min = new MinStatLockerDecorator(new Stat(StatType.HP, 10f), -5f);
            min.AddModifier(factory.Parse("-100", StatType.HP, false));
            Assert.Equal(-5f, min.GetCurrentValue());
            var rounded = new Stat(StatType.HP, 33f);
            rounded.AddModifier(factory.Parse("%10", StatType.HP, false, true));
            Assert.Equal(36f, rounded.GetCurrentValue());
        }

        // Serves each path's body on 127.0.0.1 (a free port) until stopped; returns the listener and its "127.0.0.1:port".
        internal static (HttpListener, string) Serve(Func<string, byte[]> answer)
        {
            for (int port = 18400; ; port++)
            {
                var listener = new HttpListener();
                listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                try { listener.Start(); } catch (HttpListenerException) { continue; }
                Task.Run(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext ctx;
                        try { ctx = listener.GetContext(); } catch { return; }
                        byte[] body = answer(ctx.Request.Url.AbsolutePath);
                        if (body == null) ctx.Response.StatusCode = 404; else ctx.Response.OutputStream.Write(body, 0, body.Length);
                        ctx.Response.Close();
                    }
                });
                return (listener, "127.0.0.1:" + port);
            }
        }

        static string Feed(params string[] entries) => "{\"feed\":{\"entry\":[" + string.Join(",", entries) + "]}}";
        static string Cell(string name, string value) => "\"gsx$" + name + "\":{\"$t\":\"" + value + "\"}";

        [Fact]
        public void GachaSheetImportFeedsTheGachaController()
        {
            var sheets = new Dictionary<string, string> {
                ["/feeds/list/GACHA/2/public/values"] = Feed("{\"title\":{\"$t\":\"c\"}," + Cell("category", "coins") + "," + Cell("type", "coin") + "," + Cell("json", "%gold,silver") + "}"),
                ["/feeds/list/GACHA/1/public/values"] = Feed("{\"title\":{\"$t\":\"p\"}," + string.Join(",", Cell("name", "chest1"), Cell("weight", "3"), Cell("forcetotal", "0"),
                    Cell("forcetotalcolumns", "1,2"), Cell("roulettename", "daily"), Cell("prize1", "coins"), Cell("qty1", "2"), Cell("forceqty1", "5-10"), Cell("hightlight1", "Yes")) + "}"),
                ["/feeds/list/GACHA/5/public/values"] = Feed("{\"title\":{\"$t\":\"wood\"}," + Cell("cost", "7") + "}") };
            var (listener, address) = Serve(path => sheets.TryGetValue(path, out var body) ? Encoding.UTF8.GetBytes(body) : null);
            haxe.Http.redirects["spreadsheets.google.com"] = address;
            try
            {
                var gacha = new GachaController();
                gacha.SetDefinition(GachaParser.ParseExcelGachasStd("GACHA", 1));
                Chest chest = gacha.GetRandomChest("daily");
                Assert.Equal("chest1", chest.id);
                Assert.Equal(3, chest.weight);
                var prizes = (haxe.root.Array) new JsonParser(gacha.Launch("daily")).parseRec();
                Assert.Equal(2, prizes.length);
                Assert.InRange((int) Runtime.getField(prizes[0], "value", FieldLookup.hash("value"), true), 5, 10);
                Assert.Equal(2, ((haxe.root.Array) new JsonParser(gacha.Launch("daily")).parseRec()).length);  // again: a launch uses up no prize of the chest
                Assert.Null(gacha.Launch("weekly"));                                      // no such gacha
                Assert.Equal("7", Runtime.getField(GenericParser.ParseSheetToObject("GACHA", 5).get("wood"), "cost", FieldLookup.hash("cost"), true));
            }
            finally { haxe.Http.redirects.Remove("spreadsheets.google.com"); listener.Stop(); }
        }

        [Fact]
        public void UtilitiesDoTheirWorkWhenTheirSceneObjectRuns()
        {
            PlayerLoop.Reset();
            var scene = new GameObject("Utils");
            scene.AddComponent<SetupTargetFrameRate>();
            Assert.Equal(60, Application.targetFrameRate);

            var cameraObject = new GameObject("SnapshotCamera");
            cameraObject.SetActive(false);
            cameraObject.AddComponent<Camera>();
            var snapshot = cameraObject.AddComponent<SnapshotCamera>();
            snapshot.targetTexture = new RenderTexture(1, 1, 0);
            snapshot.resolutionDownsampling = 2;
            snapshot.exposureTime = 0.1f;
            cameraObject.SetActive(true);
            var camera = cameraObject.GetComponent<Camera>();
            Assert.Equal(540, snapshot.targetTexture.width);
            Assert.Same(snapshot.targetTexture, camera.targetTexture);
            Assert.False(camera.enabled);
            snapshot.TakeSnapshot();
            PlayerLoop.Step(2);
            Assert.True(camera.enabled);
            PlayerLoop.Step(10);
            Assert.False(camera.enabled);

            scene.AddComponent<CopyToClipboard>();
            scene.transform.Find("_textLabel").GetComponent<Text>().text = "FRIEND-CODE-42";
            scene.SendMessage("Copy");
            Assert.Equal("FRIEND-CODE-42", GUIUtility.systemCopyBuffer);

            var rotate = scene.AddComponent<RotateTargetByTouch>();
            rotate.target = new GameObject("Model");
            rotate.OnDrag(new PointerEventData(null) { delta = new Vector2(30, 0) });
            Assert.Equal(330f, rotate.target.transform.localEulerAngles.y, 2);

            var container = new DiContainer();
            container.Bind<DiContainer>().WithId("MainContainer").FromInstance(container);
            var pool = new GameObject("Pool").AddComponent<GenericPooledController>();
            pool.prefab = new GameObject("CellPrefab").AddComponent<RotateTargetByTouch>();
            pool.initialElements = 2;
            container.Inject(pool);
            pool.Initialize();
            var first = pool.Provide();
            var second = pool.Provide();
            var third = pool.Provide();
            Assert.Equal(3, pool.pooledElements.Count);
            Assert.True(first.gameObject.activeSelf && third.gameObject.activeSelf);
            Assert.NotSame(first, second);
            Assert.True(pool.Free(second));
            Assert.False(second.gameObject.activeSelf);
            Assert.Same(second, pool.Provide());

            string id = RandomIdGenerator.GenerateNewId();
            Assert.Matches("^ID[0-9]+-[0-9]{6,}$", id);
            Assert.NotEqual(id, RandomIdGenerator.GenerateNewId());
        }
    }
}
