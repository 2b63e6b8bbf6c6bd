/*
 * Builds a level from a text asset at startup. Rows separated by '-' become tiles: digit 1 is a
 * wall, 2 a colorable tile, and 3 a colorable tile tagged Playerpos. Columns run along x and rows
 * along negative z. The player prefab is then placed on the tagged tile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class LevelCreator : MonoBehaviour {

      

    public GameObject ColorPrefab;
    public GameObject WallPrefab;
    public GameObject PlayerPrefab;

    public int mapx1;
    public int mapy1;

    public float tilesize;
    GameObject newtile;
    public TextAsset ass;

    IEnumerator Start ()
    {
       


        createLevel();
        // The text must contain a 3, since this looks up the tile that PlaceTile tagged Playerpos.
        Instantiate(PlayerPrefab).transform.position = GameObject.FindWithTag("Playerpos").transform.position;
        yield return new WaitForEndOfFrame();

    }
    void Update()
    {
       

    }

    void createLevel()
    {
       
        string[] text = readLevelText();

        // Width comes from the first row only, so every row needs at least that many characters.
        int tilex = text[0].ToCharArray().Length;
        int tiley = text.Length;

        mapx1 = tilex;
        mapy1 = tiley;

        Vector3 worldStartPos = Vector3.zero;
        //基于列表中的内容创建关卡
        for (int y = 0; y < tiley; y++)
        {
            char[] letters = text[y].ToCharArray();
            for (int x = 0; x < tilex; x++)
            {
                PlaceTile(letters[x].ToString(), x, y, worldStartPos);
            }
        }
    }

    void PlaceTile(string tiletype, int x, int y, Vector3 worldstart)
    {
        int type = int.Parse(tiletype);
      
        if (type == 1)
        {
            newtile = Instantiate(WallPrefab);
        }

        if (type == 2)
        {
            newtile = Instantiate(ColorPrefab);
        }
        if (type == 3)
        {
            newtile = Instantiate(ColorPrefab);
            newtile.tag = "Playerpos";
        }


        // Rows advance down the z axis. With tilesize 1, the tile at x 2 and y 3 lands at (2,
        // -0.25, -3).
        newtile.transform.position = new Vector3(worldstart.x + tilesize * x, -0.25f, worldstart.z - tilesize * y);
        newtile.name = newtile.transform.position.ToString();
        newtile.transform.parent = transform;
    }


    string[] readLevelText()
    {
        // Line endings of any platform are removed.
        string text = ass.text.Replace("\r", string.Empty).Replace("\n", string.Empty);
        // Newlines were stripped first, so '-' is the only row separator: "121-131" yields rows
        // "121" and "131".
        return text.Split('-');

    }
}
