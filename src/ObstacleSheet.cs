/*
 * Pools obstacle instances for one sheet and lays them out from its templates. Awake finds, for
 * each obstacle category, the largest template count across all of ObstacleManager's sheets and
 * instantiates that many prefab copies under a named parent. Setup copies each template's
 * transform and settings onto the pooled block at the same category and position, activates it,
 * and in the Main scene may mirror the sheet. Reset hides those blocks again. Category positions
 * line up across templateList, blockPrefabs and obstacleNames.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

public class ObstacleSheet : MonoBehaviour
{

    /// <summary>
    /// Runtime pool per category, built in Awake; templateList holds the layout that gets copied
    /// onto it.
    /// </summary>
    private List<ObstacleList> obstacleList;

    [NamedListAttribute("Coins", "Walls", "Portals",
        "Lifts", "Thwomps", "Fields",
        "Spinners", "Bumpers", "Gates",
        "Spinning Gates", "Moles", "Lines",
        "Boost", "Shield", "Magnet", "Tutorial", "Fan")]
    public List<ObstacleList> templateList;


    [NamedListAttribute("Coin", "Wall", "Portal",
        "Lift", "Thwomp", "Field",
        "Spinner", "Bumper", "Gate",
        "Spinning Gate", "Mole", "Lines",
        "Boost", "Shield", "Magnet", "Tutorial", "Fan")]
    public List<ObstacleBlock> blockPrefabs;

    public float height;
    private bool reversed;

    private string[] obstacleNames =
        { "Coins", "Walls", "Portals",
        "Lifts", "Thwomps", "Fields",
        "Spinners", "Bumpers", "Gates",
        "Spinning Gates", "Moles", "Lines", "Boost", "Shield", "Magnet", "Tutorial", "Fan"

    };

    /// <summary>
    /// Sized per prefab category so any sheet's template can be laid out on this sheet's pool.
    /// </summary>
    private List<int> maxObstacleCount;

    void Awake()
    {

        maxObstacleCount = new List<int>(blockPrefabs.Count);
        for (int i = 0; i < blockPrefabs.Count; i++)
        {
            maxObstacleCount.Add(0);
        }
        // Reads ObstacleManager.instance, so that manager must exist before this Awake runs.
        for (int j = 0; j < ObstacleManager.instance.allSheets.Count; j++)
        {
            for (int i = 0; i < ObstacleManager.instance.allSheets[j].templateList.Count; i++)
            {
                if (ObstacleManager.instance.allSheets[j].templateList[i].obstacleBlocks.Count > maxObstacleCount[i])
                {
                    maxObstacleCount[i] = ObstacleManager.instance.allSheets[j].templateList[i].obstacleBlocks.Count;
                }
            }
        }

        obstacleList = new List<ObstacleList>();
        for (int i = 0, j; i < blockPrefabs.Count; i++)
        {
            GameObject parent = new GameObject();
            parent.transform.SetParent(transform);
            parent.transform.localPosition = Vector3.zero;
            parent.transform.localScale = Vector3.one;
            parent.transform.localEulerAngles = Vector3.zero;
            parent.name = obstacleNames[i];
            obstacleList.Add(new ObstacleList());
            // Each category creates as many instances as the largest sheet needs, named like
            // "Walls (2)".
            for (j = 0; j < maxObstacleCount[i]; j++)
            {
                GameObject o = Instantiate(blockPrefabs[i].gameObject, parent.transform);
                o.name = obstacleNames[i] + " (" + j + ")";
                obstacleList[i].obstacleBlocks.Add(o.GetComponent<ObstacleBlock>());
            }
        }
    }

    public void Setup()
    {
        for (int i = 0; i < templateList.Count; i++)
        {
            for (int j = 0; j < templateList[i].obstacleBlocks.Count; j++)
            {
                // Needs pooled block j to exist, which holds for template counts up to the maximum
                // found in Awake.
                CopyBlock(obstacleList[i].obstacleBlocks[j], templateList[i].obstacleBlocks[j]);
                obstacleList[i].obstacleBlocks[j].gameObject.SetActive(true);
            }
        }

        if (SceneManager.GetActiveScene().name == "Main")
        {
            // Integer range 0 to 9, so values 5 to 9 mirror the sheet: half the time.
            if(Random.Range(0, 10) > 4)
            {
                // reversed is cleared only by Reset, so a repeat Setup without Reset stays
                // mirrored.
                reversed = true;
            }
            if (reversed)
            {
                // A negative x scale flips the whole layout left to right.
                transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }
    }

    public void Reset()
    {
        for (int i = 0; i < templateList.Count; i++)
        {
            for (int j = 0; j < templateList[i].obstacleBlocks.Count; j++)
            {
                // Only blocks covered by the templates are hidden; the scale stays until the next
                // Setup in Main.
                obstacleList[i].obstacleBlocks[j].gameObject.SetActive(false);
            }
        }
        reversed = false;
    }

    public void CopyBlock(ObstacleBlock _original, ObstacleBlock _template)
    {
        _original.transform.localPosition = _template.transform.localPosition;
        _original.transform.localEulerAngles = _template.transform.localEulerAngles;
        _original.transform.localScale = _template.transform.localScale;
        // Per-type settings are handed to the block's own Setup override.
        _original.Setup(_template);
    }

    private void OnDrawGizmos()
    {
        // Red bars at y 0 and y height, 100 units wide in the sheet's local space, mark the
        // sheet's vertical extent.
        Gizmos.matrix = transform.localToWorldMatrix;
        Gizmos.color = Color.red;
        Gizmos.DrawCube(Vector3.zero, new Vector3(100f, 0.1f, 0f));
        Gizmos.color = Color.red;
        Gizmos.DrawCube(new Vector3(0f, height, 0f), new Vector3(100f, 0.1f, 0f));
    }

}



/// <summary>
/// Serializable container for one category's blocks; the constructor ensures the list is never null
/// on creation.
/// </summary>
[System.Serializable]
public class ObstacleList
{
    public List<ObstacleBlock> obstacleBlocks;

    public ObstacleList()
    {
        obstacleBlocks = new List<ObstacleBlock>();
    }
}
