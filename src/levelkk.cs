/*
 * Builds a tile grid under this object's parent. CreateAllWall adds GameManager_QQCMG to the
 * parent, renames the parent GameManager and lays the walls as siblings of this object, so that
 * manager sees them as its own children. DrawACol and DrawARow swap a run of sibling tiles between
 * two objects for colorable tiles, with the objects in either order. They keep this object as the
 * last sibling so the scans can leave it out by stopping one short.
 */
using UnityEngine;


public class levelkk : MonoBehaviour
{



    public GameObject ColorPrefab;
    public GameObject WallPrefab;
    public GameObject PlayerPrefab;
public GameManager_QQCMG gameManagerQQCMG;
    public int mapx1 = 5;
    public int mapy1 = 5;

    public float tilesize = 1.0f;
    GameObject newtile;

    void Start()
    {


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

       

            newtile.transform.position = new Vector3(worldstart.x + tilesize * x, -0.25f, worldstart.z-tilesize*y);
        newtile.name = newtile.transform.position.ToString();
        // Tiles go under the parent, beside this object, not beneath it.
        newtile.transform.parent = transform.parent.transform;
    }
    /// <summary>
    /// Spawns the player named Ball above obj's x and z, at the tile height -0.25.
    /// </summary>
    public void CreatePlayer(GameObject obj)
    {
        GameObject player = Instantiate(PlayerPrefab);
        player.transform.position = new Vector3(obj.transform.position.x, -0.25f, obj.transform.position.z);
        player.transform.name = "Ball";
    }

    public void CreateAllWall()
    {
        transform.parent.gameObject.AddComponent<GameManager_QQCMG>();

        transform.parent.name = "GameManager";
        Vector3 worldStartPos = Vector3.zero;
        for (int y = 0; y < mapy1; y++)
        {
            for (int x = 0; x < mapx1; x++)
            {

                PlaceTile("1", x, y, worldStartPos);

            }
        }
    }


    public void DrawACol(GameObject obj1, GameObject obj2)
    {
        // Moving this object to the end lets count, one less than childCount, cover every tile
        // while excluding this object.
        transform.SetAsLastSibling();
        Debug.Log("obj1" + obj1.transform.position);
        Debug.Log("obj2" + obj2.transform.position);
        Debug.Log(this.transform.parent);
        int count = this.transform.parent.transform.childCount - 1;
        for (int i = 0; i < count; i++)
        {

            // The two branches accept obj1 below or above obj2 on z. With obj1 at z -3 and obj2 at
            // z -1, the first branch swaps tiles at -3, -2 and -1.
            if (Mathf.Abs(transform.parent.transform.GetChild(i).transform.position.x - obj1.transform.position.x) <= 0.1f && transform.parent.transform.GetChild(i).transform.position.z >= obj1.transform.position.z && transform.parent.transform.GetChild(i).transform.position.z <= obj2.transform.position.z)
            {

                GameObject Cube = Instantiate(ColorPrefab);
                Cube.transform.position = transform.parent.transform.GetChild(i).transform.position;
                // SetParent places each new cube after this object, past count, so this loop never
                // reaches it.
                Cube.transform.SetParent(transform.parent.transform);
                transform.parent.transform.GetChild(i).gameObject.SetActive(false);

            }
            else if (Mathf.Abs(transform.parent.transform.GetChild(i).transform.position.x - obj1.transform.position.x) <= 0.1f && transform.parent.transform.GetChild(i).transform.position.z <= obj1.transform.position.z && transform.parent.transform.GetChild(i).transform.position.z >= obj2.transform.position.z)
            {

                GameObject Cube = Instantiate(ColorPrefab);
                Cube.transform.position = transform.parent.transform.GetChild(i).transform.position;
                Cube.transform.SetParent(transform.parent.transform);
                transform.parent.transform.GetChild(i).gameObject.SetActive(false);

            }
        }

        // The last child is skipped here. It is either this object or an active new cube, so no
        // deactivated original is missed.
        for (int i = 0; i < this.transform.parent.transform.childCount - 1; i++)
        {
            if (this.transform.parent.transform.GetChild(i).gameObject.activeSelf == false)
            {
                DestroyImmediate(this.transform.parent.transform.GetChild(i).gameObject);
                i--; // the next child has moved up into index i
            }
        }
        // New cubes now follow this object, so it is moved back to the end for the next draw call.
        transform.SetAsLastSibling();
    }
    public void DrawARow(GameObject obj1, GameObject obj2)
    {
        transform.SetAsLastSibling();
        int count = this.transform.parent.transform.childCount - 1;
        for (int i = 0; i < count; i++)
        {

            // Row form: z within 0.1 of obj1, and the two branches take x between obj1 and obj2 in
            // either order.
            if (Mathf.Abs(transform.parent.transform.GetChild(i).transform.position.z - obj1.transform.position.z) <= 0.1f && transform.parent.transform.GetChild(i).transform.position.x <= obj1.transform.position.x && transform.parent.transform.GetChild(i).transform.position.x >= obj2.transform.position.x)
            {

                GameObject Cube = Instantiate(ColorPrefab);
                Cube.transform.position = transform.parent.transform.GetChild(i).transform.position;
                Cube.transform.SetParent(transform.parent.transform);
                transform.parent.transform.GetChild(i).gameObject.SetActive(false);

            }
            else if (Mathf.Abs(transform.parent.transform.GetChild(i).transform.position.z - obj1.transform.position.z) <= 0.1f && transform.parent.transform.GetChild(i).transform.position.x >= obj1.transform.position.x && transform.parent.transform.GetChild(i).transform.position.x <= obj2.transform.position.x)
            {

                GameObject Cube = Instantiate(ColorPrefab);
                Cube.transform.position = transform.parent.transform.GetChild(i).transform.position;
                Cube.transform.SetParent(transform.parent.transform);
                transform.parent.transform.GetChild(i).gameObject.SetActive(false);

            }
        }

        for (int i = 0; i < this.transform.parent.transform.childCount - 1; i++)
        {
            if (this.transform.parent.transform.GetChild(i).gameObject.activeSelf == false)
            {
                DestroyImmediate(this.transform.parent.transform.GetChild(i).gameObject);
                i--; // the next child has moved up into index i
            }
        }
        transform.SetAsLastSibling();
    }


    void OnDrawGizmos()
    {
    }
}
