/*
 * Shows SystemControl's current drug count as a pooled number object under GO_Position, and swaps
 * it only when the count changes. Each count has its own pool key, so the old object is freed
 * under its old count's key before the new one is taken.
 */
using UnityEngine;

public class ShowDragCount : MonoBehaviour {
	public GameObject[] Numbers;
	public GameObject GO_Position;
	GameObject previousGO;
	int previousCount=-1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		SystemControl systemControl=SystemControl.Instance;
		if(systemControl!=null){
			int currentDragCount=systemControl.GetCurrentDrugCount();
			if(currentDragCount!=previousCount){
				//先释放
				if(previousGO!=null){
					Pool.GetInstance().FreeObject("GAMEUI_NUMBER"+previousCount.ToString(),previousGO);
					previousGO.SetActiveRecursively(false);
				}
				// The count indexes Numbers directly, so it must stay within 0 to
				// Numbers.Length-1.
				GameObject go=Pool.GetInstance().GetGameObject("GAMEUI_NUMBER"+currentDragCount.ToString(),Numbers[currentDragCount],Vector3.zero,Vector3.zero);
				go.transform.parent=GO_Position.transform;
				go.transform.localPosition=Vector3.zero;
				go.transform.localEulerAngles=Vector3.zero;
				go.transform.localScale=new Vector3(0.3f,0.4f,0.3f);
				
				previousCount=currentDragCount;
				previousGO=go;
			}
		}
	}
}
