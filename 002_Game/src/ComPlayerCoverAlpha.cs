/*
 * Fades out tree meshes that stand between the main camera and this agent. OnUpdate caches the
 * main camera once and then calls UpdateMaterials, which linecasts on the "Tree" layer. It drops
 * the hit mesh's materials to alpha 0.3 and remembers them. On a frame with no hit, it sets every
 * remembered material back to 1 and forgets them all.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ComPlayerCoverAlpha : ComBase
{
    /// <summary>
    /// Materials that are currently faded. They are restored only on a frame where the linecast
    /// hits nothing.
    /// </summary>
    private List<Material> _materials = new List<Material>();

    private Transform _tfCamera;

    private RaycastHit rh;

    protected override void OnInit(object data)
    {
    }

    public override void OnUpdate(float deltaTime)
    {
        if (_tfCamera == null)
        {
            _tfCamera = Camera.main.transform;
        }

        UpdateMaterials();
    }

    private void UpdateMaterials()
    {
        if (_tfCamera == null)
        {
            return;
        }

        bool check = false;
        if (Physics.Linecast(_tfCamera.position, _agent.GetPos(), out rh, LayerMask.GetMask("Tree")))
        {
            check = true;
            // Only the first MeshRenderer under the first tree hit is faded. A tree faded earlier
            // stays faded while a different tree blocks the view.
            Material[] materials = rh.transform.GetComponentInChildren<MeshRenderer>().materials;
            for (int i = 0; i < materials.Length; i++)
            {
                Material material = materials[i];
                // The Contains check keeps each material in the list once, even when it is hit on
                // many frames.
                if (!_materials.Contains(material))
                {
                    _materials.Add(material);
                }

                material.SetFloat(ShaderProps.Alpha, 0.3f);
            }
        }

        if (!check)
        {
            _materials.ForEach(temp =>
            {
                temp.SetFloat(ShaderProps.Alpha, 1f);
            });
            _materials.Clear();
        }
    }
}
