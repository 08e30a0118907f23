/*
 * Controls a sideline figure: plays the idle or sitting state on the first Animator in its
 * hierarchy, and restyles its uniform meshes and helmet when given a non-null material.
 */
using UnityEngine;

public class SidelinePlayer : MonoBehaviour 
{
    public GameObject helmet;

	public void PlayIdle()
    {
        Animator animator = transform.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play("Base.Idle");
        }
    }

    public void PlaySitting()
    {
        Animator animator = transform.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play("Sitting");
        }
    }

    public void SetMaterial(Material material)
	{
        // Needs a PlayerModelInfo on this same object; a null material leaves the meshes
        // unchanged.
        PlayerModelInfo modelInfo = transform.GetComponent<PlayerModelInfo>();
        if (material != null)
        {
            foreach (SkinnedMeshRenderer r in modelInfo.MeshesForUniform)
            {
                r.material = material;
            }
        }
	}

	public void SetHelmetMaterial(Material material)
	{
        if (material != null)
        {
            // helmet must be assigned; its first MeshRenderer gets the material.
            MeshRenderer render = helmet.GetComponentInChildren<MeshRenderer>();
            render.material = material;
        }
	}
}
