/*
 * Merges the meshes of the enabled renderers under this object into one mesh for each material and
 * then hides those renderers. Each submesh is grouped by its material, and every mesh is first
 * moved into this object's local space. With one material, the combined mesh goes on this object's
 * own MeshFilter and renderer. With several, each material gets a new child object that holds its
 * mesh.
 */
using System;
using System.Collections;

using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
  public bool generateTriangleStrips = true;

  void Start() {
    Component[] filters = GetComponentsInChildren(typeof(MeshFilter));
    Matrix4x4 myTransform = transform.worldToLocalMatrix;
    Hashtable materialToMesh = new Hashtable();

    for (int i = 0; i < filters.Length; i++) {
      MeshFilter filter = (MeshFilter) filters[i];
      Renderer curRenderer = filters[i].renderer;
      MeshCombineUtility.MeshInstance instance;
      instance = new MeshCombineUtility.MeshInstance();
      instance.mesh = filter.sharedMesh;

      if (curRenderer != null && curRenderer.enabled && instance.mesh != null) {
        // Child world matrix followed by this object's world-to-local matrix gives child-to-local,
        // so the combined mesh lines up when drawn from here.
        instance.transform = myTransform * filter.transform.localToWorldMatrix;

        Material[] materials = curRenderer.sharedMaterials;
        for (int materialIndex = 0; materialIndex < materials.Length; materialIndex++) {
          // Clamps the index to the last submesh when there are more materials than submeshes:
          // three materials on a two-submesh mesh use submeshes 0, 1 and 1.
          instance.subMeshIndex = System.Math.Min(materialIndex, instance.mesh.subMeshCount - 1);

          ArrayList objects = (ArrayList) materialToMesh[materials[materialIndex]];
          if(objects != null) {
            objects.Add(instance);
          } else {
            objects = new ArrayList ();
            objects.Add(instance);
            materialToMesh.Add(materials[materialIndex], objects);
          }
        }

        // Disabled renderers, missing renderers and missing meshes were skipped above and are left
        // as they are.
        curRenderer.enabled = false;
      }
    }
    
    foreach (DictionaryEntry de in materialToMesh) {
      ArrayList elements = (ArrayList) de.Value;
      MeshCombineUtility.MeshInstance[] instances = (MeshCombineUtility.MeshInstance[])elements.ToArray(typeof(MeshCombineUtility.MeshInstance));
      
      // Counts distinct materials, not meshes.
      if(materialToMesh.Count == 1) {
		if (GetComponent(typeof(MeshFilter)) == null)
		  gameObject.AddComponent(typeof(MeshFilter));
        if (! GetComponent("MeshRenderer"))
          gameObject.AddComponent("MeshRenderer");
		
        MeshFilter filter = (MeshFilter) GetComponent(typeof(MeshFilter));
        filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
        renderer.material = (Material) de.Key;
        renderer.enabled = true;
      } else {
        // The child gets an identity local transform, so the local-space mesh shows up where the
        // originals were.
        GameObject go = new GameObject("Combined mesh");
        go.transform.parent = transform;
        go.transform.localScale = Vector3.one;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localPosition = Vector3.zero;
        go.AddComponent(typeof(MeshFilter));
        go.AddComponent("MeshRenderer");
        go.renderer.material = (Material) de.Key;
        MeshFilter filter = (MeshFilter) go.GetComponent(typeof(MeshFilter));
        filter.mesh = MeshCombineUtility.Combine(instances, generateTriangleStrips);
      }
    }
  }
}
