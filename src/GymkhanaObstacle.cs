/*
 * Base state machine for obstacle zones. Each frame, Update dispatches IDLE, FADING and COMPLETE
 * to subclass hooks, while ACTIVE is driven by subclass trigger callbacks. The cooldown coroutines
 * set COOLDOWN, fade the parent's text in and out, tint the parent's target meshes from red to
 * white and back, then return to IDLE. Start must run before any cooldown so that meshes and
 * materials are loaded.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class GymkhanaObstacle : MonoBehaviour
{
	public enum CURRENT_STATE {
		IDLE,
		ACTIVE,
		FADING,
		COMPLETE,
		COOLDOWN
	}
	
	[HideInInspector]
	public CURRENT_STATE currentState = CURRENT_STATE.IDLE;
	
	[HideInInspector]
	public float fadeWaitTime = 0.0f;
	
	[HideInInspector]
	public float fadingDeltaTime = 0.0f;
	
	[HideInInspector]
	public float timeSinceLastProgressSound = 0.0f;
	
	/// <summary>
	/// Text meshes and target renderers are gathered from the parent, so sibling objects are
	/// affected too.
	/// </summary>
	TextMesh[] textMeshes;
	private List<MeshRenderer> targetMeshes;
	private Material redMaterial;
	private Material whiteMaterial;

    public abstract void UpdateIdle();
    public abstract void UpdateActive(Collider other);
    public abstract void UpdateFading();
    public abstract void UpdateComplete();

	[HideInInspector]
    public int POINTS = 99;
	
	// Use this for initialization
    public virtual void Start () {
		// Every obstacle starts in IDLE with its fade timers cleared.
		SetState (CURRENT_STATE.IDLE);
		fadingDeltaTime = 0.0f;
		fadeWaitTime = 0.0f;
		InitMeshes();
	}
	private void InitMeshes() {
            textMeshes =transform.parent.gameObject.GetComponentsInChildren<TextMesh>();
            targetMeshes = new List<MeshRenderer>();
            MeshRenderer[] meshes = transform.parent.gameObject.GetComponentsInChildren<MeshRenderer>();
            foreach (MeshRenderer mesh in meshes){
                // Reading .material gives a per-renderer instance whose name ends in "
                // (Instance)", so this matches objects named Target that use the Red material.
                if ((mesh.material.name == "Red (Instance)" && mesh.gameObject.name == "Target")){
                    targetMeshes.Add(mesh);
                }
            }
            // Only the colours of these loaded materials are used, as the two ends of the lerp.
            redMaterial = (Material)Resources.Load("Materials/Red", typeof(Material));
            whiteMaterial = (Material)Resources.Load("Materials/white", typeof(Material));
    
	}
    // Update is called once per frame
    public virtual void Update()
    {
        switch (currentState)
        {
            case CURRENT_STATE.IDLE:
                {
                    UpdateIdle();
                    break;
                }
            case CURRENT_STATE.ACTIVE:
                {
                    break;
                }
            case CURRENT_STATE.FADING:
                {
                    UpdateFading();
                    break;
                }
            case CURRENT_STATE.COMPLETE:
                {
                    UpdateComplete();
                    break;
                }
            case CURRENT_STATE.COOLDOWN:
                {
                    break;
                }
        }
    }

    public virtual void UpdateProgressAudio(float newAngle)
    {
    }
	public void SetState(CURRENT_STATE newState)
	{
		currentState = newState;
	}
    /// <summary>
    /// While COOLDOWN is set, Update calls no hooks and the subclass triggers shown skip their
    /// work. The sequence lasts roughly 20 frames, 1 second, 5 seconds, 50 frames and 1 second.
    /// </summary>
    public IEnumerator CooldownWithText()
     {
        SetState(CURRENT_STATE.COOLDOWN);
        yield return StartCoroutine(FadeInText());
        yield return StartCoroutine(FadeToWhite());
        yield return new WaitForSeconds(5.0f);
        yield return StartCoroutine(FadeOutText());
        yield return StartCoroutine(FadeToRed());
		SetState(CURRENT_STATE.IDLE);
	}

    public IEnumerator CooldownWithoutText()
     {
        SetState(CURRENT_STATE.COOLDOWN);
        yield return StartCoroutine(FadeToWhite());
        yield return new WaitForSeconds(5.0f);
        yield return StartCoroutine(FadeToRed());
        SetState(CURRENT_STATE.IDLE);
    }

	public IEnumerator FadeInText(){
		if (textMeshes != null) {
                  // Alpha grows by 1/20 per frame rather than per second, so the fade's duration
                  // follows frame rate, and the last pass can leave alpha slightly above 1.
                  float time = 20.0f;
                  float alpha = 0.0f;
                  float rate = 1.0f/time;
                  while (alpha <= 1.0f){
                    alpha += rate;
                    foreach (TextMesh textMesh in textMeshes){
                      textMesh.GetComponent<Renderer>().material.color = new Color(
                      textMesh.GetComponent<Renderer>().material.color.r, 
                      textMesh.GetComponent<Renderer>().material.color.g, 
                      textMesh.GetComponent<Renderer>().material.color.b, 
                      alpha);
					}
                    yield return null;
                  }
        }else{
                  Debug.Log("Text Meshes are null");
        }
	}
	public IEnumerator FadeOutText(){
		if (textMeshes != null) {
            float time = 50.0f;
            float alpha = 1.0f;
            float rate = 1.0f/time;
            // Alpha falls by 1/50 per frame and can end slightly below 0.
            while (alpha >= 0.0f){
                alpha -= rate;
                foreach (TextMesh textMesh in textMeshes){
                    textMesh.GetComponent<Renderer>().material.color = new Color(
                    textMesh.GetComponent<Renderer>().material.color.r, 
                    textMesh.GetComponent<Renderer>().material.color.g, 
                    textMesh.GetComponent<Renderer>().material.color.b, 
                    alpha);
				}
                yield return null;
			}
        }else{
            Debug.Log("Text Meshes are null");
        }
	}

    public IEnumerator FadeToWhite(){
          if (targetMeshes != null) {
            float time = 1.0f;
            float elapsedTime = 0.0f;
            // This fade is time-based: elapsedTime/time may pass 1 on the last frame, and
            // Color.Lerp clamps t, so the meshes end fully white.
            while (elapsedTime < time){
              elapsedTime += Time.deltaTime;
              foreach(MeshRenderer targetMesh in targetMeshes){
                // Every material slot on each target renderer gets the same colour.
                foreach (Material mat in targetMesh.materials){
                  mat.color = Color.Lerp(redMaterial.color, whiteMaterial.color, elapsedTime / time);
                }
              }
              yield return null;
            }
          }else{
                  Debug.Log("Model Meshes are null");
           }
	}

    public IEnumerator FadeToRed(){
          if (targetMeshes != null) {
            float time = 1.0f;
            float elapsedTime = 0.0f;
            while (elapsedTime < time){
              elapsedTime += Time.deltaTime;
              foreach(MeshRenderer targetMesh in targetMeshes){
                foreach (Material mat in targetMesh.materials){
                  mat.color = Color.Lerp(whiteMaterial.color, redMaterial.color, elapsedTime / time);
                }
              }
              yield return null;
            }
          }else{
            Debug.Log("Model Meshes are null");
          }
	}
}
