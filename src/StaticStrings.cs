/*
 * Holds shared string names in one place: method names used with Invoke and InvokeRepeating,
 * shader keyword and property names, tags, and other identifiers. Because calls made by name fail
 * without a compile error, the value of each string, not its field name, must match its target.
 */
using UnityEngine;

public class StaticStrings : MonoBehaviour
{
    public static class Strings
    {
        public static readonly string UpdateList = "UpdateList";
        public static readonly string SendPacketData = "SendPacketData";
        public static readonly string HideHealth = "HideHealth";
        public static readonly string DestroyMe = "DestroyMe";

        public static readonly string Enemy = "Enemy";


        public static readonly string Kill = "Kill";
        /// <summary>
        /// Must equal the IntervalUpdate method name in Time_Text and TouchGameplayInfo, whose
        /// InvokeRepeating and CancelInvoke calls use this string.
        /// </summary>
        public static readonly string IntervalUpdate = "IntervalUpdate";
        public static readonly string SetParentOriginal = "SetParentOriginal";
        public static readonly string SetParentClear = "SetParentClear";

        public static readonly string UpdateTickets = "UpdateTickets";

        public static readonly string Restart = "Restart";
        public static readonly string SpawnPlayer = "SpawnPlayer";
        public static readonly string FindRandomMultiGame = "FindRandomMultiGame";
        public static readonly string MainMenu = "MainMenu";
        public static readonly string Quit = "Quit";
        public static readonly string MainMenuShow = "MainMenuShow";
        public static readonly string SingleMenu = "SingleMenu";
        public static readonly string MultiMenu = "MultiMenu";

        public static readonly string Refresh = "Refresh";

        /// <summary>
        /// These must match the keyword and global property names the clipping shaders read.
        /// Sphere_Section sets all of them through Shader calls.
        /// </summary>
        public static readonly string CLIP_SPHERE = "CLIP_SPHERE";
        public static readonly string CLIP_PLANE = "CLIP_PLANE";
        public static readonly string _SectionPoint = "_SectionPoint";
        public static readonly string _Radius = "_Radius";
        public static readonly string _MaxRadius = "_MaxRadius";
        public static readonly string _Color = "_Color";
        public static readonly string _CutHeight = "_CutHeight";



        public static readonly string Cloaked = "Cloaked";
        public static readonly string Shoot = "Shoot";
        public static readonly string Reload = "Reload";
        public static readonly string HideMuzzle = "HideMuzzle";
        public static readonly string Untagged = "Untagged";
        /// <summary>
        /// SpawnEnemy compares against a "Player" literal instead of this field, so changing one
        /// does not change the other.
        /// </summary>
        public static readonly string Player = "Player";
        public static readonly string Shield = "Shield";
        public static readonly string Hit = "Hit";
        public static readonly string Water = "Water";

        public static readonly string ShieldHide = "ShieldHide";
        public static readonly string ShieldUse = "ShieldUse";
        public static readonly string Cloak = "Cloak";
        public static readonly string ShootMissiles = "ShootMissiles";
        public static readonly string HorizontalR = "HorizontalR";
        public static readonly string HorizontalL = "HorizontalL";
        public static readonly string VerticalR = "VerticalR";
        public static readonly string VerticalL = "VerticalL";
        public static readonly string Special = "Special";
        public static readonly string UnCloak = "UnCloak";
        public static readonly string SyncHealth = "SyncHealth";
        public static readonly string DisableShield = "DisableShield";
        /// <summary>
        /// The field name and its value differ, so search by the value "EndlessMenu".
        /// </summary>
        public static readonly string MenuEndless = "EndlessMenu";

    }
}
