/*
 * Builds a tile grid under this object. CreateAllWall fills a mapx1 by mapy1 grid with walls.
 * DrawACol and DrawARow replace a straight run of those child tiles between two objects with
 * colorable tiles at the same positions, then destroy every deactivated original.
 */
using UnityEngine;

public class LevelCreatorr : MonoBehaviour
{


    public int mapx1 = 5;
    public int mapy1 = 5;

    public float tilesize = 1.0f;

    public GameObject ColorPrefab;
    public GameObject WallPrefab;
    public GameObject PlayerPrefab;
    GameObject newtile;

    // Start is called before the first frame update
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


    
            newtile.transform.position = new Vector3(worldstart.x + tilesize * x, -0.25f,worldstart.z-tilesize*y);
        newtile.name= newtile.transform.position.ToString();
        newtile.transform.parent = transform;
    }

    /// <summary>
    /// With the defaults of 5 by 5 and tilesize 1, walls cover x 0 to 4 and z 0 to -4.
    /// </summary>
    public void CreateAllWall()
    {
        
        Vector3 worldStartPos = Vector3.zero;
        //create 
        for (int y = 0; y < mapy1; y++)
        {
          
            for (int x = 0; x < mapx1; x++)
            {
                PlaceTile("1", x, y, worldStartPos);
            }
        }
    }


   /// <summary>
   /// Matches children within 0.1 of obj1 on x whose z lies between obj2's and obj1's, so obj1 must
   /// have the larger or equal z. With obj1 at z 0 and obj2 at z -2, tiles at 0, -1 and -2 are
   /// swapped.
   /// </summary>
   public void DrawACol(GameObject obj1,GameObject obj2)
{
        
        // Count is taken before the loop, so replacement cubes appended as later children are not
        // revisited.
        int count = this.gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
    {
            
            if (Mathf.Abs(transform.GetChild(i).transform.position.x-obj1.transform.position.x)<=0.1f && transform.GetChild(i).transform.position.z <= obj1.transform.position.z && transform.GetChild(i).transform.position.z >= obj2.transform.position.z)
        {

                GameObject Cube = Instantiate(ColorPrefab);
                Cube.transform.position = transform.GetChild(i).transform.position;
                Cube.transform.SetParent(transform);
                // Originals are only deactivated here, because destroying them inside this loop
                // would shift the indices it walks.
                transform.GetChild(i).gameObject.SetActive(false);

            }
            
        }
    
        // Removes every inactive child, including any that were deactivated before this call.
        for (int i = 0; i <this.gameObject.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).gameObject.activeSelf == false)
            {
                DestroyImmediate(this.transform.GetChild(i).gameObject);
                i--; // the next child has moved up into index i
            }
        }
    
    }
    /// <summary>
    /// Row form of DrawACol: z within 0.1 of obj1 and x from obj2 up to obj1, so obj1 needs the
    /// larger or equal x.
    /// </summary>
    public void DrawARow(GameObject obj1, GameObject obj2)
    {

        int count = this.gameObject.transform.childCount;
        for (int i = 0; i < count; i++)
        {

            if (Mathf.Abs(transform.GetChild(i).transform.position.z - obj1.transform.position.z)<=0.1f && transform.GetChild(i).transform.position.x <= obj1.transform.position.x && transform.GetChild(i).transform.position.x >= obj2.transform.position.x)
            {

                GameObject Cube = Instantiate(ColorPrefab);
                Cube.transform.position = transform.GetChild(i).transform.position;
                Cube.transform.SetParent(transform);
                transform.GetChild(i).gameObject.SetActive(false);

            }

        }

        for (int i = 0; i < this.gameObject.transform.childCount; i++)
        {
            if (this.transform.GetChild(i).gameObject.activeSelf == false)
            {
                DestroyImmediate(this.transform.GetChild(i).gameObject);
                i--; // the next child has moved up into index i
            }
        }

    }
}
