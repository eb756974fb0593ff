/*
 * Maps building marks to icon sprites chosen by level, configured in the Inspector.
 * GetIconByMarkLevel takes the first resource whose Mark equals the requested mark, and that
 * resource returns the first icon whose inclusive level range holds the level; otherwise null is
 * returned.
 */
using System;
using UnityEngine;

/// <summary>
/// UIDefine对应的建筑Icon资源
/// </summary>
public class UIBuildingIconResources : MonoBehaviour
{
    [Serializable]
    public class UIBuildingIconLevel
    {
        [SerializeField]
        public int MinLevel;

        [SerializeField]
        public int MaxLevel;

        [SerializeField]
        public Sprite Icon;
    }

    [Serializable]
    public class UIBuildingIconResource
    {
        [SerializeField]
        public EBuildings Mark;

        [SerializeField]
        public UIBuildingIconLevel[] Icons;

        /// <summary>
        /// Ranges are inclusive and checked in array order, so overlaps resolve to the earlier
        /// entry; with ranges 1–3 and 4–6, level 4 gives the second icon and level 7 gives null.
        /// </summary>
        public Sprite GetIconByLevel(int level)
        {
            foreach (UIBuildingIconLevel temp in Icons)
            {
                if (level >= temp.MinLevel && level <= temp.MaxLevel)
                {
                    return temp.Icon;
                }
            }

            return null;
        }
    }

    [SerializeField]
    private UIBuildingIconResource[] _resources;

    public UIBuildingIconResource[] Resources
    {
        get
        {
            return _resources;
        }
    }

    public Sprite GetIconByMarkLevel(EBuildings mark, int level)
    {
        foreach (UIBuildingIconResource temp in Resources)
        {
            // Only the first entry with a matching mark is searched; a later entry with the same
            // mark is never consulted.
            if (temp.Mark.Equals(mark))
            {
                return temp.GetIconByLevel(level);
            }
        }

        return null;
    }
}
