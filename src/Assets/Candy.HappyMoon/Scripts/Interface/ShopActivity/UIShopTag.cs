/*
 * Positions a shop tab toggle in a horizontal row by index, and tells the shop manager when it
 * becomes checked. The first tab selects itself during Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIShopTag : MonoBehaviour
{
    /// <summary>
    /// The x position is -324 + index * 175; for example, index 2 lands at 26.
    /// </summary>
    private readonly float VALUE_TAG_ORIGINALPOSX = -324f;
    private readonly float VALUE_TAG_OFFSETX = 175f;

    public EShopTag Tag { get { return _tag; } }
    public int Index { get { return _index; } }

    /// <summary>
    /// -1 means Init has not run yet, so toggle events fired before then are ignored.
    /// </summary>
    private int _index = -1;

    [SerializeField]
    private EShopTag _tag;
    [SerializeField]
    private Toggle tog_Tag;

    private UIShop _manager;

    public void Init(UIShop manager, int index)
    {
        _manager = manager;
        _index = index;

        Vector2 position = this.gameObject.GetComponent<RectTransform>().anchoredPosition;
        position = new Vector2(VALUE_TAG_ORIGINALPOSX + index * VALUE_TAG_OFFSETX, position.y);
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = position;

        // The handler is called directly so the manager learns about the initial tab even if
        // setting isOn triggers no change event.
        if (_index == 0)
        {
            this.tog_Tag.isOn = true;
            this.OnToggleValueChanged_Tag(true);
        }
        else
            this.tog_Tag.isOn = false;
    }

    public void SetDepth(int depth)
    {
        // A higher sibling index draws this tab over its siblings.
        this.gameObject.GetComponent<RectTransform>().SetSiblingIndex(depth);
    }

    public void OnToggleValueChanged_Tag(bool isChecked)
    {
        if (_manager != null && _index != -1)
        {
            if (isChecked)
            {
                _manager.OnTagChanged(this);
            }
        }
    }
}
