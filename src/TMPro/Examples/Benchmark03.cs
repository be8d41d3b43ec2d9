/*
 * Start spawns NumberOfNPC objects at the world origin, each showing a yellow "@" at font size 96.
 * SpawnType picks the renderer: 0 uses a TextMeshPro component, and any other value uses a legacy
 * TextMesh drawn with TheFont.
 */
using UnityEngine;
using TMPro;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        /// <summary>
        /// 0 selects the TextMeshPro path; every other value selects the TextMesh path.
        /// </summary>
        public int SpawnType;
        public int NumberOfNPC = 12;
        /// <summary>
        /// Read only on the TextMesh path, where both its material and the font itself are used, so
        /// it must be assigned whenever SpawnType is not 0.
        /// </summary>
        public Font TheFont;


        void Awake()
        {
        }

        // Start is called just before any of the Update methods is called the first time.
        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    // Color32(255, 255, 0, 255) is fully opaque yellow.
                    textMeshPro.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                   
                    // The renderer's shared material is taken from TheFont so the mesh is drawn
                    // with that font's material.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;

                    textMesh.anchor = TextAnchor.MiddleCenter;

                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }
                
            }
        }

    }
}
