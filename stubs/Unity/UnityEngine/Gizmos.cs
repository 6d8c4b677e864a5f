// Stand-in for UnityEngine.Gizmos: the editor's scene-view drawing helpers, called from
// OnDrawGizmos; nothing is drawn (the player never calls OnDrawGizmos).
namespace UnityEngine
{
    public static class Gizmos
    {
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
