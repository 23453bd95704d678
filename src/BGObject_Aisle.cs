/*
 * Builds one child window per distinct window name in the city category table, then shows only the
 * window that matches the current background interior. Awake creates the windows once, OnEnable
 * picks which one to show, and OnDisable hides them all. WindowNameList and WindowList stay
 * index-aligned, so position i in both lists refers to the same prefab name and its instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class BGObject_Aisle : MonoBehaviour
{
    List<string> WindowNameList = new List<string>();
    List<GameObject> WindowList = new List<GameObject>();

    void Awake()
    {
        CreateWindow();
    }

    void OnEnable()
    {
        SetUI();
    }

    void OnDisable()
    {
        for (int i = 0; i < WindowList.Count; i++)
        {
            WindowList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Duplicate window names are skipped, so several categories that share a window reuse one
    /// child. Each prefab is loaded from Resources under Prefabs/ by its window name.
    /// </summary>
    void CreateWindow()
    {
        for (int i = 0; i < MonoSingleton<TableManager>.Instance.city_category_table.city_category.Count; i++)
        {
            if (!WindowNameList.Contains(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].window))
            {
                WindowNameList.Add(MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].window);

                GameObject WindowObject = NGUITools.AddChild(this.gameObject, Resources.Load("Prefabs/" + MonoSingleton<TableManager>.Instance.city_category_table.city_category[i].window) as GameObject);
                
                WindowList.Add(WindowObject);
            }   
        }
    }

    /// <summary>
    /// The background interior's name is compared with the index plus one, so a name of 1 shows the
    /// first created window. A name outside 1..Count leaves every window hidden.
    /// </summary>
    void SetUI()
    {
        for (int i = 0; i < WindowNameList.Count; i++)
        {
            if (DataManager.GetData.commonInfo.Get_InteriorInfo(InteriorType.Background).name == (i + 1))
            {
                WindowList[i].SetActive(true);
            }
            else
            {
                WindowList[i].SetActive(false);
            }
        }
    }
}
