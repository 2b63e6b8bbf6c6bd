using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The engine's part for one level scene. Scenes are not written here, so this builds what a saved level scene holds,
/// with blank placeholders for its art, enters play and hands it typed input. The start program and the tests share it.
/// </summary>
public class LevelScene
{
    /// <summary>The object whose children are the level's walls and tiles.</summary>
    public readonly Transform level;
    /// <summary>The editor's level tool, in edit mode.</summary>
    public readonly levelkk editor;
    GameObject wall, tile, ball;

    /// <summary>A level scene laid from a level text by LevelCreator, playing.</summary>
    public LevelScene(string name, string levelText)
    {
        Build(name);
        var holder = new GameObject("Level");
        LevelCreator creator = holder.AddComponent<LevelCreator>();
        (creator.WallPrefab, creator.ColorPrefab, creator.PlayerPrefab) = (wall, tile, ball);
        (creator.tilesize, creator.ass) = (1, new TextAsset(levelText));
        holder.AddComponent<GameManager_QQCMG>();
        level = holder.transform;
        Play();
    }

    /// <summary>A level scene in the editor, not playing: levelkk builds a level of width by height walls.</summary>
    public LevelScene(int width, int height)
    {
        Build("Edit");
        level = new GameObject("GameManager").transform;
        editor = Under(Placeholder("levelkk"), level.gameObject).AddComponent<levelkk>();
        // Clear of the rows and columns that it carves.
        editor.transform.position = new Vector3(-2, -0.25f, 2);
        (editor.WallPrefab, editor.ColorPrefab, editor.PlayerPrefab) = (wall, tile, ball);
        (editor.mapx1, editor.mapy1, editor.tilesize) = (width, height, 1);
    }

    void Build(string name)
    {
        Engine.Load(name);
        var stage = new GameObject("GameObject");
        Under(Placeholder("Floor"), stage);
        Under(new GameObject("Decor"), stage);
        Under(new GameObject("Main Camera"), new GameObject("CameraParent"));
        new GameObject("Directional Light (1)");

        // Prefabs are assets, so they sit under an inactive holder.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        wall = Under(Placeholder("Wall"), prefabs);
        wall.AddComponent<BoxCollider>();
        tile = Under(new GameObject("Tile"), prefabs);
        tile.AddComponent<Script>();
        Under(Placeholder("Tile face"), tile);
        ball = Under(Placeholder("Ball"), prefabs);
        ball.AddComponent<CapsuleCollider>();
        ball.AddComponent<BallMove>();
        Under(new GameObject("Ball skin"), ball);

        PrefabManager_QQCMG prefabManager = new GameObject("PrefabManager").AddComponent<PrefabManager_QQCMG>();
        prefabManager.ballTails = Enumerable.Range(0, 5).Select(colour =>
        {
            GameObject trail = Under(new GameObject("BallTail" + colour), prefabs);
            for (int part = 0; part < 5; part++)
            {
                Under(new GameObject("Trail part"), trail);
            }
            return trail;
        }).ToArray();
        prefabManager.floorMat = new[] { new Material(), new Material() };
        prefabManager.spotLightPreb = Under(new GameObject("Spot Light"), prefabs);
        prefabManager.liHuaPreb = Under(new GameObject("LiHua"), prefabs);

        var windows = new GameObject("UIManager");
        UIManager_QQCMG uiManager = windows.AddComponent<UIManager_QQCMG>();
        uiManager.winUI = Under(new GameObject("WinUI"), windows);
        uiManager.winUI.SetActive(false);
        Under(new GameObject("GuideUI"), windows).AddComponent<GuideUI_QQCMG>();

        var sound = new GameObject("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager_QQCMG>().clips = new[] { new AudioClip { name = "ColorIng" }, new AudioClip { name = "PlayLiHua" } };
    }

    static GameObject Placeholder(string name)
    {
        var placeholder = new GameObject(name);
        placeholder.AddComponent<MeshRenderer>().sharedMaterial = new Material();
        return placeholder;
    }

    static GameObject Under(GameObject child, GameObject parent)
    {
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>Enters play and runs a second of frames.</summary>
    public void Play()
    {
        Engine.Play();
        Engine.Run(1);
    }

    /// <summary>A swipe of the pointer: pressed, then moved and released on the next frame.</summary>
    public void Swipe(float x, float y)
    {
        Input.mousePosition = new Vector3(540, 960, 0);
        Input.mouseButtonDown = true;
        Engine.Frame();
        Input.mousePosition += new Vector3(x, y, 0);
        Input.mouseButtonUp = true;
        Engine.Frame();
    }

    public void Press(KeyCode key)
    {
        Input.keyDown = key;
        Engine.Frame();
    }

    /// <summary>The active wall or tile of the level at (x, z).</summary>
    public GameObject At(float x, float z)
    {
        return level.Cast<Transform>().First(cell => cell.gameObject.activeSelf && Mathf.Abs(cell.position.x - x) < 0.1f && Mathf.Abs(cell.position.z - z) < 0.1f).gameObject;
    }

    /// <summary>
    /// The board as the screen shows it: # wall, o tile in the level colour, . tile not yet painted, @ the ball; then
    /// the open windows and the saved level.
    /// </summary>
    public string Board()
    {
        var cells = level.Cast<Transform>().Where(cell => cell.gameObject.activeSelf && (cell.GetComponent<Script>() != null || cell.GetComponent<BoxCollider>() != null)).ToList();
        GameManager_QQCMG gameManager = level.GetComponent<GameManager_QQCMG>();
        BallMove ballMove = Object.FindObjectOfType<BallMove>();
        var board = new StringBuilder();
        if (cells.Count > 0)
        {
            int left = cells.Min(cell => Mathf.RoundToInt(cell.position.x)), right = cells.Max(cell => Mathf.RoundToInt(cell.position.x));
            int top = cells.Max(cell => Mathf.RoundToInt(cell.position.z)), bottom = cells.Min(cell => Mathf.RoundToInt(cell.position.z));
            board.Append("  z\\x ").AppendJoin("", Enumerable.Range(left, right - left + 1).Select(x => (char)('0' + (x % 10 + 10) % 10))).AppendLine();
            for (int z = top; z >= bottom; z--)
            {
                board.Append($"{z,4}  ");
                for (int x = left; x <= right; x++)
                {
                    Transform cell = cells.LastOrDefault(found => Mathf.RoundToInt(found.position.x) == x && Mathf.RoundToInt(found.position.z) == z);
                    bool painted = cell != null && gameManager != null && cell.childCount > 0 && cell.GetChild(0).GetComponent<MeshRenderer>().sharedMaterial.color.Equals(gameManager.currentcolor);
                    bool hasBall = ballMove != null && Mathf.RoundToInt(ballMove.transform.position.x) == x && Mathf.RoundToInt(ballMove.transform.position.z) == z;
                    board.Append(hasBall ? '@' : cell == null ? ' ' : cell.GetComponent<Script>() == null ? '#' : painted ? 'o' : '.');
                }
                board.AppendLine();
            }
        }
        Transform windows = Object.FindObjectOfType<UIManager_QQCMG>().transform;
        string open = string.Join(" ", windows.Cast<Transform>().Where(window => window.gameObject.activeSelf).Select(window => window.name));
        return board.Append("windows: ").AppendLine(open == "" ? "none" : open).Append("LevelQQCMG: ").Append(PlayerPrefs.GetInt("LevelQQCMG")).ToString();
    }
}
