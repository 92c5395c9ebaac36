/*
 * Its confirm button simply destroys the whole panel when clicked.
 */
using UnityEngine;

public class GetTiLIPal : MonoBehaviour
{

    /// <summary>
    /// 领取体力
    /// </summary>
	#region  公共变量
    public UIEventListener Btn_Sure;
    public TipItem item;
	#endregion

	#region 私有变量
	#endregion

    #region Unity回调函数

    void Start()
    {
        Btn_Sure.onClick = Close;
    }   
    #endregion

    void Close(GameObject go)
    {
        Destroy(this.gameObject);
    }

}
