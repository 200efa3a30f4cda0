/*
 * Marks a collider as one body part of an animal. The part type comes from the object's tag
 * through PartsDataHelper, and the renderer is looked up on every access. BuildBind only attaches
 * the component, so InitSet must be called to link the collider and the AnimalAi found on the root
 * object.
 */
using UnityEngine;

public class PartsCollider : MonoBehaviour {
    public AnimalAi AnimalAi;
    public Collider TriggerCollider;

    public AnimalPartsType PartsType {
        get { return PartsDataHelper.GetPartsByTag(transform.tag); }
    }

    public Renderer MeshRender {
        get { return transform.GetComponent<Renderer>(); }
    }

    public static PartsCollider BuildBind(GameObject obj) {
        var partsCollider = obj.GetComponent<PartsCollider>();
        if (partsCollider != null)
            return partsCollider;
        partsCollider = obj.AddComponent<PartsCollider>();
        return partsCollider;
    }

    public void InitSet() {
        AnimalAi = UtilsTools.FindRootParentTransform(transform).GetComponent<AnimalAi>();
        this.TriggerCollider = transform.GetComponent<Collider>();
    }

    public void OpenMeshRender() {
        // Objects without a renderer are skipped.
        if (this.MeshRender == null)
            return;
        this.MeshRender.enabled = true;
    }

    public void CloseMeshRender() {
        if (this.MeshRender == null)
            return;
        this.MeshRender.enabled = false;
    }
}
