// Stand-in for DG.Tweening and UnityEngine.EventSystems: imported by the scripts, nothing of them called.
namespace DG.Tweening { }
namespace UnityEngine.EventSystems { }
