/*
 * Keeps a grid of pooled water tiles laid out around the Center transform so that water surrounds
 * it as it moves. Start takes LineCount*ColumnCount tiles from the pool once and schedules
 * SetWaters every 0.3 seconds, which snaps the grid to tile-sized steps around Center. Update
 * scrolls the texture on every cached tile while enableUV is set through EnableUV or DisableUV.
 */
using UnityEngine;

public class WaterManager : MonoBehaviour {
	
    public GameObject WaterPrefab;
    public int WaterWidth_X;
    public int WaterWidth_Z;
    public int WaterY;
    public Transform Center;
    public int LineCount;
    public int ColumnCount;
    public Pool PoolIns;

    private bool enableUV;
    public float UV_ScollSpeedX ;
    public float UV_ScollSpeedY ;
    private Transform[] CachedWater;
    public GameObject CurrentWater;
    public GameObject WaterFloor;
    public int Offset;

	void Start () {
        PoolIns = Pool.GetInstance();
        // Tiles start at y -1000, out of view until the first SetWaters call moves them.
        Vector3 Pos = new Vector3(0, -1000, 0);
        CachedWater = new Transform[LineCount * ColumnCount];
        for (int i = 0; i < LineCount; i++)
        {
            for (int j = 0; j < ColumnCount; j++)
            {
                GameObject wo = PoolIns.GetGameObject("WATERPREFAB", WaterPrefab, Pos, Vector3.zero);
                // Row-major index; SetWaters walks the same order with its own counter, so it
                // fills exactly this array.
                CachedWater[i * ColumnCount + j] = wo.transform;
            }
        }
        InvokeRepeating("SetWaters",0,0.3f);
	}

    void Update()
    {
        if (enableUV)
        {
            // The offset comes from Time.time rather than an accumulated delta, so turning UV off
            // and on again jumps to where scrolling would have been.
            float UV_OffsetX = Time.time * UV_ScollSpeedX;
            float UV_OffsetY = Time.time * UV_ScollSpeedY;
            Vector2 UV_Offset = new Vector2(UV_OffsetX, UV_OffsetY);
            foreach (Transform water in CachedWater)
            {
                water.renderer.material.SetTextureOffset("_MainTex", UV_Offset);
            }
        }

    }
    
    public void DisableUV()
    { 
        enableUV = false;
    }

    public void EnableUV()
    { 
        enableUV = true;
    }

    private void SetWaters()
    {
        int HalfOfLineCount = LineCount / 2;
        int HalfOfColumnCount = ColumnCount / 2;
        int WatersIndex = 0;
        Vector3 Pos = new Vector3(0, WaterY, 0);
        // Casting and then integer dividing gives the tile cell, e.g. x 25 with width 10 gives
        // cell 2, so the widths must be nonzero.
        int CenterPosX = (int)Center.position.x / WaterWidth_X;
        int CenterPosZ = (int)Center.position.z / WaterWidth_Z;
        if (WaterFloor != null)
        {
            Vector3 pos = WaterFloor.transform.position;
            pos.x = Center.position.x;
            pos.z = Center.position.z;
            pos.y = WaterY-1;
            WaterFloor.transform.position = pos;
        }
        
        //防止人物奔跑中水源突然消失（需要平滑过度）
        Vector3 dir = Center.TransformDirection(Vector3.forward);
        // Only a facing exactly along a world axis shifts the grid by Offset cells; other headings
        // leave it centered.
        if(dir==Vector3.forward)
        {
            CenterPosZ += Offset;
        }else if(dir==Vector3.back)
        {
            CenterPosZ -= Offset;
        }else if(dir==Vector3.right)
        {
            CenterPosX += Offset;
        }else if(dir==Vector3.left)
        {
            CenterPosX -= Offset;
        }

        

        // Runs LineCount times: LineCount 5 gives i from -2 to 2, and LineCount 4 gives -2 to 1,
        // with the extra row on the negative side.
        for (int i = -HalfOfLineCount; i < LineCount - HalfOfLineCount; i++)
        {
            for (int j = -HalfOfColumnCount; j < ColumnCount - HalfOfColumnCount; j++)
            {
                Transform water = CachedWater[WatersIndex];
                WatersIndex++;
                Pos.x =  (i+CenterPosX)* WaterWidth_X;
                Pos.z =  (j+CenterPosZ)* WaterWidth_Z;
                water.position = Pos;
                water.transform.parent = this.transform;

            }
        }
    }

}
