/*
 * Process-wide pool keyed by string, holding a per-type ArrayList used as a stack. Pooled
 * GameObjects carry a PoolType component with their key, so FreeGameObject can file them without
 * being told the type. Freed objects are deactivated, moved to a far-off location and put under
 * one "Pool" parent. A get pops the most recently freed entry, or instantiates when the list is
 * empty. Clean destroys each pooled GameObject and drops every list.
 */
using System;
using UnityEngine;
using System.Collections;

public class Pool
{
    /// <summary>
    /// Shared parent for freed GameObjects, created on the first free.
    /// </summary>
    private static GameObject PoolParent = null;
    private static Pool instance = null;
    private Hashtable Container = null;
    private Pool()
    {
        Container = new Hashtable();
        HideLocation = new Vector3(-1000, -1000, -1000);
    }
    // Use this for initialization  
    void Start()
    {

    }
	private Vector3 HideLocation = Vector3.zero;
    /// <summary>
    /// Creates the single instance lazily, under a lock on the Pool type.
    /// </summary>
    static public Pool GetInstance()
    {
        lock (typeof(Pool))
        {
            if (instance == null)
            {
                instance = new Pool();
            }
            return instance;
        }

    }
	/// <summary>
	/// Adds count hidden, inactive copies of the prefab, each tagged and named with the type, so
	/// later gets reuse them instead of instantiating.
	/// </summary>
	public void PreLoadObject(string type,GameObject goprefab,int count ){
		ArrayList array = (ArrayList)Container[type];
		if( array == null ){
			array = new ArrayList();
			Container[type] = array;
		}
		GameObject go;
		for(int i=0;i<count;i++){
			go = (GameObject)GameObject.Instantiate(goprefab);
			go.AddComponent("PoolType");
			PoolType pt = go.GetComponent("PoolType") as PoolType;
			pt.Type = type;
			go.transform.position = HideLocation;
			go.name = type;
			go.SetActiveRecursively(false);
			array.Add(go);
		}
	}
    /// <summary>
    /// Pops the last stored object for the type, or else creates classtype with its parameterless
    /// constructor; the returned object is out of the pool until FreeObject adds it back.
    /// </summary>
    public object GetObject(string type, Type classtype)
    {
        ArrayList arrayList = (ArrayList)Container[type];
        if (arrayList == null)
        {            
            arrayList = new ArrayList();
            Container[type] = arrayList;
        }
        if (arrayList.Count > 0)
        {
            object o = arrayList[arrayList.Count - 1];
            arrayList.RemoveAt(arrayList.Count - 1);
            return o;
        }
        else
        {
            return Activator.CreateInstance(classtype);
        }
    }
    /// <summary>  
    /// 得到Gameobject  
    /// </summary>  
    /// <param name="type"> 应该为 prefab名字 分配。 PoolRaider.cs 中是 prefab。name</param>  
    /// <param name="goprefab">应该为prefab资源，解析prefab 类型时，如果类型对不上prefab会出错，请注意，所以用完及时freeobject出池</param>  
    /// <returns></returns>  
    /// <param name="pos"> 位置</param>  
    /// <param name="rotation"> 位置.旋转</param>  
	public GameObject GetGameObject(string type, GameObject goprefab,Vector3 pos,Vector3 rotation){
		return GetGameObjectBase(type,goprefab,pos,rotation,true);
	}
	public GameObject GetGameObjectInactive(string type, GameObject goprefab,Vector3 pos,Vector3 rotation){
		return GetGameObjectBase(type,goprefab,pos,rotation,false);
	}
    /// <summary>
    /// A reused object always gets pos and rotation as local values, while a new instance keeps its
    /// prefab values wherever they are zero. Activation happens only when requested, so the
    /// Inactive variant returns a reused object still inactive.
    /// </summary>
    private GameObject GetGameObjectBase(string type, GameObject goprefab,Vector3 pos,Vector3 rotation,bool active)
    {
        ArrayList array = (ArrayList)Container[type];
        if (array == null)
        {
            array = new ArrayList();
            Container[type] = array;
        }
        GameObject go = null;
        if (array.Count > 0)
        {
            go = (GameObject)array[array.Count - 1];
			go.transform.localPosition = pos;
			go.transform.localEulerAngles = rotation;
            array.RemoveAt(array.Count - 1);
        }
        else
        {
            go = (GameObject)UnityEngine.Object.Instantiate(goprefab);
			if( pos != Vector3.zero ){
				go.transform.localPosition = pos;
			}
			if( rotation != Vector3.zero ){
				go.transform.localEulerAngles = rotation;
			}
            go.AddComponent("PoolType");
            PoolType pt = go.GetComponent("PoolType") as PoolType;
            pt.Type = type;
        }
		if(active && !go.active){
			go.SetActiveRecursively(true);
		}
        return go;
    }
    public int CheckPoolObjCount(string type)
    {
        ArrayList array = (ArrayList)Container[type];
        if (array != null)
        {
            return array.Count;
        }
        return 0;
    }

    /// <summary>
    /// An object without a PoolType component is reparented but not stored.
    /// </summary>
    public void FreeGameObject(GameObject gameobject)
    {
        if (gameobject == null)
            return;
		gameobject.transform.parent = GetParent().transform;
        PoolType pt = gameobject.GetComponent("PoolType") as PoolType;
        if (pt != null)
        {
            ArrayList array = (ArrayList)Container[pt.Type];
            if (array == null)
            {
                array = new ArrayList();
                Container[pt.Type] = array;
            }
            gameobject.SetActiveRecursively(false);
            try
            {
                gameobject.transform.position = HideLocation;
                array.Add(gameobject);

            }
            catch (Exception)
            {
            }           
        }
    }
    private GameObject GetParent()
    {
        if (PoolParent == null)
        {
            PoolParent = new GameObject("Pool");          
        }
        return PoolParent;
    }
    /// <summary>
    /// Nothing checks whether obj is already stored, so freeing it twice stores it twice.
    /// </summary>
    public void FreeObject(string type, object obj)
    {
        if (obj == null)
        {
            return;
        }
        ArrayList array = (ArrayList)Container[type];

        if (array == null)
        {
            array = new ArrayList();
            Container[type] = array;
        }
        array.Add(obj);
    }
    
    /// <summary>
    /// Only GameObject entries are destroyed; other objects are dropped with the old table, and
    /// PoolParent is kept.
    /// </summary>
    public void Clean()
    {
        IDictionaryEnumerator ide = Container.GetEnumerator();  

        while (ide.MoveNext())
        {
            DictionaryEntry de = (DictionaryEntry)ide.Current;
            ArrayList arrayList = (ArrayList)de.Value;
            foreach (object go in arrayList)
            {
                if (go is GameObject)
                    UnityEngine.Object.Destroy((GameObject)go);
            }
        }
        Container = new Hashtable();
    }
}
