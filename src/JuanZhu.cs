/*
 * Cycles the material's main texture through JuanZhus in a loop, advancing one texture every
 * JuanZhuInterval seconds.
 */
using UnityEngine;

public class JuanZhu : MonoBehaviour {

    public Texture2D[] JuanZhus;
    public float JuanZhuInterval;

    private int JuanZhuIndex;

    private int JuanZhuCount;

    private float CurrentJuanZhuInterval;

    /// <summary>
    /// 初始化变量
    /// </summary>
    private void Start()
    {
        JuanZhuIndex = 0;
        JuanZhuCount = JuanZhus.Length;
        CurrentJuanZhuInterval = JuanZhuInterval;
    }

    /// <summary>
    /// 更新循环
    /// </summary>
    private void Update()
    {
        doJuanZhuUpdate();
    }

    private void doJuanZhuUpdate()
    {
        CurrentJuanZhuInterval -= Time.deltaTime;

        if (CurrentJuanZhuInterval <= 0)
        {
            CurrentJuanZhuInterval = JuanZhuInterval;

            JuanZhuIndex += 1;
            if (JuanZhuIndex >= JuanZhuCount)
            {
                JuanZhuIndex = 0;
            }

            // The first swap happens only after one interval, so until then the material keeps its
            // starting texture; an empty array throws here on the first step.
            renderer.material.mainTexture = JuanZhus[JuanZhuIndex];
        }
    }



}
