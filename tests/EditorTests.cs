/*
 * Tests the level editors, which fill a grid with walls and carve tile paths between two walls.
 * Through LevelScene, CreateAllWall lays the grid, DrawACol and DrawARow replace walls with tiles,
 * and CreatePlayer puts the ball on a tile. The last test builds a LevelCreatorr by hand and
 * checks that it carves only when the first wall has the larger coordinate. Results are read from
 * child counts, positions and the Board text dump.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests : SceneTest
{
    [Fact]
    public void CreateAllWallLaysTheGridAndCreatePlayerStandsTheBallOnATile()
    {
        var scene = new LevelScene(7, 6);
        scene.editor.CreateAllWall();
        scene.editor.DrawACol(scene.At(1, -1), scene.At(1, -2));
        scene.editor.CreatePlayer(scene.At(1, -2));

        // A 7 by 6 grid has 42 cells; carving z = -1 and -2 in column 1 turns two into tiles
        // without colliders, leaving 40.
        Assert.Equal(40, scene.level.Cast<Transform>().Count(cell => cell.gameObject.activeSelf && cell.GetComponent<BoxCollider>() != null));
        Assert.Equal("GameManager", scene.level.name);
        Assert.NotNull(scene.level.GetComponent<GameManager_QQCMG>());
        // The ball takes the tile's x and z, at the -0.25 height of the grid.
        Assert.Equal(new Vector3(1, -0.25f, -2), GameObject.Find("Ball").transform.position);
    }

    [Fact]
    public void LevelkkCarvesBetweenTwoWallsInEitherOrder()
    {
        var scene = new LevelScene(7, 6);
        scene.editor.CreateAllWall();

        // The first wall here has the smaller z, unlike the column below.
        scene.editor.DrawACol(scene.At(1, -3), scene.At(1, -1));
        scene.editor.DrawACol(scene.At(5, -1), scene.At(5, -2));
        scene.editor.DrawARow(scene.At(4, -4), scene.At(2, -4));
        // The tool standing on the row that it carves is left as it is.
        scene.editor.transform.position = new Vector3(2.5f, 0, -2);
        scene.editor.DrawARow(scene.At(2, -2), scene.At(3, -2));

        // Board lists rows z = 0 down to -5 and columns x = 0 to 6, with # for a wall and . for a
        // tile; carriage returns are removed so either line ending matches.
        Assert.StartsWith(string.Join("\n", "  z\\x 0123456", "   0  #######", "  -1  #.###.#", "  -2  #...#.#", "  -3  #.#####", "  -4  ##...##", "  -5  #######"), scene.Board().Replace("\r", ""));
        // The walls that were carved are gone, none left behind inactive.
        Assert.Equal(10, scene.level.Cast<Transform>().Count(cell => cell.GetComponent<Script>() != null));
        Assert.All(scene.level.Cast<Transform>(), cell => Assert.True(cell.gameObject.activeSelf));
    }

    [Fact]
    public void LevelCreatorrCarvesOnlyFromTheLargerCoordinate()
    {
        Engine.Load("Edit");
        var prefabs = new GameObject("Prefabs");
        // The prefab templates sit under an inactive parent, so they stay inactive and outside the
        // level.
        prefabs.SetActive(false);
        LevelCreatorr creator = new GameObject("Level").AddComponent<LevelCreatorr>();
        (creator.WallPrefab, creator.ColorPrefab) = (new GameObject("Wall"), new GameObject("Tile"));
        creator.WallPrefab.transform.SetParent(prefabs.transform);
        creator.ColorPrefab.transform.SetParent(prefabs.transform);
        creator.CreateAllWall();
        // Looks up the one grid cell at x, z on the -0.25 plane.
        GameObject At(float x, float z) => creator.transform.Cast<Transform>().Single(cell => cell.position == new Vector3(x, -0.25f, z)).gameObject;

        // The default grid is 5 by 5.
        Assert.Equal(25, creator.transform.childCount);
        creator.DrawACol(At(2, -3), At(2, -1));
        // Going from z = -3 to -1 carves nothing.
        Assert.Equal(0, creator.transform.Cast<Transform>().Count(cell => cell.name == "Tile(Clone)"));

        // The same pair with the larger z first carves all three cells.
        creator.DrawACol(At(2, -1), At(2, -3));
        var carved = creator.transform.Cast<Transform>().Where(cell => cell.name == "Tile(Clone)").Select(cell => cell.position.z);
        Assert.Equal(new[] { -1f, -2f, -3f }, carved.OrderDescending());

        creator.DrawARow(At(3, -4), At(1, -4));
        // The row from x = 3 down to 1 adds three more tiles to the three in column 2.
        Assert.Equal(6, creator.transform.Cast<Transform>().Count(cell => cell.name == "Tile(Clone)"));
        // Each carved wall is replaced by a tile, so the child count does not change.
        Assert.Equal(25, creator.transform.childCount);
    }
}
