/*
 * Debug helper that turns the current NavMesh triangulation into a mesh on a new GameObject named
 * NavMeshModel, and destroys that object again on Clear.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 调试用：把当前场景的寻路网格做成一个看得见的模型（聊天 @showNav 1 生成，@showNav 0 清除）。
/// </summary>
public static class BuildModel
{
    private static GameObject _goNavMesh;

    public static void Start()
    {
        // Clearing first means repeated Start calls never leave more than one model alive.
        Clear();
        NavMeshTriangulation triangulation = NavMesh.CalculateTriangulation();
        Mesh mesh = new Mesh();
        mesh.vertices = triangulation.vertices;
        mesh.triangles = triangulation.indices;
        _goNavMesh = new GameObject("NavMeshModel");
        _goNavMesh.AddComponent<MeshFilter>().mesh = mesh;
        _goNavMesh.AddComponent<MeshRenderer>();
    }

    public static void Clear()
    {
        if (_goNavMesh != null)
        {
            Object.Destroy(_goNavMesh);
            _goNavMesh = null;
        }
    }
}
