/*
 * Gives every renderer under this object its own copies of its shared materials, so edits to them
 * don't reach other objects using the same materials. The copies are destroyed when the component
 * is destroyed. Initialize picks one copier: copierFunc first, then copyShader, then
 * copyShaderName, else a plain clone. Every path ends in the Func overload of SetCopyMaterials.
 * Initialize runs once, from Start or earlier if called directly, so copierFunc must be set before
 * it runs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class MaterialCopier : MonoBehaviour {
    public Shader copyShader;
    public string copyShaderName;
    public Func<Material, Material> copierFunc;
    public bool includeInactive;
    List<Material> m_materials = null;
    bool m_isInitialized = false;

    static Func<Material, bool> whereCopyPred = (m) => m != null;
    /// <summary>
    /// Copies get "_Copy" appended, e.g. "Metal" becomes "Metal_Copy".
    /// </summary>
    static Action<Material> renameMaterialPred = (m) => { m.name += "_Copy"; };
    static Action<Material> destroyPred = (m) => { Destroy(m); };

    void Start() {
        Initialize();
    }

    public void Initialize() {
        if (m_isInitialized) return;

        if (copierFunc != null) m_materials = SetCopyMaterials(gameObject, copierFunc, includeInactive);
        else if (copyShader != null) m_materials = SetCopyMaterials(gameObject, copyShader, includeInactive);
        else if (!string.IsNullOrEmpty(copyShaderName)) m_materials = SetCopyMaterials(gameObject, copyShaderName, includeInactive);
        else m_materials = SetCopyMaterials(gameObject, includeInactive);

        m_isInitialized = true;
    }

    static List<Material> SetCopyMaterials(GameObject go, bool includeInactive = false) {
        return SetCopyMaterials(go, m => new Material(m), includeInactive);
    }

    static List<Material> SetCopyMaterials(GameObject go, string shader, bool includeInactive = false) {
        return SetCopyMaterials(go, Shader.Find(shader), includeInactive);
    }

    static List<Material> SetCopyMaterials(GameObject go, Shader shader, bool includeInactive = false) {
        Debug.Log("Shader: " + shader);
        return SetCopyMaterials(go, m => {
            // The copy takes the new shader first and then the source's property values.
            var mat = new Material(shader);
            mat.CopyPropertiesFromMaterial(m);
            Debug.Log("Copy Shader:" + mat.shader);
            return mat;
        }, includeInactive);
    }

    static List<Material> SetCopyMaterials(GameObject go, Func<Material, Material> copier, bool includeInactive = false) {
        var renderers = go.GetComponentsInChildren<Renderer>(includeInactive);
        var copiedMaterials = new List<Material>();

        foreach(var r in renderers) {
            // Null slots are dropped, so [A, null, B] becomes [A_Copy, B_Copy] and later slot
            // indices shift. A material used by two renderers, or twice on one, gets a separate
            // copy each time.
            var materials = r.sharedMaterials.Where(whereCopyPred).Select(copier).ToArray();
            r.sharedMaterials = materials;
            copiedMaterials.AddRange(materials);
        }

        copiedMaterials.ForEach(renameMaterialPred);

        return copiedMaterials;
    }

    void OnDestroy() {
        if (m_materials == null) return;
        m_materials.ForEach(destroyPred);
        m_materials.Clear();
        m_materials = null;
    }
}
