/*
 * Hides the parts of a level that the character is far from. The inspector fills partsMatrix, a
 * grid of CullingPart cells, and Start stamps each cell with its (row, column) index. When a part
 * reports that the character entered it, cullMatrix keeps that cell and its four edge neighbours
 * shown and hides every other cell. cullObjects is a separate path that switches plain GameObjects
 * in allParts on or off against a given alive list. ins is set in Awake so that parts can reach
 * the manager from their trigger callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class CullingManager : MonoBehaviour {

    /// <summary>
    /// Set to the last instance that ran Awake; CullingPart reads charTag and calls cullMatrix
    /// through it.
    /// </summary>
    public static CullingManager ins;
    public string charTag = "character";
    int detailsDistance = 1;

    public PartsMatrix partsMatrix;
    public Vector2 initPartIndex;

    public GameObject[] allParts; // for culling with GameObjects

    [System.Serializable]
    public struct PartsMatrix
    {
        public Row[] rows;
    }

    [System.Serializable]
    public struct Row
    {
        public Column[] columns;
    }

    [System.Serializable]
    public struct Column
    {
        public CullingPart part;
    }


    public List<CullingPart> aliveParts = new List<CullingPart>();

    void Awake()
    {
        ins = this;
    }

	void Start () {
        setIndexes();
    }

    /// <summary>
    /// Index x holds the row and y holds the column, the same order cullMatrix reads back; for
    /// example, the part at rows[2].columns[3] gets (2, 3).
    /// </summary>
    void setIndexes()
    {
        for (int r = 0; r < partsMatrix.rows.Length; r++)
        {
            for (int c = 0; c < partsMatrix.rows[r].columns.Length; c++)
            {
                CullingPart cp = partsMatrix.rows[r].columns[c].part.transform.GetComponent<CullingPart>();
                cp.index = new Vector2(r, c);
            }
        }
    }

    public void cullMatrix(Vector2 partIndex)
    {


        aliveParts.Clear();

        // clear up the alive parts' list as Controller enters a new part

        // 5 alive parts which include itself and the 4 surrounding parts

        Vector2[] aliveIndexes = new Vector2[]
        {
            new Vector2(0, 1), new Vector2(1, 0), new Vector2(0, -1), new Vector2(-1, 0), new Vector2(0,0)
        };

        // For partIndex (2, 3) the candidates are (2, 4), (3, 3), (2, 2), (1, 3) and (2, 3). An
        // offset that leaves the grid, such as row -1, throws on the array access and the catch
        // skips it, so a corner cell like (0, 0) ends up with only three alive parts.
        for (int i = 0; i < 5; i++)
        {
            // get the manipulated index first
            float row = aliveIndexes[i].x;
            float col = aliveIndexes[i].y;

            try
            {
                Vector2 ind = new Vector2(partIndex.x + row, partIndex.y + col);

                // get parts through indexing its part matrix instead of references
                CullingPart cp = this.partsMatrix.rows[(int)ind.x].columns[(int)ind.y].part;

                // Add the part as alive
                if (cp != null)
                {
                    if (!aliveParts.Contains(cp))
                    {
                        aliveParts.Add(cp);
                    }
                }
            }
            catch
            {
                continue;
            }

        }



        // Every cell gets an explicit SetActive call, so a cell left over from the previous
        // neighbourhood is hidden and at most five cells stay shown.
        foreach (Row row in partsMatrix.rows)
        {
            foreach (Column col in row.columns)
            {
                CullingPart part = col.part;
                if (!aliveParts.Contains(part))
                {
                    part.SetActive(false);
                }
                else
                {
                    part.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Objects in aliveObjects are activated even if allParts does not list them; the activeSelf
    /// checks skip calls that would change nothing.
    /// </summary>
    public void cullObjects(GameObject[] aliveObjects)
    {
        foreach (GameObject obj in allParts)
        {
            if (!aliveObjects.Contains(obj))
            {
                if (obj.activeSelf)
                {
                    obj.SetActive(false);
                }
            }
        }

        foreach (GameObject alive in aliveObjects) {
            if (!alive.activeSelf)
            {
                alive.SetActive(true);
            }
        }
    }
}
