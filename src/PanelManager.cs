/*
 * Keeps one instance of each configured panel prefab in a shared SpawnPool, keyed by prefab name.
 * Awake registers each prefab with the pool and adopts a matching scene object, or else spawns and
 * despawns a copy. Open spawns a panel on demand and sets its depth by layer. Close despawns it
 * back to the pool.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// instance also serves as the open flag: Open spawns only when it is null, and Close clears it.
/// </summary>
[System.Serializable]
public class Panel
{
    public Transform prefab;
    public Transform instance;
    public string lastPanel;
	public int layer;
    public bool autoStart;
}

public class PanelManager : MonoBehaviour
{
    public Panel[] panels;

    
    public static PanelManager instance;
    public SpawnPool pool;

    private Dictionary<string, Panel> panelsDict = new Dictionary<string, Panel>();

    void Awake()
    {
        instance = this;

        // Deactivating and reactivating the pool runs its disable and enable handlers before any
        // prefab pool is added.
        pool.gameObject.SetActive(false);
        pool.gameObject.SetActive(true);

        foreach (var item in panels)
        {
            PrefabPool prefabPool = new PrefabPool(item.prefab);
            // No copies are preloaded, so the pool grows as panels spawn.
            prefabPool.preloadAmount = 0;
            pool.CreatePrefabPool(prefabPool);

            if (item.instance == null)
            {
                // A scene object named like the prefab is adopted instead of spawning a new one.
                GameObject node = GameObject.Find(item.prefab.name);
                if (node != null)
				    item.instance = node.transform;
            }

            if (item.instance != null)
            {
                item.instance.gameObject.SetActive(false);
                item.instance.gameObject.SetActive(true);
                // The adopted object joins the pool under the prefab's name, and instance is
                // cleared, so the panel counts as closed until opened.
                pool.Add(item.instance, item.prefab.name, true, true);
                item.instance = null;
            }
            else
            {
                // With no scene copy, one instance is spawned and despawned at once, so the pool
                // holds a copy for Open.
                var o = pool.Spawn(item.prefab);
                pool.Despawn(o);
            }

            if (item.autoStart && item.instance == null)
            {
                Create(item);
            }

            // Add throws if two panels share a prefab name.
            panelsDict.Add(item.prefab.name, item);
        }

    }

    public Panel GetPanel(string name)
    {
        Panel panel;
        // An unknown name gives null, which Open and Close log as an error.
        panelsDict.TryGetValue(name, out panel);
        return panel;
    }

    public Panel GetPanel(Transform prefab)
    {
        // Unlike the string overload, an unknown prefab throws KeyNotFoundException.
        return panelsDict[prefab.name];
    }


	public static Transform Open(string name)
	{
		return Open (name, null);
	}

    public static Transform Open(string name, string lastPanel)
    {
        Panel panel = instance.GetPanel(name);
        if (panel == null)
        {
            Debug.LogError(string.Format("Panel {0} Not Found", name));
            return null;
        }

        if (panel.instance == null)
        {
            Create(panel);
        }

		// Depth is z = 500 - layer * 100, so layer 0 sits at 500 and layer 2 at 300.
		panel.instance.localPosition = new Vector3 (0, 0, 500f - panel.layer * 100f);
        panel.lastPanel = lastPanel;

        return panel.instance; 
    }


    public static void Create(Panel panel)
    {
        panel.instance = instance.pool.Spawn(panel.prefab);
        panel.instance.name = panel.prefab.name;
        // Detaching to the scene root makes localPosition a world position.
        panel.instance.parent = null;
		panel.instance.localPosition = new Vector3 (0, 0, 500f - panel.layer * 100f);
    }


    public static void Close(Transform prefab)
    {

        Close(prefab.name);
    }

    public static void Close(string name)
    {
        Panel panel = instance.GetPanel(name);
        if (panel == null)
        {
            Debug.LogError(string.Format("Panel {0} Not Found", name));
            return;
        }

        if (panel.instance != null)
        {
            instance.pool.Despawn(panel.instance);
            panel.instance = null;
        }  
    }
}
