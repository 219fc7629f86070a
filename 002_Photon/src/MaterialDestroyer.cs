/*
 * Holds a list of materials and destroys each one when this component is destroyed. SetMaterials
 * and SetMaterial replace the list, while AddMaterials and AddMaterial append to it. A material
 * that fails to destroy is logged and the loop goes on.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MaterialDestroyer : MonoBehaviour {
    readonly List<Material> m_materials = new List<Material>();

    public void SetMaterials(IEnumerable<Material> materials) {
        m_materials.Clear();
        m_materials.AddRange(materials);
    }

    public void SetMaterial(Material material) {
        m_materials.Clear();
        m_materials.Add(material);
    }

    public void AddMaterials(IEnumerable<Material> materials) {
        m_materials.AddRange(materials);
    }

    public void AddMaterial(Material material) {
        m_materials.Add(material);
    }

    void OnDestroy() {
        if (m_materials == null) return;
        foreach(var mat in m_materials) {
            try {
                Destroy(mat);
            } catch(Exception e) {
                Debug.Log("Can' Destroy " + mat + ": " + e);
            }
        }
    }
}
