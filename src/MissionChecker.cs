/*
 * Base class for all mission zones: each subclass decides when its mission is met, how it is
 * recorded and how to ask whether it already is. Start gathers the texts and the red-marked meshes
 * under the zone's parent. If the mission is already unlocked, it hides the texts, turns those
 * meshes white and deactivates the zone, so finished missions never trigger again. FadeOutText
 * plays the same change gradually on completion and ends by deactivating the zone. WORLD_CONSTANT
 * and MISSION_CONSTANT are set from outside and pick the per-world manager and the mission key.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class MissionChecker : MonoBehaviour
{
	/// <summary>
	/// Gathered from the parent's whole hierarchy in Start, so they stay null for subclasses that
	/// skip base.Start.
	/// </summary>
	TextMesh[] textMeshes;
    TMPro.TextMeshPro[] textMeshPros;

    /// <summary>
    /// Renderers whose material instance is named "Red (Instance)"; these are the only meshes
    /// recoloured.
    /// </summary>
    private List<MeshRenderer> containerMeshes;
    private Material redMaterial;
    private Material whiteMaterial;

    [HideInInspector]
    public int WORLD_CONSTANT;
	[HideInInspector]
	public string MISSION_CONSTANT;

	public virtual void Start()
	{
		// Text must be a child of the model, otherwise it will just get deactivated 
		textMeshes = transform.parent.gameObject.GetComponentsInChildren<TextMesh>();
        // This needs transform.parent to be set, because both searches start from the parent
        // object.
        textMeshPros = transform.parent.gameObject.GetComponentsInChildren<TMPro.TextMeshPro>();

        containerMeshes = new List<MeshRenderer>();
        MeshRenderer[] modelMeshes = transform.parent.gameObject.GetComponentsInChildren<MeshRenderer>();

        redMaterial = (Material)Resources.Load("Materials/Red", typeof(Material));

        foreach (var mesh in modelMeshes)
        {
            // Reading .material gives a per-renderer instance, which Unity names with an "
            // (Instance)" suffix; that suffix is why the name matches.
            if (mesh.material.name == "Red (Instance)")
            {
                containerMeshes.Add(mesh);
            }
        }

        if (isThisMissionUnlocked ())
		{
			foreach (TextMesh textMesh in textMeshes)
				textMesh.gameObject.SetActive (false);    


            foreach (TMPro.TextMeshPro textMesh in textMeshPros)
                textMesh.gameObject.SetActive(false);

            foreach (var mesh in containerMeshes)
            {
                foreach (Material material in mesh.materials)
                {
                    // Only materials whose colour equals the loaded Red material's colour are
                    // whitened; other materials on the same mesh are left as they are.
                    if (material.color == redMaterial.color)
                    {
                        material.color = Color.white;
                    }
                }
            }
            // Deactivating here stops the trigger callbacks, so the player cannot redo a finished
            // mission.
            gameObject.SetActive(false);
        }
    }

	public abstract bool isThisMissionUnlocked ();
	public abstract void OnTriggerEnter(Collider other);
	public abstract void UnlockingAction();

	/// <summary>
	/// The fade is frame-based, not time-based: each frame lowers alpha by 1/50, so it lasts about
	/// 50 frames (roughly 0.8 s at 60 fps).
	/// </summary>
	public IEnumerator FadeOutText()
    {
        if (textMeshes != null || textMeshPros != null)
        {
            float time = 50.0f;
            float alpha = 1f;

            float rate = 1.0f / time;

            while (alpha >= 0)
            {
                alpha -= rate;

                foreach (TextMesh textMesh in textMeshes)
                    textMesh.GetComponent<Renderer>().material.color = new Color(textMesh.GetComponent<Renderer>().material.color.r,
                                                                                  textMesh.GetComponent<Renderer>().material.color.g,
                                                                                  textMesh.GetComponent<Renderer>().material.color.b,
                                                                                  alpha);

                foreach (TMPro.TextMeshPro textMesh in textMeshPros)
                    textMesh.GetComponent<TMPro.TextMeshPro>().color = new Color(textMesh.GetComponent<TMPro.TextMeshPro>().color.r,
                                                                                  textMesh.GetComponent<TMPro.TextMeshPro>().color.g,
                                                                                  textMesh.GetComponent<TMPro.TextMeshPro>().color.b,
                                                                                  alpha);

                foreach (var mesh in containerMeshes)
                {
                    foreach (Material material in mesh.materials)
                    {
                        // At a given alpha, each red material is blended toward white by 1 −
                        // alpha, so the meshes reach white as the text becomes transparent.
                        if (material.name == "Red (Instance)")
                            material.color = Color.Lerp(redMaterial.color, Color.white, 1f - alpha);
                    }
                }

                yield return null;
            }
        }
        else
        {
            Debug.Log("Text Meshes are null");
        }

        // This is reached after the fade loop, or straight away when there are no text arrays, and
        // deactivates the zone in both cases.
        this.transform.gameObject.SetActive(false);
    }

    /// <summary>
    /// Blends every container material from red to white over one second of game time, one step per
    /// frame; it does not deactivate anything.
    /// </summary>
    public IEnumerator FadeToWhite()
    {
        if (containerMeshes != null)
        {
            float time = 1.0f;
            float elapsedTime = 0.0f;

            while (elapsedTime < time)
            {
                elapsedTime += Time.deltaTime;
                foreach (var mesh in containerMeshes)
                {
                    foreach (Material material in mesh.materials)
                    {
                        material.color = Color.Lerp(redMaterial.color, Color.white, (elapsedTime / time));
                    }
                }

                yield return null;
            }
        }
        else
        {
            Debug.Log("Model Meshes are null");
        }
    }
}
