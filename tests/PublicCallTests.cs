/*
 * Direct checks of public calls outside normal play. They cover the LTSV helper, cell and position
 * conversion with touch hit testing, the built-in and random layer builders, the layer config
 * table and the config reader. They also cover the tile object pool, the image effect base, UV
 * scrolling and the Test component's placement. Tests that change shared state, such as
 * LayerData.allLayers, a config file or Host.supportsImageEffects, put it back in finally blocks
 * or before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PublicCallTests
{
    [Fact]
    public void LtsvSplitsAtTheFirstColonSkipsBareFieldsAndJoinsBack()
    {
        // The later a:2 overwrites a:1, and b keeps everything after its first colon. The bare
        // field has no colon and is dropped, which leaves two keys.
        Dictionary<string, string> d = AdStir.LTSV.toDictionary("a:1\tb:x:y\tbare\ta:2");
        Assert.Equal(2, d.Count);
        Assert.Equal("2", d["a"]);
        Assert.Equal("x:y", d["b"]);
        // Joining writes key:value pairs separated by tabs, in the dictionary's order, which here
        // is a then b.
        Assert.Equal("a:2\tb:x:y", AdStir.LTSV.fromDictionary(d));
    }

    [Fact]
    public void CellIndexAndPositionConvertBothWaysAndTheTouchGivesItsCell()
    {
        LocerData loc = new LocerData();
        loc.cellIndex = 7;
        Assert.Equal(new Vector2(2, 1), loc.position);
        loc.position = new Vector2(3, 2);
        Assert.Equal(12, loc.cellIndex);
        Assert.Equal(2, LocerData.GetCellIndex(new Vector2(0.6f, 0)));

        Play.Start();
        // Init gets nulls, so only the touch hit test is exercised. Screen point (555, 303) is
        // expected to hit cell 9 and (1900, 708) cell 4, each read one frame after the touch.
        BallMoveCtrl.GetInstance().Init(null, null, null);
        Host.Touch(0, TouchPhase.Began, new Vector2(555, 303));
        Host.Step(Program.FRAME);
        Assert.Equal(9, BallMoveCtrl.GetInstance().GetHitIndex());
        Host.Touch(0, TouchPhase.Moved, new Vector2(1900, 708));
        Host.Step(Program.FRAME);
        Assert.Equal(4, BallMoveCtrl.GetInstance().GetHitIndex());
    }

    [Fact]
    public void LayerBuildersFillAllTwelveSlots()
    {
        LayerData guide = LayerData.GetGuideLayerData1();
        Assert.Equal(TileType.pierce, guide.allTiles[2].type);
        Assert.Equal(TileType.Ignore, guide.allTiles[9].type);
        foreach (LayerData layer in new[] { guide, LayerData.GetGuideLayerData2(), LayerData.GetGuideLayerData3(),
            LayerData.GetGuideLayerData4(), LayerData.GetGuideLayerData5(), LayerData.GetTest1(), LayerData.GetTestDong(), LayerData.GetTestGod() })
        {
            // Each builder must fill all twelve slots in order, so that allTiles[i].cellIndex
            // equals i.
            Assert.All(layer.allTiles, t => Assert.NotNull(t));
            Assert.Equal(Enumerable.Range(1, 12), layer.allTiles.Select(t => t.cellIndex + 1));
        }
        Assert.Equal(1, LayerData.GetTestDong().dongTilesCount);
        Assert.Equal(TileType.God10, LayerData.GetTestGod().allTiles[4].type);
        Assert.Equal(new[] { 0, 3, 10, 11 }, LayerData.GetTest1().allTiles.Where(t => t.type == TileType.Solid).Select(t => t.cellIndex));

        // Seeding Unity's random generator makes LayerRandom's layer repeatable. That layer may
        // use only Solid and Null tiles and must keep at least one Null.
        UnityEngine.Random.InitState(5);
        LayerData random = LayerRandom.GetLayer();
        Assert.All(random.allTiles, t => Assert.True(t.type == TileType.Solid || t.type == TileType.Null));
        Assert.Contains(random.allTiles, t => t.type == TileType.Null);
    }

    [Fact]
    public void LayersConfigAddsEachRowOfItsTable()
    {
        // Init appends to the shared static allLayers, so the list is copied first and restored in
        // finally, whether or not the assertions pass.
        List<LayerData> saved = new List<LayerData>(LayerData.allLayers);
        try
        {
            LayersConfig.Init();
            // Only entries past the copied count are new. The table Init reads is expected to give
            // two layers, the second with two holes.
            LayerData[] added = LayerData.allLayers.Skip(saved.Count).ToArray();
            Assert.Equal(2, added.Length);
            Assert.Equal(TileType.Solid, added[0].allTiles[1].type);
            Assert.Equal(TileType.Null, added[0].allTiles[0].type);
            Assert.Equal(2, added[1].dongTilesCount);
        }
        finally { LayerData.allLayers.Clear(); LayerData.allLayers.AddRange(saved); }
    }

    [Fact]
    public void TableRowWithAnEmptyFirstCellKeepsEachCellUnderItsColumn()
    {
        string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "Configs", "EmptyFirstCell.txt");
        // The data row starts with a tab, which leaves its first cell empty. The reader must still
        // put x under Name and 2 under Level instead of shifting them left.
        System.IO.File.WriteAllText(file, "ID\tName\tLevel\r\n\tx\t2\r\n");
        try
        {
            Dictionary<string, string> row = ConfigReader.ReadConfigFile("Configs/EmptyFirstCell").Single();
            Assert.Equal(new[] { "", "x", "2" }, new[] { row["ID"], row["Name"], row["Level"] });
        }
        finally { System.IO.File.Delete(file); }
    }

    [Fact]
    public void ObjectPoolTakesEachTileTypeOnce()
    {
        GameObject go = new GameObject("Solid");
        ObjectPool.AddTilePrototype(TileType.DongRed, go);
        // The first call registers DongRed. Repeating it with the same type must throw
        // ArgumentException.
        Assert.Throws<ArgumentException>(() => ObjectPool.AddTilePrototype(TileType.DongRed, go));
    }

    /// <summary>
    /// This subclass exposes the base's protected material so the test can read it.
    /// </summary>
    private class Effect : ImageEffectBase
    {
        public Material Built { get { return material; } }
    }

    [Fact]
    public void ImageEffectTurnsOffWhereUnsupportedAndBuildsItsMaterialOnce()
    {
        Play.Start();
        Effect effect = new GameObject("Effect").AddComponent<Effect>();
        Material material = effect.Built;
        Assert.Same(material, effect.Built);
        // Reading the property twice gives the same Material, which was created with
        // HideAndDontSave.
        Assert.Equal(HideFlags.HideAndDontSave, material.hideFlags);
        Play.Run("wait 0.1");
        Assert.False(effect.enabled);
        // Unity's overloaded == reports a destroyed object as null. So this checks that the
        // material was destroyed when the effect, with no shader set, turned itself off.
        Assert.True(material == null);

        Effect on = new GameObject("On").AddComponent<Effect>();
        on.shader = Shader.Find("Hidden/Effect");
        Play.Run("wait 0.1");
        Assert.True(on.enabled);

        Host.supportsImageEffects = false;
        Effect off = new GameObject("Off").AddComponent<Effect>();
        off.shader = Shader.Find("Hidden/Effect");
        Play.Run("wait 0.1");
        // The flag is put back before the assert, so a failure here cannot leave image effects off
        // for later tests.
        Host.supportsImageEffects = true;
        Assert.False(off.enabled);
    }

    [Fact]
    public void UvAnimationScrollsAndWrapsOnlyWhilePlaying()
    {
        Play.Start();
        GameObject go = new GameObject("Tunnel", typeof(Renderer));
        SimpleUVAnimation uv = go.AddComponent<SimpleUVAnimation>();
        // AddComponent alone sets the static instance. While isPlay is false the offset stays at
        // zero. After 12 seconds of play its x is about 0.2, and destroying the object clears the
        // instance and the material.
        Assert.Same(uv, SimpleUVAnimation.instance);
        Play.Run("wait 1");
        Material material = go.GetComponent<Renderer>().material;
        Assert.Equal(Vector2.zero, material.mainTextureOffset);
        uv.isPlay = true;
        Play.Run("wait 12");
        Assert.Equal(0.2f, material.mainTextureOffset.x, 2);
        UnityEngine.Object.Destroy(go);
        Play.Run("wait 0.1");
        Assert.Null(SimpleUVAnimation.instance);
        Assert.True(material == null);
    }

    [Fact]
    public void TestComponentPutsTheCubeWhereItsScreenPointMeetsItsPlane()
    {
        Play.Start();
        UIManager.canvas.worldCamera = UIManager.uiCamera;
        GameObject main = new GameObject("Main Camera", typeof(Camera));
        main.tag = "MainCamera";
        main.transform.position = new Vector3(0, 0, -10);
        GameObject cube = new GameObject("pierceItem");
        GameObject panel = new GameObject("Panel", typeof(RectTransform));
        panel.transform.position = new Vector3(1, 2, 0);
        // With the main camera at z = -10 and the panel at (1, 2, 0), the object named pierceItem
        // is expected at about (0.1, 0.2) after one short wait.
        Test test = panel.AddComponent<Test>();
        Play.Run("wait 0.1");
        Assert.Equal(0.1f, cube.transform.position.x, 3);
        Assert.Equal(0.2f, cube.transform.position.y, 3);

        CanvasScaler scaler = UIManager.rootUI.GetComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(1280, 720);
        // With a 1280 x 720 reference resolution, the world origin is expected to map to (640,
        // 360).
        Vector2 point = test.WordToScenePoint(Vector3.zero);
        Assert.Equal(640, point.x, 2);
        Assert.Equal(360, point.y, 2);
    }
}
