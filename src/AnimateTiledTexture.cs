/*
 * Animates a tile-sheet texture by scaling the shared material to one tile, then stepping its
 * offset through the tiles on a timed coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimateTiledTexture : MonoBehaviour {

	public int columns = 2;
	public int rows = 2;

	public float framesPerSecond = 10f;
	int index = 0;

	void Start () {
		StartCoroutine(updateTiling());

        // Size of every tile
        Vector2 size = new Vector2(1.0f / columns, 1.0f / rows);

		GetComponent<Renderer>().sharedMaterial.SetTextureScale("_MainTex", size);
	}

	IEnumerator updateTiling()
	{
		while (true)
		{
			index++;
			if (index >= rows * columns)
				index = 0;

			// The x offset is the fractional part of index/columns and the y offset is the row
			// over rows: with 2x2 tiles and index 3, this gives (0.5, 0.5).
			Vector2 offset = new Vector2((float)index / columns - index / columns, ((index / columns) / (float)rows));
			GetComponent<Renderer>().sharedMaterial.SetTextureOffset("_MainTex", offset);
			yield return new WaitForSeconds(1f / framesPerSecond);
		}

	}
}
