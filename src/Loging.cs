/*
 * Plays an intro animation on the login screen. On Start it records the authored pose of each
 * Go_Steps object as that object's target, moves the objects just past the left or right screen
 * edge, and makes step 6 transparent. Update then walks TaskIndex through pairs of states: an even
 * state sets speeds, and the odd state after it animates steps toward their targets each frame,
 * then adds 1 and pauses 0.1 seconds through RestTime. The order is steps 0 and 1, step 2, step 5,
 * step 4, step 3, then a fade-in and shrink of step 6, a 3 second wait and a load of the
 * LoadingGame level. From TaskIndex 2 on, any click or touch jumps straight to that level.
 */
using System.Net.Sockets;
using System.Runtime;
using UnityEngine;

/*
 * 游戏登录类。
 */
public class Loging : MonoBehaviour
{
    // 完成登录
    private const int FinishLogin = 1000;


    // 是否预加载游戏场景
    public bool PreloadGameScence;

    // 相机
    public Camera MainCamera;

    // 步骤，从左边进入
    // 0标题，
    // 1虚拟摇杆
    // 2障碍物
    // 3直线轨道
    // 4左一转弯
    // 5右二转弯
    // 6小车
    public GameObject[] Go_Steps;

    // 目标状态
    private InfoRecord[] AimInfos;


    // 世界坐标
    private Vector3 WorldLeftTop;
    /// <summary>
    /// Both corners are filled in Start, and only their x values are used, as the off-screen start
    /// columns for SetPositionLeft and SetPositionRight.
    /// </summary>
    private Vector3 WorldRightTop;

    // 当前任务索引
    private int TaskIndex;

    // 移动速度
    private float MoveXSpeed;
    /// <summary>
    /// These speeds are multiplied by Time.deltaTime in DoTask1, DoTask2 and MoveToAim, but DoTask6
    /// adds ZoomSpeed and AlphaSpeed once per frame.
    /// </summary>
    private float MoveYSpeed;
    private float ZoomSpeed;
    /// <summary>
    /// CurrentZoom is a factor on the recorded target scale: it rises to 1 in MoveToAim and falls
    /// to 1 in DoTask6.
    /// </summary>
    private float CurrentZoom;
    private float RotateSpeed;
    /// <summary>
    /// Holds the authored _TintColor alpha of step 6, read before InitGameObjectStartState zeroes
    /// it.
    /// </summary>
    private float AimAlpla;
    private float AlphaSpeed;
    /// <summary>
    /// Index into Go_Steps and AimInfos that DoTask3Go animates, set by cases 4, 6 and 8.
    /// </summary>
    private int CurrentGoIndex;

    // 当前休息
    private float RestTime;

    // 加载时间
    private float LoadingTime;


    // 初始化坐标系
    void Start()
    {
        // 保存目标状态
        AimInfos = new InfoRecord[Go_Steps.Length];
        // Targets must be captured before InitGameObjectStartState moves the objects, since every
        // later animation runs toward these stored values.
        for (int i = 0; i < Go_Steps.Length; i++)
        {
            // 拿到物体实例
            GameObject go = Go_Steps[i];

            // 创建记录器
            InfoRecord infoRecord = new InfoRecord();
            infoRecord.Position = go.transform.position;
            infoRecord.EulerAngers = go.transform.eulerAngles;
            infoRecord.Scale = go.transform.localScale;

            // 添加到数组中记录
            AimInfos[i] = infoRecord;
        }


        // 设定世界坐标的位置
        WorldLeftTop = MainCamera.ScreenToWorldPoint(new Vector3(0, Screen.height, 10));
        // A z of 10 picks the point 10 units in front of the camera, so the edges are taken at
        // that depth.
        WorldRightTop = MainCamera.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10));

        // 初始化物体状态
        InitGameObjectStartState();
    }

    // 初始化物体开始位置
    private void InitGameObjectStartState()
    {
        // 开始位置初始化
        SetPositionRight(Go_Steps[0], 0.01f, 0);
        // Steps 0 and 2 start beyond the right edge and slide left. Steps 1, 3, 4 and 5 start
        // beyond the left edge and slide right, and 3 to 5 are also lowered 2 units so MoveToAim
        // raises them.
        SetPositionLeft(Go_Steps[1], -0.01f, 0);
        SetPositionRight(Go_Steps[2], 0.01f, 0);
        SetPositionLeft(Go_Steps[3], -0.01f, -2);
        SetPositionLeft(Go_Steps[4], -0.01f, -2);
        SetPositionLeft(Go_Steps[5], -0.01f, -2);

        // The target alpha is read here, before the line below sets it to 0.
        AimAlpla = Go_Steps[6].renderer.material.GetColor("_TintColor").a;

        // 把透明度设置为0
        SetStepGameObjectColor(Go_Steps[6], 0);

        // 设置任务开始状态
        TaskIndex = 0;
    }

    // 设置游戏物体的颜色
    private void SetStepGameObjectColor(GameObject go, float alphaValue)
    {
        // Only the alpha channel of _TintColor is changed; the other channels are written back as
        // read.
        Color color = go.renderer.material.GetColor("_TintColor");
        color.a = alphaValue;
        go.renderer.material.SetColor("_TintColor", color);
    }

    // 设定物体的开端位置
    private void SetPositionLeft(GameObject go, float offsetx, float offsety)
    {
        Vector3 position = go.transform.position;
        Vector3 sclae = go.transform.localScale;
        // Puts the centre half the x scale past the left edge, e.g. left edge -5, scale 2 and
        // offset -0.01 give x = -6.01. Only y takes the other offset, and z is kept.
        go.transform.position = new Vector3(WorldLeftTop.x - sclae.x / 2 + offsetx, position.y + offsety, position.z);
    }

    // 设置右边位置
    private void SetPositionRight(GameObject go, float offsetx, float offsety)
    {
        Vector3 position = go.transform.position;
        Vector3 sclae = go.transform.localScale;
        // Mirror of SetPositionLeft, e.g. right edge 5, scale 2 and offset 0.01 give x = 6.01.
        go.transform.position = new Vector3(WorldRightTop.x + sclae.x / 2 + offsetx, position.y + offsety, position.z);
    }

    // Update is called once per frame
    void Update()
    {
        // While resting, the frame does nothing but count down, so clicks and touches are also
        // ignored.
        if (RestTime > 0)
        {
            RestTime -= Time.deltaTime;
            return;
        }

        // 检测点击屏幕，如果点击到了屏幕那么，马上进入业务逻辑
        if (Input.GetMouseButton(0) && TaskIndex >= 2)
        {
            // Skipping is allowed only from TaskIndex 2, after steps 0 and 1 are in place, and it
            // sets ScenceChange.GlobleScenceIndex to 1 before loading.
            ScenceChange.GlobleScenceIndex = 1;
            Application.LoadLevel("LoadingGame");
            return;
        }

        // 触屏检测
        if (Input.touchCount > 0 && TaskIndex >= 2)
        {
            // Same skip for touch input.
            ScenceChange.GlobleScenceIndex = 1;
            Application.LoadLevel("LoadingGame");
            return;
        }

        // Each even case computes speeds once and moves to the next odd case, which runs every
        // frame until it adds 1 to TaskIndex.
        switch (TaskIndex)
        {
            // 处理任务1
            // 处理虚拟摇杆和障碍物物体移动到位
            case 0:
                {
                    // Starts at 10, and DoTask1 adds 25 per second, so the slide accelerates.
                    MoveXSpeed = 10;
                    // 把任务切换到任务2
                    TaskIndex = 1;
                    break;
                }
            case 1:
                DoTask1();
                break;
            // 处理任务2 直轨
            case 2:
                {
                    // Resets the slide speed for step 2, and DoTask2 adds 30 per second.
                    MoveXSpeed = 10;
                    TaskIndex = 3;
                    break;
                }
            case 3:
                DoTask2();
                break;
            case 4:// 处理NPC
                {
                    CurrentGoIndex = 5;
                    // Speeds are chosen so the move and the zoom from 0.1 to 1 both take about 0.2
                    // seconds, e.g. a 3 unit x gap gives MoveXSpeed 15.
                    CalculateParameter(0.2f, Go_Steps[CurrentGoIndex], AimInfos[CurrentGoIndex]);
                    TaskIndex = 5;
                    break;
                }
            case 5:
                DoTask3Go();
                break;
            case 6: // 主角
                {
                    CurrentGoIndex = 4;
                    CalculateParameter(0.2f, Go_Steps[CurrentGoIndex], AimInfos[CurrentGoIndex]);
                    TaskIndex = 7;
                    break;
                }
            case 7:
                DoTask3Go();
                break;
            case 8: //小车
                {
                    CurrentGoIndex = 3;
                    CalculateParameter(0.2f, Go_Steps[CurrentGoIndex], AimInfos[CurrentGoIndex]);
                    TaskIndex = 9;
                    break;
                }
            case 9:
                DoTask3Go();
                break;
            case 10:
                {
                    // 计算速度
                    float time = 20f;
                    // Step 6 starts at 1.8 times its recorded x and y scale and shrinks to 1.
                    CurrentZoom = 1.8f;
                    GameObject go = Go_Steps[6];
                    Color color = go.renderer.material.GetColor("_TintColor");
                    // Alpha is still 0 from InitGameObjectStartState, so both values are per-frame
                    // steps that reach their targets in 20 frames, e.g. ZoomSpeed = (1 - 1.8) / 20
                    // = -0.04.
                    AlphaSpeed = (AimAlpla - color.a) / time;
                    ZoomSpeed = (1.0f - CurrentZoom) / time;
                    TaskIndex = 11;
                    break;
                }
            case 11:
                DoTask6();
                break;

            case FinishLogin:
                {
                    // Counts down the 3 seconds set at the end of DoTask6, then loads the level.
                    LoadingTime -= Time.deltaTime;
                    if (LoadingTime < 0)
                    {
                        Application.LoadLevel("LoadingGame");
                    }

                    break;
                }
            default:
                break;
        }

    }

    // 计算参数
    private void CalculateParameter(float timeSpan, GameObject go, InfoRecord aimInfo)
    {
        CurrentZoom = 0.1f;
        // MoveToAim moves an axis only while the object is below the target on it, which the start
        // offsets of steps 3 to 5 satisfy.
        MoveXSpeed = (aimInfo.Position.x - go.transform.position.x) / timeSpan;
        MoveYSpeed = (aimInfo.Position.y - go.transform.position.y) / timeSpan;
        // E.g. (1 - 0.1) / 0.2 = 4.5 per second.
        ZoomSpeed = (1.0f - CurrentZoom) / timeSpan;
    }

    // 处理任务1
    private void DoTask1()
    {
        bool bHadMoveOk = false;
        bool bHadMoveOk2 = false;
        // 控制虚拟摇杆移动
        Transform tf = Go_Steps[0].transform;
        Vector3 pos = tf.position;
        InfoRecord infoRecord = AimInfos[0];
        if (pos.x > infoRecord.Position.x)
        {
            // Clamping to the target lets the exact equality test below pass on the final frame.
            pos.x -= Time.deltaTime * MoveXSpeed;
            if (pos.x <= infoRecord.Position.x)
            {
                pos.x = infoRecord.Position.x;
            }
            tf.position = pos;
        }
        // Checked outside the move, so this object stays done on later frames while the other one
        // is still moving.
        if (pos.x == infoRecord.Position.x)
        {
            bHadMoveOk = true;
        }

        // 控制障碍物移动
        tf = Go_Steps[1].transform;
        pos = tf.position;
        infoRecord = AimInfos[1];
        if (pos.x < infoRecord.Position.x)
        {
            pos.x += Time.deltaTime * MoveXSpeed;
            if (pos.x >= infoRecord.Position.x)
            {
                pos.x = infoRecord.Position.x;
            }
            tf.position = pos;
        }
        if (pos.x == infoRecord.Position.x)
        {
            bHadMoveOk2 = true;
        }

        // One shared speed grows each frame, so both objects accelerate together.
        MoveXSpeed += Time.deltaTime * 25;
        // 全部移动完毕，那么就切换到下一个任务
        if (bHadMoveOk2 && bHadMoveOk)
        {
            // Moves on to case 2 after a 0.1 second pause.
            TaskIndex += 1;
            DoRest(0.1f);
        }
    }

    // 处理任务2
    private void DoTask2()
    {
        // 控制障碍物移动
        Transform tf = Go_Steps[2].transform;
        Vector3 pos = tf.position;
        InfoRecord infoRecord = AimInfos[2];
        if (pos.x > infoRecord.Position.x)
        {
            pos.x -= Time.deltaTime * MoveXSpeed;
            if (pos.x <= infoRecord.Position.x)
            {
                pos.x = infoRecord.Position.x;
            }
            tf.position = pos;
        }

        MoveXSpeed += Time.deltaTime * 30;
        // 全部移动完毕，那么就切换到下一个任务
        if (pos.x == infoRecord.Position.x)
        {
            // Moves on to case 4.
            TaskIndex += 1;
            DoRest(0.1f);
        }
    }

    // 执行NPC
    private void DoTask3Go()
    {
        // On arrival, goes from 5 to 6, from 7 to 8, or from 9 to 10, each after a 0.1 second
        // pause.
        if (MoveToAim(Go_Steps[CurrentGoIndex], AimInfos[CurrentGoIndex]))
        {
            TaskIndex += 1;
            DoRest(0.1f);
        }
    }

    // 处理任务6
    private void DoTask6()
    {
        int goIndex = 6;
        GameObject go = Go_Steps[goIndex];
        Color color = go.renderer.material.GetColor("_TintColor");
        if (color.a < AimAlpla)
        {
            // The step is not scaled by Time.deltaTime, so the fade takes 20 frames at any frame
            // rate.
            color.a += AlphaSpeed;
            if (color.a >= AimAlpla)
            {
                color.a = AimAlpla;
            }
            go.renderer.material.SetColor("_TintColor", color);
        }

        if (CurrentZoom > 1)
        {
            CurrentZoom += ZoomSpeed;
            if (CurrentZoom <= 1)
            {
                CurrentZoom = 1;
            }
            // Scale is rebuilt from the recorded target each frame so the factors don't compound;
            // z keeps its recorded value.
            Vector3 scale = AimInfos[goIndex].Scale;
            scale.x = scale.x * CurrentZoom;
            scale.y = scale.y * CurrentZoom;
            go.transform.localScale = scale;
        }

        // Both the fade and the shrink must finish before the switch to FinishLogin.
        if (color.a >= AimAlpla && CurrentZoom <= 1)
        {
            TaskIndex = FinishLogin;
            LoadingTime = 3;
            // Raises Unity's background loading thread priority for the 3 second wait.
            Application.backgroundLoadingPriority = ThreadPriority.High;
        }
    }


    // 往目物体标移动
    private bool MoveToAim(GameObject go, InfoRecord aimInfo)
    {
        Vector3 AimPosition = aimInfo.Position;
        Vector3 goPosition = go.transform.position;
        if (goPosition.x < AimPosition.x)
        {
            goPosition.x += Time.deltaTime * MoveXSpeed;
            if (goPosition.x >= AimPosition.x)
            {
                goPosition.x = AimPosition.x;
            }
            go.transform.position = goPosition;
        }
        if (goPosition.y < AimPosition.y)
        {
            goPosition.y += Time.deltaTime * MoveYSpeed;
            if (goPosition.y >= AimPosition.y)
            {
                goPosition.y = AimPosition.y;
            }
            go.transform.position = goPosition;
        }

        // 缩放
        if (CurrentZoom < 1)
        {
            // Scale is the recorded target times CurrentZoom on all three axes, so the object
            // grows from 0.1 of its size.
            CurrentZoom += Time.deltaTime * ZoomSpeed;
            if (CurrentZoom >= 1)
            {
                CurrentZoom = 1;
            }
            Vector3 scale = aimInfo.Scale;
            scale *= CurrentZoom;
            go.transform.localScale = scale;
        }

        // Arrival needs both axes at or past the target and the zoom at 1.
        if (goPosition.x >= AimPosition.x && goPosition.y >= AimPosition.y && CurrentZoom >= 1)
        {
            return true;
        }

        return false;
    }


    // 做休息
    private void DoRest(float time)
    {
        // Update counts RestTime down before doing anything else.
        RestTime = time;
    }
}
