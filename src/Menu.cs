/*
 * Holds the back-light object whose animations Button plays for the start button.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    #region 属性

    public GameObject JuanZhuBackLight;

    #endregion
}
