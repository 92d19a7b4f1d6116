/*
 * Shows or hides terrain meshes by their distance from the main camera. Each TerrainNode adds
 * itself to the manager's list on Start and removes itself on destroy. Once the camera is found,
 * OnUpdate calls Check on every node each interval seconds, or at once when forced.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainNode : MonoBehaviour
{
    [SerializeField] private float checkDis = 260.0f;
    private Vector3 cPos;
    private Renderer renderer;

    private void Start()
    {
        Singleton<TerrainManager>.Instance.terrains.Add(this);
        // Centre of the mesh bounds offset by the object's position, computed once; later movement
        // of the object is not followed.
        cPos = transform.GetComponent<MeshFilter>().mesh.bounds.center + transform.position;
        renderer = GetComponent<Renderer>();
    }

    public void Check(Camera camera)
    {
        // During the first 5 seconds after a level loads, renderers keep their current state.
        if (null == camera || Time.timeSinceLevelLoad < 5f)
        {
            return;
        }

        // For example, a centre 300 units from the camera with checkDis 260 disables the renderer.
        this.renderer.enabled = (this.cPos - camera.transform.position).magnitude < this.checkDis;
    }

    private void OnDestroy()
    {
        Singleton<TerrainManager>.Instance.terrains.Remove(this);
    }
}

public class TerrainManager : Singleton<TerrainManager>
{
    [SerializeField] public List<TerrainNode> terrains;

    public float interval = 3f; //3秒检查一次

    private float timeAdd = 0f;

    private Camera camera;

    public Camera Camera
    {
        get { return camera; }
    }

    public override void Init()
    {
        if (terrains == null)
        {
            terrains = new List<TerrainNode>();
        }

        CheckCamera();
    }

    public void OnUpdate(float deltaTime, bool force = false)
    {
        CheckCamera();

        if (null == camera) return;
        this.timeAdd += deltaTime;
        // timeAdd is reset to 0 rather than reduced, so with interval 3 and steps of 1 the check
        // runs on the 4th step.
        if (this.timeAdd > interval || force)
        {
            this.timeAdd = 0f;
            if (terrains != null)
            {
                for (var i = 0; i < terrains.Count; i++)
                {
                    terrains[i].Check(camera);
                }
            }
        }
    }

    private void CheckCamera()
    {
        // Searched only while no camera is held. GetComponentsInChildren includes Camera.main
        // itself, so the first camera named Main Camera on it or below it is used.
        if (null == camera && null != Camera.main)
        {
            foreach (var cam in Camera.main.GetComponentsInChildren<Camera>())
            {
                if (cam.name == "Main Camera")
                {
                    camera = cam;
                    break;
                }
            }
        }
    }

    public override void Dispose()
    {
    }
}
