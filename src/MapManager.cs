using UnityEngine;

// 地图管理器
public class MapManager
{
    // 制作直线 一个转弯 三段组成一段
    // 最大存储5段直线
    private const int StraightMaxCount = 5;
    // 最大存储3个转弯
    private const int TurnMaxCount = 3;
    // 最大存储3个多叉路口
    private const int SanMaxCount = 3;


    // 直线段预设
    public GameObject StraightPrefab;
    // 转弯段预设
    public GameObject TurnPrefab;
    // 多叉路口预设
    public GameObject SanPrefab;

    // 单例模式
    private static MapManager instance = null;

    // 断掉不必要的实例初始化，单例模式
    private MapManager()
    {
    }

    // 获取静态实例
    public static MapManager GetInstance()
    {
        if (instance == null)
        {
            instance = new MapManager();
        }
        return instance;
    }
}
