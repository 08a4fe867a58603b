// Stand-in for namespaces the scripts import but never use: UnityEngine.Assertions, UnityEngine.EventSystems, Unity.VisualScripting, CreateArchive.Audio.
namespace UnityEngine.Assertions { internal class NamespaceMarker { } }
namespace UnityEngine.EventSystems { internal class NamespaceMarker { } }
namespace Unity.VisualScripting { internal class NamespaceMarker { } }
namespace CreateArchive.Audio { internal class NamespaceMarker { } }
