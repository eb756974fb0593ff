/*
 * Shows the level-1 icon of the building named by an unlock id in one level-upgrade list item.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 升级界面物品
/// </summary>
public class UILevelUpgradePanelItem : MonoBehaviour
{
    [SerializeField]
    private Image img_Icon;


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="id"></param>
    public void Init(string id)
    {
        if (UISystemMain.Instance != null && UISystemMain.Instance.UIBuildingIconResources != null)
        {
            try
            {
                // An id that names no EBuildings member makes Enum.Parse throw; the error is
                // logged and the icon keeps its sprite.
                img_Icon.sprite = UISystemMain.Instance.UIBuildingIconResources.GetIconByMarkLevel((EBuildings)System.Enum.Parse(typeof(EBuildings), id), 1);
            }
            catch (System.Exception e)
            {
                Debug.Log("无此建筑:" + id + " 异常为：" + e);
            }
        }
    }
}
