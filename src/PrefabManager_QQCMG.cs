/*
 * Inspector-filled assets. GameManager_QQCMG indexes ballTails with its five-color index, picks
 * floorMat at random, and instantiates both prefabs.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrefabManager_QQCMG : MonoBehaviour
{


    //SerializeField进行引用,所欲tail预制体需要拖在该脚本，用于指定游戏物体父物体位置，可以避免场景中出现过多的游戏物体,同时在场景中进行资源引用。
    //好处---1直接在Inspector里拖  2返回值可以重定义
    [SerializeField] public GameObject[] ballTails;
    [SerializeField] public Material[] floorMat;



    [SerializeField] public Color[] ColorForLevel;


    public GameObject spotLightPreb;

    public GameObject liHuaPreb;
}
