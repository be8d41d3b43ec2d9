/*
 * In the editor only, switches the project between three target platforms whenever the inspector
 * value changes. Each change overwrites four compiler response files with a single define symbol
 * and toggles the UI raycaster. It then hides the objects and disables the behaviours listed for
 * the other platforms before showing those listed for the chosen one. Finally it rewrites a
 * throwaway script with the current time, so the editor has a changed script to compile and the
 * new define takes effect.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public partial class Platform_Selection : MonoBehaviour
{
  /// <summary>
  /// The chosen value picks both the define written to the response files and which object and
  /// behaviour lists are shown.
  /// </summary>
  public enum Platforms
  {
    RIFT,
    GEARVR,
    MOBILE
  }

  [SerializeField]
  public Platforms platform;
  /// <summary>
  /// Each platform has one behaviour list and one object list, and null entries are skipped when
  /// toggling.
  /// </summary>
  [SerializeField]
  private MonoBehaviour[] GEARVRShowMonoBehaviours;
  [SerializeField]
  private MonoBehaviour[] RIFTShowMonoBehaviours;
  [SerializeField]
  private MonoBehaviour[] MOBILEShowMonoBehaviours;
  [SerializeField]
  private GameObject[] GEARVRShowGameObjects, RIFTShowGameObjects, MOBILEShowGameObjects;
  /// <summary>
  /// Every branch sets this, so it must be assigned, or the call throws before any list is toggled.
  /// </summary>
  [SerializeField]
  private GraphicRaycaster graphicsRaycaster;

  private Platform_Selection platformSelection;

  private void Awake()
  {
    // Awake, OnEnable and OnValidate all return at once in play mode, so switching only happens
    // while editing.
    if (Application.isPlaying == true) return;
    platformSelection = this;
  }

  private void OnEnable()
  {
    if (Application.isPlaying == true) return;
    Debug.Log("rsp set to IOS_MOBILE");
  }

  /// <summary>
  /// Runs when the platform field is edited in the inspector. The three checks are independent, but
  /// only one can match an enum value.
  /// </summary>
  private void OnValidate()
  {
    if (Application.isPlaying == true) return;
    if (platform == Platforms.GEARVR)
    {
      // WriteAllText replaces each file's whole content, so any other options in these response
      // files are lost.
      File.WriteAllText("Assets/csc.rsp", "-define:GEARVR");
      File.WriteAllText("Assets/smcs.rsp", "-define:GEARVR");
      File.WriteAllText("Assets/mcs.rsp", "-define:GEARVR");
      File.WriteAllText("Assets/gmcs.rsp", "-define:GEARVR");
      graphicsRaycaster.enabled = false;

      for (int i = 0; i < GEARVRShowGameObjects.Length; i++)
      {
        if (GEARVRShowGameObjects[i] != null) GEARVRShowGameObjects[i].SetActive(true);
      }
      for (int i = 0; i < RIFTShowGameObjects.Length; i++)
      {
        if (RIFTShowGameObjects[i] != null) RIFTShowGameObjects[i].SetActive(false);
      }
      for (int i = 0; i < MOBILEShowGameObjects.Length; i++)
      {
        if (MOBILEShowGameObjects[i] != null) MOBILEShowGameObjects[i].SetActive(false);
      }

      for (int i = 0; i < RIFTShowMonoBehaviours.Length; i++)
      {
        if (RIFTShowMonoBehaviours[i] != null) RIFTShowMonoBehaviours[i].enabled = false;
      }
      for (int i = 0; i < MOBILEShowMonoBehaviours.Length; i++)
      {
        if (MOBILEShowMonoBehaviours[i] != null) MOBILEShowMonoBehaviours[i].enabled = false;
      }

      // The chosen platform is shown after the others are hidden, so an entry listed for two
      // platforms ends up in the chosen platform's state.
      for (int i = 0; i < GEARVRShowGameObjects.Length; i++)
      {
        if (GEARVRShowGameObjects[i] != null) GEARVRShowGameObjects[i].SetActive(true);
      }
      for (int i = 0; i < GEARVRShowMonoBehaviours.Length; i++)
      {
        if (GEARVRShowMonoBehaviours[i] != null) GEARVRShowMonoBehaviours[i].enabled = true;
      }
    }
    if (platform == Platforms.RIFT)
    {
      File.WriteAllText("Assets/csc.rsp", "-define:RIFT");
      File.WriteAllText("Assets/smcs.rsp", "-define:RIFT");
      File.WriteAllText("Assets/mcs.rsp", "-define:RIFT");
      File.WriteAllText("Assets/gmcs.rsp", "-define:RIFT");
      graphicsRaycaster.enabled = false;

      for (int i = 0; i < GEARVRShowGameObjects.Length; i++)
      {
        if (GEARVRShowGameObjects[i] != null) GEARVRShowGameObjects[i].SetActive(false);
      }
      for (int i = 0; i < RIFTShowGameObjects.Length; i++)
      {
        if (RIFTShowGameObjects[i] != null) RIFTShowGameObjects[i].SetActive(true);
      }
      for (int i = 0; i < MOBILEShowGameObjects.Length; i++)
      {
        if (MOBILEShowGameObjects[i] != null) MOBILEShowGameObjects[i].SetActive(false);
      }

      for (int i = 0; i < GEARVRShowMonoBehaviours.Length; i++)
      {
        if (GEARVRShowMonoBehaviours[i] != null) GEARVRShowMonoBehaviours[i].enabled = false;
      }
      for (int i = 0; i < MOBILEShowMonoBehaviours.Length; i++)
      {
        if (MOBILEShowMonoBehaviours[i] != null) MOBILEShowMonoBehaviours[i].enabled = false;
      }

      for (int i = 0; i < RIFTShowGameObjects.Length; i++)
      {
        if (RIFTShowGameObjects[i] != null) RIFTShowGameObjects[i].SetActive(true);
      }
      for (int i = 0; i < RIFTShowMonoBehaviours.Length; i++)
      {
        if (RIFTShowMonoBehaviours[i] != null) RIFTShowMonoBehaviours[i].enabled = true;
      }
    }
    if (platform == Platforms.MOBILE)
    {
      // All four response files get the same define so every compiler that reads one of them sees
      // the mobile symbol.
      File.WriteAllText("Assets/csc.rsp", "-define:IOS_MOBILE");
      File.WriteAllText("Assets/smcs.rsp", "-define:IOS_MOBILE");
      File.WriteAllText("Assets/mcs.rsp", "-define:IOS_MOBILE");
      File.WriteAllText("Assets/gmcs.rsp", "-define:IOS_MOBILE");
      // Only the mobile branch turns the raycaster on, so pointer events reach this canvas only on
      // mobile.
      graphicsRaycaster.enabled = true;

      for (int i = 0; i < GEARVRShowGameObjects.Length; i++)
      {
        if (GEARVRShowGameObjects[i] != null) GEARVRShowGameObjects[i].SetActive(false);
      }
      for (int i = 0; i < RIFTShowGameObjects.Length; i++)
      {
        if (RIFTShowGameObjects[i] != null) RIFTShowGameObjects[i].SetActive(false);
      }

      for (int i = 0; i < GEARVRShowMonoBehaviours.Length; i++)
      {
        if (GEARVRShowMonoBehaviours[i] != null) GEARVRShowMonoBehaviours[i].enabled = false;
      }
      for (int i = 0; i < RIFTShowMonoBehaviours.Length; i++)
      {
        if (RIFTShowMonoBehaviours[i] != null) RIFTShowMonoBehaviours[i].enabled = false;
      }

      for (int i = 0; i < MOBILEShowMonoBehaviours.Length; i++)
      {
        if (MOBILEShowMonoBehaviours[i] != null) MOBILEShowMonoBehaviours[i].enabled = true;
      }
      for (int i = 0; i < MOBILEShowGameObjects.Length; i++)
      {
        if (MOBILEShowGameObjects[i] != null) MOBILEShowGameObjects[i].SetActive(true);
      }
    }
    // The text includes the current time, so the file's content changes on every call. Unity then
    // sees a changed script and recompiles, reading the new response files.
    File.WriteAllText("Assets/empty.cs", "//" + System.DateTime.Now.ToString());
  }
}
