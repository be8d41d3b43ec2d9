// The start's Island scene (host code, not the game's): the campaign map, loaded additively by the menu, with its
// seven stage highlights and the camera that renders the map background.
using UnityEngine;
using static Wiring;

public static class IslandScene
{
    public static void Build()
    {
        GameObject island = Obj("Island");
        GameObject map = Obj("Map", island, false);
        map.AddComponent<Map_Move>();
        GameObject[] highlights = new GameObject[7];
        for (int i = 0; i < highlights.Length; i++)
        {
            highlights[i] = Obj("Highlight_" + (i + 1), map, false);
            highlights[i].transform.localPosition = new Vector3(2f * i - 6f, 0f, 0f);
        }
        Add<Island>(island, "map", map, "stageHighlights", highlights);
        GameObject mapCamera = Obj("MapCamera", island);
        mapCamera.transform.localPosition = new Vector3(0f, 20f, 0f);
        mapCamera.AddComponent<Camera>().enabled = false;
        Add<MapBG>(mapCamera, "BGLayerMask", (LayerMask)(-1), "BGRenderTexture", new RenderTexture(512, 512, 16));
    }
}
