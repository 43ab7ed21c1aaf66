/*
 * Stand-ins for plug-ins the scripts only name: EasyTouch (aliased, never used) and namespaces
 * that are only imported (Gaia, Welridor, Es2Excel, UnityStandardAssets.ImageEffects). An empty
 * namespace from another assembly does not resolve in a using directive, so each holds a marker type.
 */
namespace HedgehogTeam.EasyTouch { public class EasyTouch { } }

/// <summary>The scripts only import this namespace (WhistleScript, UIManagr).</summary>
namespace Gaia { internal sealed class NamespaceMarker { } }
/// <summary>The scripts only import this namespace (CollecSprite).</summary>
namespace Welridor { internal sealed class NamespaceMarker { } }
/// <summary>The scripts only import this namespace (CreditManager, CollecSprite, ColleSceneManager).</summary>
namespace Es2Excel { internal sealed class NamespaceMarker { } }
/// <summary>The scripts only import this namespace (WhistleScript).</summary>
namespace UnityStandardAssets.ImageEffects { internal sealed class NamespaceMarker { } }
